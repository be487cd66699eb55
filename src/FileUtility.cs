using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using LitJson;

/// <summary>
/// Saves and loads one object per file, in place of a binary serializer. The file holds two lines:
/// the object's type name, then its data as JSON: the public instance fields and the public
/// read-write properties, nested objects and lists the same way (written here, read back with
/// LitJson). Errors (a missing file, a broken one, an unknown type) reach the caller as exceptions.
/// </summary>
public static class FileUtility
{
	/// <summary>
	/// i_data を i_path (フルパス) に書き込む
	/// </summary>
	public static void Write(object i_data, string i_path)
	{
		JsonWriter writer = new JsonWriter();
		WriteValue(i_data, writer);
		File.WriteAllText(i_path, i_data.GetType().FullName + "\n" + writer.ToString(), new UTF8Encoding(false));
	}

	/// <summary>
	/// i_path (フルパス) から書き込まれた型のオブジェクトを読み込む
	/// </summary>
	public static object Read(string i_path)
	{
		string text = File.ReadAllText(i_path, Encoding.UTF8);
		int line_end = text.IndexOf('\n');
		if (line_end < 0)
		{
			throw new InvalidDataException("no type line: " + i_path);
		}

		string type_name = text.Substring(0, line_end).Trim();
		Type type = typeof(FileUtility).Assembly.GetType(type_name);
		if (type == null)
		{
			type = Type.GetType(type_name, true);
		}

		return JsonMapper.ToObject(text.Substring(line_end + 1), type);
	}

	/// <summary>
	/// i_path (フルパス) のファイルを削除する
	/// </summary>
	public static void Delete(string i_path)
	{
		File.Delete(i_path);
	}

	// Constants and static fields are left out: LitJson would write them and then fail to set them.
	private static void WriteValue(object i_value, JsonWriter i_writer)
	{
		if (i_value == null || i_value is string || i_value.GetType().IsPrimitive || i_value.GetType().IsEnum || i_value is decimal)
		{
			JsonMapper.ToJson(i_value, i_writer);
			return;
		}

		if (i_value is IDictionary)
		{
			i_writer.WriteObjectStart();
			foreach (DictionaryEntry entry in (IDictionary)i_value)
			{
				i_writer.WritePropertyName(entry.Key.ToString());
				WriteValue(entry.Value, i_writer);
			}
			i_writer.WriteObjectEnd();
			return;
		}

		if (i_value is IList)
		{
			i_writer.WriteArrayStart();
			foreach (object element in (IList)i_value)
			{
				WriteValue(element, i_writer);
			}
			i_writer.WriteArrayEnd();
			return;
		}

		Type type = i_value.GetType();
		i_writer.WriteObjectStart();
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			i_writer.WritePropertyName(field.Name);
			WriteValue(field.GetValue(i_value), i_writer);
		}
		foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
			{
				i_writer.WritePropertyName(property.Name);
				WriteValue(property.GetValue(i_value, null), i_writer);
			}
		}
		i_writer.WriteObjectEnd();
	}
}
