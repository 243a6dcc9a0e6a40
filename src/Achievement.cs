using UnityEngine;

/// <summary>
/// One achievement, a child of AchievementSystem; Init sets its loca ids.
/// </summary>
public abstract class Achievement : MonoBehaviour
{
	public int id;
	[HideInInspector]
	public string nameLocaId;
	[HideInInspector]
	public string descriptionLocaId;

	public abstract void Init();
	public abstract bool IsFulfilled();
	public abstract string GetDescription();
}
