/*
 * Drives a turret and gun through two hinge joints by turning per-frame rotation input into spring
 * target angles. Each Update reads the controller's turret axes and adds them, scaled by speed and
 * deltaTime, to turretPosition and gunPosition. It rebuilds a joint spring only when its target
 * changed. OnEnable pushes spring force, damper and gun limits from Parameters before any input
 * arrives.
 */
using UnityEngine;

[AddComponentMenu("Tracked Machines/Turret Joint")]
public class TurretJoint : MonoBehaviour
{
    public TankController Controller;
    private TankController _Controller;
    public Parameters TurretParameters;

    // Rigidbody

    public Rigidbody TurretRigidbody;
    public Rigidbody GunRigidbody;

    // Input
    private float horizontal;
    private float vertical;

    [System.NonSerialized]
    public float turretPosition = 0f;
    [System.NonSerialized]
    public float gunPosition = 0f;

    void Awake()
    {
        // The reference is copied once here, so assigning Controller later has no effect on which
        // controller Update reads.
        _Controller = Controller;
    }

    void OnEnable()
    {
        SetTurretParameters();
        SetGunParameters();
    }

    // Input Receiver
    void Update()
    {

        horizontal = _Controller.TuretHorizontal;
        vertical = _Controller.TuretVertical;

        turretPosition = getTurretPosition(horizontal);
        gunPosition = getGunPosition(vertical);

        // Rebuilding the spring only when the target differs skips the joint assignment on frames
        // with no input.
        if (TurretRigidbody.hingeJoint.spring.targetPosition != turretPosition)
        {
            setTurretPosition(turretPosition);
        }

        if (GunRigidbody.hingeJoint.spring.targetPosition != gunPosition)
        {
            setGunPosition(gunPosition);
        }
    }

    private void SetTurretParameters()
    {
        TurretRigidbody.hingeJoint.useSpring = true;

        // JointSpring is a struct returned by copy, so the whole value is built and assigned back
        // rather than edited in place.
        JointSpring TurretSpring = new JointSpring();
        TurretSpring.spring = TurretParameters.TurretSpringForce;
        TurretSpring.targetPosition = turretPosition;
        TurretSpring.damper = TurretParameters.TurretDamper;

        TurretRigidbody.hingeJoint.spring = TurretSpring;
    }

    private void SetGunParameters()
    {
        GunRigidbody.hingeJoint.useSpring = true;

        JointSpring GunSpring = new JointSpring();
        GunSpring.spring = TurretParameters.GunSpringForce;
        GunSpring.targetPosition = gunPosition;
        GunSpring.damper = TurretParameters.GunDamper;

        GunRigidbody.hingeJoint.spring = GunSpring;

        // Only the gun gets hinge limits; the turret hinge is left free to spin.
        GunRigidbody.hingeJoint.useLimits = true;
        JointLimits GunLimits = new JointLimits();
        GunLimits.max = TurretParameters.GunSpringMax;
        GunLimits.min = TurretParameters.GunSpringMin;

        GunRigidbody.hingeJoint.limits = GunLimits;
    }

    // Поворот орудия
    public float getTurretPosition(float inputRotation)
    {
        // With input 1, TurretVelocity 50 and deltaTime 0.02, the angle grows by 1 degree this
        // frame.
        turretPosition += inputRotation * TurretParameters.TurretVelocity * Time.deltaTime;

        // Past ±360 the angle restarts at 0, so 358 plus a 5-degree step gives 363 and becomes 0.
        if (Mathf.Abs(turretPosition) > 360)
        {
            turretPosition = 0;
        }

        return turretPosition;
    }

    // Вверх вниз
    public float getGunPosition(float inputRotation)
    {
        gunPosition += inputRotation * TurretParameters.GunVelocity * Time.deltaTime;

        // Clamping to the same bounds as the joint limits, -5 to 10 by default, keeps the target
        // reachable.
        if (gunPosition > TurretParameters.GunSpringMax)
        {
            gunPosition = TurretParameters.GunSpringMax;
        }
        else if (gunPosition < TurretParameters.GunSpringMin)
        {
            gunPosition = TurretParameters.GunSpringMin;
        }
        return gunPosition;
    }

    public void setTurretPosition(float inputValue)
    {
        // The field must be set first because SetTurretParameters reads it as the new spring
        // target.
        turretPosition = inputValue;
        SetTurretParameters();
    }

    public void setGunPosition(float inputValue)
    {
        gunPosition = inputValue;
        SetGunParameters();
    }

    [System.Serializable]
    public class Parameters
    {
        public float TurretVelocity = 50f;
        public float TurretSpringForce = 2f;
        public float TurretDamper = 0.8f;

        public float GunVelocity = 50f;
        public float GunSpringForce = 2f;
        public float GunDamper = 0.9f;
        public float GunSpringMin = -5f;
        public float GunSpringMax = 10f;
    }
}
