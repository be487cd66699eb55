/*
 * Merges one string-keyed dictionary into another in place and returns the first one.
 */
using System.Collections.Generic;

namespace Util
{

/// <summary>
/// Dictionary Utilクラス
/// </summary>
public class DictionaryUtil
{
	private DictionaryUtil()
	{
	}

	/// <summary>
	/// 2つのDictionaryを合わせる
	/// </summary>
	public static Dictionary<string, object> concat(Dictionary<string, object> i_BaseDic, Dictionary<string, object> i_AddDic)
	{
		// 全量Add
		foreach (string tmp_Key in i_AddDic.Keys)
		{
			// Dictionary.Add throws on a key already in the base, leaving any earlier keys added.
			i_BaseDic.Add(tmp_Key, i_AddDic[tmp_Key]);
		}
		return i_BaseDic;
	}

}

}
