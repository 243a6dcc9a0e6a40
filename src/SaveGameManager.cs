/*
 * Stores ISaveGame objects as XML files under the app's persistent data path, named by the caller.
 * On load the XmlSerializer is built from the requested type; on save it uses the object's runtime
 * type.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Save files as XML in Application.persistentDataPath.
/// </summary>
public static class SaveGameManager
{
	static string GetPath(string _fileName)
	{
		return Path.Combine(Application.persistentDataPath, _fileName);
	}

	/// <summary>
	/// Null when the file is missing or cannot be read.
	/// </summary>
	public static ISaveGame LoadSaveGame(string _fileName, System.Type _type)
	{
		// Any failure, including a missing file, is logged and turned into null, so callers must
		// handle a null save.
		try
		{
			using (FileStream stream = File.OpenRead(GetPath(_fileName)))
			{
				return (ISaveGame) new XmlSerializer(_type).Deserialize(stream);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError("cannot load savegame " + _fileName + ": " + e.Message);
			return null;
		}
	}

	public static void WriteSaveGame(ISaveGame _save, string _fileName)
	{
		using (FileStream stream = File.Create(GetPath(_fileName)))
		{
			new XmlSerializer(_save.GetType()).Serialize(stream, _save);
		}
	}

	public static bool DoesFileExist(string _fileName)
	{
		return File.Exists(GetPath(_fileName));
	}

	public static void DeleteSaveGame(string _fileName)
	{
		File.Delete(GetPath(_fileName));
	}
}
