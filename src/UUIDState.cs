using System;

/// <summary>
/// Clock state of UUIDGenerator's version 1 ids. A struct, so the static field is usable without new.
/// </summary>
public struct UUIDState
{
	public UInt64 timeStamp;		// !<前回のタイムスタンプ
	public UInt64 sequence;			// !<クロックシーケンス
	public UInt64 tick;				// !<同一タイムスタンプ内の加算値
	public UInt64 node;				// !<ノード
}
