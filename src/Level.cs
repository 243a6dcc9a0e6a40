using UnityEngine;
using System.Collections;

/// <summary>
/// Root of a loaded level: registers itself as Game.level, puts the camera on startCamera and
/// fades in from black.
/// </summary>
public class Level : MonoBehaviour
{
	public CameraTarget startCamera;
	protected bool fadeFromBlackComplete;

	const float fadeSeconds = 0.5f;

	protected virtual void Awake()
	{
		Game.level = this;
	}

	protected virtual void Start()
	{
		if (startCamera != null)
		{
			CameraControl.GetInstance().InstantlySetTarget(startCamera);
		}
		StartCoroutine(FadeFromBlack());
	}

	IEnumerator FadeFromBlack()
	{
		for (float t = 0f; t < fadeSeconds; t += Time.deltaTime)
		{
			SetFadeAlpha(1f - t / fadeSeconds);
			yield return null;
		}
		SetFadeAlpha(0f);
		fadeFromBlackComplete = true;
	}

	protected void SetFadeAlpha(float _alpha)
	{
		Game.GetMenuController().GetComponentInChildren<FullscreenRect>().color.a = _alpha;
	}
}
