/// <summary>
/// These are the three fluid kinds, mud, sand and water, numbered 0 to 2.
/// </summary>
public enum FluidType
{
	Mud,
	Sand,
	Water
}
