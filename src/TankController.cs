using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Tracked Machines/Tank Controller")]
public class TankController : MonoBehaviour
{
    // реф на цнс
    public Military military;
    // Motor Force and Core Mechanic
    private float curentVelocity;
    [System.NonSerialized]
    public float MotorForce = 0f;
    public AnimationCurve MotorForceCurve;

    // Input
    [System.NonSerialized]
    public float Vertical = 0f;
    [System.NonSerialized]
    public float Horizontal = 0f;
    [System.NonSerialized]
    public float WheelBreak = 0f;

    // Turet Input
    [System.NonSerialized]
    public float TuretVertical = 0f;
    [System.NonSerialized]
    public float TuretHorizontal = 0f;

    // Meshes & Rigidbody
    public Collider[] Colliders = null;
    public Rigidbody Body = null;
    public Transform Center = null;
    public float _Velocity = 200f;
    [System.NonSerialized]
    public float Velocity = 100f;
    [System.NonSerialized]
    public List<Collider> WheelsCollider = new List<Collider>(0);

    // Inspector
    private Vector3? _Center = null;
    [SerializeField]
    private float maximumLiftAngle = 45.0f;


    // управляемость +
    public bool canRotateOnTheSpot = true;

    void OnEnable()
    {
        // Collisions are set up once each time the component is enabled, not every frame.
        StartCoroutine(IgnoreCollision());
    }

    // Tank Wheels Collision
    private IEnumerator IgnoreCollision()
    {
        // Waits to the end of the frame, so only colliders in WheelsCollider by then are paired.
        yield return new WaitForEndOfFrame();
        WheelsCollider.TrimExcess();

        for (int i = 0; i < WheelsCollider.Count; ++i)
        {
            for (int j = i + 1; j < WheelsCollider.Count; ++j)
            {
                // A collider listed twice is not paired with itself.
                if (WheelsCollider[i] != WheelsCollider[j])
                    Physics.IgnoreCollision(WheelsCollider[i], WheelsCollider[j]);
            }
            for (int j = 0; j < Colliders.Length; ++j)
            {
                Physics.IgnoreCollision(WheelsCollider[i], Colliders[j]);
            }
        }
    }

    void Update()
    {
        // Clamped every frame to 1–60 so the division below never divides by zero.
        maximumLiftAngle = Mathf.Clamp(maximumLiftAngle, 1.0f, 60.0f);

        float sign = Vertical >= 0.0f ? 1.0f : -1.0f;
        // The dot product is the sine of the pitch, so its arcsine is the pitch. The sign flips when
        // reversing, so backing up a slope counts as climbing.
        float tiltAngleDegrees = Mathf.Rad2Deg * Mathf.Asin(Vector3.Dot(Body.transform.forward, Vector3.up)) * sign;
        // With a limit of 45 and a tilt of 22.5 this gives 0.5. A tilt at or past the limit gives
        // 0, and downhill gives 1.
        float increasing = Mathf.Clamp01((maximumLiftAngle - tiltAngleDegrees) / maximumLiftAngle);

        Velocity = increasing * _Velocity;

        if (curentVelocity != _Velocity)
        {
            curentVelocity = _Velocity;
            _Velocity = Mathf.Clamp(_Velocity, 200f, 1000f);
            // MotorForce is re-evaluated only when _Velocity changes, from that frame's
            // slope-scaled Velocity.
            MotorForce = MotorForceCurve.Evaluate(Velocity);
        }

        if (_Center != Center.localPosition)
        {
            _Center = Center.localPosition;
            // Centre of mass is set on the first frame, then recomputed only when Center moves locally.
            Body.centerOfMass = VectorOperator.localPosition(Body.transform, Center.position);
        }

    }
}
