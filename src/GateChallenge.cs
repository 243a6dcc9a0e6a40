using UnityEngine;

/// <summary>
/// One riding course. Its Gate children are the course in order; its transform is the horse's start pose.
/// </summary>
public class GateChallenge : MonoBehaviour
{
	[HideInInspector]
	public int id;
	public ChallengeGroup challengeGroup;
	public float energyCost;
	public Texture2D overviewImage;
	public float targetTimeSeconds;
	public bool needsUnlock;
}
