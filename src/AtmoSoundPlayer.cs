using UnityEngine;

/// <summary>
/// A level's ambient loop on this object's AudioSource.
/// </summary>
public class AtmoSoundPlayer : MonoBehaviour
{
	public void SetActive(bool _active)
	{
		if (_active)
			audio.Play();
		else
			audio.Stop();
	}
}
