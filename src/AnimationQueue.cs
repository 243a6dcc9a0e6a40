using UnityEngine;
using System.Collections.Generic;

public class AnimationInstance
{
	public string animName;

	public AnimationInstance(string _animName)
	{
		animName = _animName;
	}
}

/// <summary>
/// Plays queued clips of its Animation one after another; the last one keeps playing.
/// </summary>
public class AnimationQueue : MonoBehaviour
{
	Queue<AnimationInstance> queue = new Queue<AnimationInstance>();
	AnimationInstance current;

	public void QueueAnimationSet(string _setName)
	{
		queue.Enqueue(new AnimationInstance(_setName));
		if (current == null)
			SkipAnimation();
	}

	public void SkipAnimation()
	{
		if (queue.Count == 0)
			return;
		current = queue.Dequeue();
		if (animation[current.animName] != null)
			animation.Play(current.animName);
		else
			Debug.LogWarning("animation not found: " + current.animName);
	}

	public AnimationInstance GetCurrentAnim()
	{
		return current;
	}

	void Update()
	{
		if (current == null || queue.Count == 0)
			return;
		// A looping clip plays on; a clip with speed 0 (scrubbed by a mini-game) ends when its time reaches its length.
		AnimationState state = animation[current.animName];
		if (state != null && animation.IsPlaying(current.animName))
		{
			WrapMode wrap = state.wrapMode == WrapMode.Default ? animation.wrapMode : state.wrapMode;
			if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong || state.time < state.length)
				return;
		}
		SkipAnimation();
	}
}
