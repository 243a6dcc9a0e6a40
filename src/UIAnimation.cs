using UnityEngine;

/// <summary>
/// Slides the UIElement on its object in from below the screen (Show) or out again (Hide).
/// Runs on real time, so it also finishes while a popup pauses the game.
/// </summary>
public class UIAnimation : MonoBehaviour
{
	public float moveTimeSeconds = 0.3f;

	static readonly Vector2 hiddenOffset = new Vector2(0f, 800f);
	Vector2 from;
	Vector2 to;
	float startTime;
	bool moving;

	public void Show()
	{
		Move(hiddenOffset, Vector2.zero);
	}

	public void Hide()
	{
		Move(Vector2.zero, hiddenOffset);
	}

	public void Reset()
	{
		moving = false;
		GetComponent<UIElement>().offset = hiddenOffset;
	}

	public void Skip()
	{
		if (moving)
		{
			moving = false;
			GetComponent<UIElement>().offset = to;
		}
	}

	void Move(Vector2 _from, Vector2 _to)
	{
		from = _from;
		to = _to;
		startTime = Time.realtimeSinceStartup;
		moving = true;
		GetComponent<UIElement>().offset = from;
	}

	protected void Update()
	{
		if (!moving)
			return;

		float t = moveTimeSeconds > 0f ? (Time.realtimeSinceStartup - startTime) / moveTimeSeconds : 1f;
		if (t >= 1f)
		{
			t = 1f;
			moving = false;
		}
		GetComponent<UIElement>().offset = Vector2.Lerp(from, to, t);
	}
}
