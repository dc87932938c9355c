// Stand-in for the vehicle-physics package (Drivetrain, Wheel, Axles/Axle, CarDynamics, Skidmarks,
// DashBoard, CarController, SoundController). The components hold the values the game sets and do
// the plain work their member names say; there is no driving simulation.
using System;
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public enum GearRange { High, Low }

    // The last Drivetrain awakened, and the low/high range shared by all.
    public static Drivetrain instance;
    public static GearRange gearRange;

    // Gear numbers: firstReverse below neutral, first above it.
    public int firstReverse = 0;
    public int first = 2;
    public int gear = 2;
    public float maxPower = 200f;
    public float maxTorque = 200f;
    public float wheelTireVelo;
    public bool autoReverse;
    public bool clutchEngaged = true;

    protected void Awake() { instance = this; }

    public void Shift(int g) { gear = g; }
    public void EngageClutch() { clutchEngaged = true; }
    public void DisengageClutch() { clutchEngaged = false; }
}

public class Wheel : MonoBehaviour
{
    public float forwardGripFactor = 1f;
    public float sidewaysGripFactor = 1f;
    public float width = 0.25f;
    public float radius = 0.4f;
    public float rimRadius = 0.25f;
    public float brakeFrictionTorque;
    public SphereCollider sphereCollider;
    public Rigidbody body;

    protected void Awake()
    {
        if (sphereCollider == null) sphereCollider = GetComponent<SphereCollider>();
        if (sphereCollider == null) sphereCollider = gameObject.AddComponent<SphereCollider>();
    }

    // The tyre's slip curves belong to the driving simulation, which is not rebuilt here.
    public void CalculateIdealSlipRatioIdealSlipAngle(int steps)
    {
    }
}

[Serializable]
public class Axle
{
    public Wheel[] wheels = new Wheel[0];
    public float brakeFrictionTorque = 1500f;
}

public class Axles : MonoBehaviour
{
    public Axle frontAxle = new Axle();
    public Axle rearAxle = new Axle();
}

public class CarDynamics : MonoBehaviour
{
    public Skidmarks skidmarks;

    // Gives every wheel the brake torque of its axle.
    public void SetBrakes()
    {
        Axles axles = GetComponentInChildren<Axles>();
        if (axles == null) return;
        foreach (Axle axle in new[] { axles.frontAxle, axles.rearAxle })
            foreach (Wheel w in axle.wheels)
                if (w != null) w.brakeFrictionTorque = axle.brakeFrictionTorque;
    }
}

public class Skidmarks : MonoBehaviour
{
    public float MARK_WIDTH = 0.275f;
}

public class DashBoard : MonoBehaviour
{
    public Drivetrain drivetrain;

    // Picks up the current truck's Drivetrain.
    public void SetDrivetrain()
    {
        drivetrain = Drivetrain.instance;
    }

    // The odometer is drawn by the package's display, which is not rebuilt here.
    public void SetOdometer()
    {
    }
}

public class CarController : MonoBehaviour { }

public class SoundController : MonoBehaviour
{
    static SoundController instance;

    public static SoundController Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<SoundController>();
            return instance;
        }
    }

    public float truckVolume = 1f;
}
