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
		currentTarget = _target.GetComponent<CameraTarget>();
		startPos = transform.position;
		startRot = transform.rotation;
		progress = 0f;
	}

	public void InstantlySetTarget(CameraTarget _target)
	{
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
	/// 1 with the level's startCamera as target; a glide to any other target goes from 1 down to 0
	/// on arrival (from a house too, so each arrival counts as one).
	/// </summary>
	public float GetOverviewFactor()
	{
		if (Game.level == null || currentTarget == Game.level.startCamera)
		{
			return 1f;
		}
		return 1f - Eased();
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
