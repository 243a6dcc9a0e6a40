using UnityEngine;

/// <summary>
/// Moves the main camera to its current CameraTarget: a smooth glide after SetTarget, then it
/// follows the target while resting there.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public CameraTarget currentTarget;
	public CameraTarget moveTarget;
	public CameraTarget tempTarget;
	public CameraTarget nextTarget;
	public float glideSeconds = 1f;

	static CameraControl instance;
	CameraTarget lastTarget;
	Vector3 startPos;
	Quaternion startRot;
	Vector3 initialPos;
	Quaternion initialRot;
	float progress = 1f;

	public static CameraControl GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		initialPos = transform.position;
		initialRot = transform.rotation;
		moveTarget = new GameObject("moveTarget").AddComponent<CameraTarget>();
		tempTarget = new GameObject("tempTarget").AddComponent<CameraTarget>();
		ResetMoveTarget();
	}

	float Eased()
	{
		return progress * progress * (3f - 2f * progress);
	}

	public void SetTarget(GameObject _target)
	{
		lastTarget = currentTarget;
		currentTarget = _target.GetComponent<CameraTarget>();
		startPos = transform.position;
		startRot = transform.rotation;
		progress = 0f;
	}

	public void InstantlySetTarget(CameraTarget _target)
	{
		lastTarget = _target;
		currentTarget = _target;
		progress = 1f;
		transform.position = _target.transform.position;
		transform.rotation = _target.transform.rotation;
	}

	public bool IsAtTarget(CameraTarget _target)
	{
		return _target != null && _target == currentTarget && progress >= 1f;
	}

	/// <summary>
	/// 1 resting at the level's startCamera, 0 resting elsewhere, in between while gliding.
	/// </summary>
	public float GetOverviewFactor()
	{
		if (Game.level == null)
		{
			return 1f;
		}
		CameraTarget overview = Game.level.startCamera;
		float from = lastTarget == overview ? 1f : 0f;
		float to = currentTarget == overview ? 1f : 0f;
		return Mathf.Lerp(from, to, Eased());
	}

	public void Overview()
	{
		SetTarget(Game.level.startCamera.gameObject);
	}

	public void UseTempTargetNow()
	{
		tempTarget.transform.position = transform.position;
		tempTarget.transform.rotation = transform.rotation;
		InstantlySetTarget(tempTarget);
	}

	public void ResetMoveTarget()
	{
		moveTarget.transform.position = initialPos;
		moveTarget.transform.rotation = initialRot;
	}

	public void SkipFade()
	{
		if (nextTarget != null)
		{
			InstantlySetTarget(nextTarget);
			nextTarget = null;
		}
	}

	void Update()
	{
		if (currentTarget == null)
		{
			return;
		}
		progress = Mathf.Min(1f, progress + Time.deltaTime / glideSeconds);
		transform.position = Vector3.Lerp(startPos, currentTarget.transform.position, Eased());
		transform.rotation = Quaternion.Slerp(startRot, currentTarget.transform.rotation, Eased());
	}
}
