using UnityEngine;

/// <summary>
/// Plays the game's short sounds on this object's AudioSource.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer Instance;

	protected void Awake()
	{
		Instance = this;
	}

	public void Play(ESound _sound)
	{
		Debug.Log("play sound: " + _sound);
		audio.Play();
	}
}
