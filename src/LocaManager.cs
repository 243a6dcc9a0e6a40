using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The texts of Resources/loca (one ID=text a line); an unknown id is returned as it is.
/// </summary>
public static class LocaManager
{
	static Dictionary<string, string> texts;

	public static string GetString(string _id)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			TextAsset asset = (TextAsset) Resources.Load("loca");
			foreach (string line in asset.text.Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0)
					texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
		}

		string text;
		if (texts.TryGetValue(_id, out text))
			return text;

		Debug.LogWarning("loca id not found: " + _id);
		return _id;
	}
}
