/*
 * Judges whether the RidingHorse found at Awake passes through this gate's box trigger in an
 * allowed walk type while facing within 90 degrees of the gate. The component starts disabled, so
 * Update runs only after other code enables it. Once passedCorrectly or passedWrong is set, the
 * result no longer changes. Leaving the trigger after entering it without having passed sets
 * passedWrong.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    public BoxCollider triggerBox;

    [HideInInspector]
    public bool passedCorrectly;
    [HideInInspector]
    public bool passedWrong;

    public WalkType[] allowedWalkTypes;

    public string messageLocaId;

    public ESound soundPassedGate;
    public ESound soundFailedGate;

    public GameObject arrowsToGate;

    protected RidingHorse horse;
    protected bool enteredTrigger;

    float angleRange = 90f;

    protected void Awake()
    {
        horse = (RidingHorse)FindObjectOfType(typeof(RidingHorse));
        enabled = false;
    }

    public void SetArrowsVisible(bool _visible)
    {
        if (arrowsToGate != null)
        {
            Utils.SetActiveRecursively(arrowsToGate, _visible);
        }
    }

    protected void Update()
    {
        if (passedCorrectly || passedWrong)
        {
            return;
        }

        // While inside, a wrong speed or angle just returns, so the check repeats each frame and
        // the rider can still correct it before leaving the box.
        if (IsInTrigger())
        {
            enteredTrigger = true;

            // check speed
            if (!IsCurrentRunModeAllowed())
            {
                return;
            }

            // check angle
            if (!IsAngleCorrect())
            {
                Debug.Log("GATE: angle is wrong");
                return;
            }

            passedCorrectly = true;
        }
        else if (enteredTrigger)
        {
            passedWrong = true;
            Debug.Log("expected speed: " + WalkModeToString(allowedWalkTypes) + " used speed: " + horse.runMode.walkType);
        }
    }

    protected bool IsInTrigger()
    {
        return HitTest(triggerBox, horse.GetControllerPos());
    }

    protected bool HitTest(BoxCollider _trigger, Vector3 _worldPos)
    {
        // A ray from the position toward the box centre hits the box when cast from outside, while
        // from inside Collider.Raycast reports no hit, so a miss is read as being inside.
        Vector3 triggerWorldPos = _trigger.transform.TransformPoint(_trigger.center);

        // we are not in the middle -> position difference is the direction to the hit point
        Vector3 posDiff = triggerWorldPos - _worldPos;
        Vector3 dir = posDiff.normalized;
        Ray ray = new Ray(_worldPos, dir);

        // Returns 'true' when it backfaceCollide with the collider.
        RaycastHit hit;
        bool hitbox = _trigger.Raycast(ray, out hit, float.MaxValue);
        return !hitbox;
    }

    protected bool IsAngleCorrect()
    {
        float angleDiff = (Quaternion.Angle(transform.rotation, horse.transform.rotation));

        // Quaternion.Angle yields 0 to 180 degrees, so only the upper bound decides; for example,
        // a difference of 120 degrees fails.
        return ( angleDiff <= angleRange && angleDiff >= -angleRange );
    }

    public bool IsCurrentRunModeAllowed()
    {
        foreach (WalkType walkType in allowedWalkTypes)
        {
            if (walkType == horse.runMode.walkType || walkType == WalkType.All)
            {
                return true;
            }
        }
        return false;
    }

    static string WalkModeToString(WalkType[] _walkTypes)
    {
        string txt = "[";
        if (_walkTypes.Length > 0 ) txt += _walkTypes[0];
        for ( int i=1; i<_walkTypes.Length; i++ )
        {
            txt += ", " + _walkTypes[i];
        }
        txt += "]";
        return txt;
    }
}
