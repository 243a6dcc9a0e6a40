using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public static class Utils
{
	public static Vector2 fingerPos;

	/// <summary>
	/// Sets activeSelf of the object and all of its descendants.
	/// </summary>
	public static void SetActiveRecursively(GameObject _obj, bool _active)
	{
		Transform t = _obj.transform;
		for (int i = 0; i < t.childCount; i++)
			SetActiveRecursively(t.GetChild(i).gameObject, _active);
		_obj.SetActive(_active);
	}

	/// <summary>
	/// The first descendant (inactive ones too) of that name, depth first; null if none.
	/// </summary>
	public static Transform FindTransformInChildren(Transform _parent, string _name)
	{
		for (int i = 0; i < _parent.childCount; i++)
		{
			Transform child = _parent.GetChild(i);
			if (child.name == _name)
				return child;

			Transform found = FindTransformInChildren(child, _name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// 83.5 seconds give "1:23.50".
	/// </summary>
	public static string GetFormattedTime(float _seconds)
	{
		int minutes = (int) (_seconds / 60f);
		return minutes + ":" + (_seconds - minutes * 60).ToString("00.00", CultureInfo.InvariantCulture);
	}

	public static string ListToString(List<string> _list)
	{
		return "[" + string.Join(", ", _list.ToArray()) + "]";
	}

	public static void UpdateFingerPos()
	{
		fingerPos = Input.mousePosition;
	}
}
