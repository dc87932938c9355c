// Stand-in for the Unity engine's ConfigurableJoint, SoftJointLimit and ConfigurableJointMotion.
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public struct SoftJointLimit
    {
        public float limit, spring, damper, bounciness;
    }

    // Holds its settings; no joint is simulated.
    public class ConfigurableJoint : Component
    {
        public SoftJointLimit linearLimit { get; set; }
        public SoftJointLimit angularZLimit { get; set; }
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public float breakForce { get; set; } = Mathf.Infinity;
        public float breakTorque { get; set; } = Mathf.Infinity;
    }
}
