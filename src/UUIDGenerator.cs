/*
 * Builds UUID strings in the 8-4-4-4-12 hexadecimal layout: version 4 from Unity random numbers,
 * or version 1 from the clock plus shared state. TimeField splits a tick count measured from the
 * UUID epoch into the low, middle and high time fields. ganerateV1 reads and updates the static
 * m_State, which standbyV1 replaces and seeds. Because that state is static, every instance shares
 * one sequence and one node.
 */
using System;
using UnityEngine;

internal struct TimeField
{
	public UInt64 low;					// !<下位32bit
	public UInt64 mid;					// !<中位16bit
	public UInt64 hi;					// !<上位12bit
	public UInt64 timeStamp;			// !<1582年からの経過時間(100ns単位)

	public TimeField(UInt64 time)
	{
		UInt64 timestamp100ns = time - (UInt64)DateTime.Parse("1582/10/15").Ticks;

		// Example: a timestamp of 0x0001_2345_6789_ABCD gives low 0x6789ABCD, mid 0x2345 and hi
		// 0x1.
		UInt64 tmp = timestamp100ns / 0x100000000 & 0x0FFFFFFF;

		low = timestamp100ns % 0x100000000;
		mid = tmp & 0xFFFF;
		hi = tmp >> 16;

		timeStamp = timestamp100ns;
	}
}

public class UUIDGenerator
{
	static UUIDState m_State;


	/// <summary>
	/// 疑似乱数を生成する
	/// </summary>
	/// <param name="i_Length">ビット数</param>
	/// <returns></returns>
	UInt64 random(int i_Length)
	{
		if (i_Length < 0)
		{
			return 0;
		}

		if (i_Length <= 30)
		{
			return (UInt64)(0 | (UInt64)(UnityEngine.Random.value * (1 << i_Length))); 
		}
		else if (i_Length <= 53)
		{
			// Lengths 31 to 53 combine 30 random low bits with (length − 30) random high bits
			// shifted up by 30.
			return (UInt64)UnityEngine.Random.Range(0, 1 << 30) | ((UInt64)UnityEngine.Random.Range(0, 1 << (i_Length - 30)) << 30);
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// 指定した数を指定した桁だけ16進数の文字列にして返す
	/// </summary>
	/// <param name="i_Num"></param>
	/// <param name="i_Length"></param>
	/// <returns></returns>
	string hexString(UInt64 i_Num, int i_Length)
	{
		return i_Num.ToString("X" + i_Length.ToString());
	}

	/// <summary>
	/// UUIDv4を生成
	/// </summary>
	/// <returns></returns>
	public string ganerateV4()
	{
		// 0x4000 puts the version digit 4 in the third group, and 0x80 sets the top two bits of
		// the clock-sequence byte to binary 10, the standard variant.
		return hexString(random(32), 8) + "-"
			+ hexString(random(16), 4) + "-"
			+ hexString((1 << 14) | random(12), 4) + "-"
			+ hexString((1 << 7) | random(6), 2)
			+ hexString(random(8), 2) + "-"
			+ hexString(random(48), 12);
	}

	/// <summary>
	/// UUIDv1を生成
	/// </summary>
	/// <returns></returns>
	public string ganerateV1()
	{
		float gain = 0;	// !<処理における誤差

		UInt64 timeStamp = (UInt64)DateTime.Now.Ticks;
		// When the clock moves to a new tick, the small tick offset is reseeded; a clock that went
		// backwards also bumps the sequence so that the IDs still differ.
		if (timeStamp != m_State.timeStamp)
		{
			if (timeStamp < m_State.timeStamp)
			{
				m_State.sequence += 1;
			}

			m_State.timeStamp = timeStamp;
			m_State.tick = random(4);
		}
		else if (UnityEngine.Random.value < gain && m_State.tick < 9984)
		{
			m_State.tick += 1 + random(4);
		}
		else
		{
			m_State.sequence += 1;
		}

		TimeField tf = new TimeField(timeStamp);
		UInt64 time_low = tf.low + m_State.tick;
		UInt64 time_hi_and_version = (tf.hi & 0x0FFF) | (1 << 12);

		// Example: a sequence of 0x1234 gives clock_seq_hi_and_reserved 0x92 (0x12 | 0x80) and
		// clock_seq_low 0x34.
		m_State.sequence &= 0x3FFF;
		UInt64 clock_seq_hi_and_reserved = (m_State.sequence >> 8) | 0x80;
		UInt64 clock_seq_low = (m_State.sequence & 0xFF);

		return hexString(time_low, 8) + "-"
			+ hexString(tf.mid, 4) + "-"
			+ hexString(time_hi_and_version, 4) + "-"
			+ hexString(clock_seq_hi_and_reserved, 2)
			+ hexString(clock_seq_low, 2) + "-"
			+ hexString(m_State.node, 12);
	}

	void stateInit()
	{
		m_State.timeStamp = 0;
		m_State.sequence = random(14);
		// Sets the lowest bit of the node's top byte, which the UUID standard uses to mark a node
		// ID that is not a hardware address; the lower 40 bits are random.
		m_State.node = ((random(8) | 1) * (1UL << 40)) + random(40);
		m_State.tick = random(4);
	}

	public void standbyV1()
	{
		m_State = new UUIDState();
		stateInit();
	}
}
