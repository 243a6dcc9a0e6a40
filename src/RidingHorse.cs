using UnityEngine;

/// <summary>
/// The ridden horse. While riding it runs at its run mode's speed and steers by its IInputAxis;
/// the Up and Down arrows change the run mode.
/// </summary>
public class RidingHorse : MonoBehaviour
{
	public RunMode runMode;
	public RunMode[] runModes = new RunMode[] {
		new RunMode { walkType = WalkType.Idle, speed = 0 },
		new RunMode { walkType = WalkType.Strode, speed = 2 },
		new RunMode { walkType = WalkType.Trod, speed = 4 },
		new RunMode { walkType = WalkType.Gallop, speed = 8 }
	};
	public GameObject rider;
	public GameObject ui;
	public float turnSpeed = 600;

	[HideInInspector]
	public bool riding;

	int modeIndex;

	public void SetRunMode(int _index)
	{
		modeIndex = Mathf.Clamp(_index, 0, runModes.Length - 1);
		runMode = runModes[modeIndex];
	}

	protected void Update()
	{
		if (!riding)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			SetRunMode(modeIndex + 1);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			SetRunMode(modeIndex - 1);
		}

		float yaw = GetComponent<IInputAxis>().GetDelta().x * turnSpeed * Time.deltaTime;
		transform.rotation = transform.rotation * Quaternion.Euler(0, yaw, 0);
		transform.position += transform.rotation * Vector3.forward * runMode.speed * Time.deltaTime;
	}

	public Vector3 GetControllerPos()
	{
		return transform.position;
	}

	public void SetRiderEnabled(bool _enabled)
	{
		rider.SetActive(_enabled);
	}

	public void SetUiVislble(bool _visible)
	{
		if (ui != null)
		{
			ui.SetActive(_visible);
		}
	}
}
