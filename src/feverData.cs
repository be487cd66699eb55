/*
 * Holds the fever time settings returned by getFeverData: a flag, a stage ID and an area ID. Clone
 * copies all three.
 */
using System;

// フィーバータイム情報
[Serializable]
public class feverData
{
	// 公開フラグ
	private Int32 m_feverFlag;
	// 対象となるステージID
	private Int32 m_feverStageId;
	// 対象となるエリアID
	private Int32 m_feverAreaId;

	// プロパティ
	public Int32 feverFlag
	{
		get { return m_feverFlag; }
		set { m_feverFlag = value; }
	}
	public Int32 feverStageId
	{
		get { return m_feverStageId; }
		set { m_feverStageId = value; }
	}
	public Int32 feverAreaId
	{
		get { return m_feverAreaId; }
		set { m_feverAreaId = value; }
	}

	// 複製メソッド
	public feverData Clone()
	{
		// The properties return the backing fields unchanged, so reading through them gives the
		// copy the same three values.
		feverData feverdata = new feverData();
		feverdata.m_feverFlag = feverFlag;
		feverdata.m_feverStageId = feverStageId;
		feverdata.m_feverAreaId = feverAreaId;

		return feverdata;
	}
}
