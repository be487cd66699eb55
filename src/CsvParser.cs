using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Reads a master-data table: the TextAsset at Resources/&lt;path&gt; (a CSV file), split into rows.
/// The first line is the header naming the columns and is skipped; blank lines are skipped too.
/// Each row is an ArrayList of string fields, in the order of the columns. A field may be put in
/// double quotes to hold commas, and "" inside quotes is one quote.
/// </summary>
public static class CsvParser
{
	/// <summary>
	/// Returns the data rows, or null when there is no such table.
	/// </summary>
	public static ArrayList ParseCsv(string i_path, Encoding i_encoding)
	{
		TextAsset text_asset = Resources.Load(i_path) as TextAsset;
		if (text_asset == null || text_asset.bytes == null || text_asset.bytes.Length == 0)
		{
			CustomDebug.Log("[CsvParser::ParseCsv()] no table : " + i_path);
			return null;
		}

		string text = i_encoding.GetString(text_asset.bytes).TrimStart('\uFEFF');
		string[] lines = text.Split('\n');

		ArrayList sheet = new ArrayList();
		// 1行目は見出し
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Trim().Length == 0)
			{
				continue;
			}
			sheet.Add(ParseLine(line));
		}
		return sheet;
	}

	/// <summary>
	/// 1行をカンマで区切る
	/// </summary>
	private static ArrayList ParseLine(string i_line)
	{
		ArrayList fields = new ArrayList();
		StringBuilder field = new StringBuilder();
		bool in_quotes = false;

		for (int i = 0; i < i_line.Length; i++)
		{
			char c = i_line[i];
			if (in_quotes)
			{
				if (c == '"')
				{
					if (i + 1 < i_line.Length && i_line[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						in_quotes = false;
					}
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				in_quotes = true;
			}
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else
			{
				field.Append(c);
			}
		}
		fields.Add(field.ToString());
		return fields;
	}
}
