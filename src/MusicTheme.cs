using UnityEngine;
using System.Collections;

/// <summary>
/// The menu and farm music on this object's AudioSource, faded in and out over a second.
/// </summary>
public class MusicTheme : MonoBehaviour
{
	const float fadeSeconds = 1f;

	public void FadeIn()
	{
		Debug.Log("music theme fade in");
		StopAllCoroutines();
		if (!audio.isPlaying)
			audio.Play();
		StartCoroutine(Fade(1f));
	}

	public void FadeOut()
	{
		Debug.Log("music theme fade out");
		StopAllCoroutines();
		StartCoroutine(Fade(0f));
	}

	IEnumerator Fade(float _volume)
	{
		float start = audio.volume;
		float startTime = Time.realtimeSinceStartup;
		float t = 0f;
		while (t < 1f)
		{
			audio.volume = Mathf.Lerp(start, _volume, t);
			yield return null;
			t = (Time.realtimeSinceStartup - startTime) / fadeSeconds;
		}
		audio.volume = _volume;
		if (_volume == 0f)
			audio.Stop();
	}
}
