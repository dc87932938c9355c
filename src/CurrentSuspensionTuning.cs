/// <summary>
/// This is a serializable holder for front and rear spring and damping amounts.
/// </summary>
[System.Serializable]
public class CurrentSuspensionTuning
{
	public float frontSuspSpringAmount;
	public float rearSuspSpringAmount;
	public float frontSuspDampAmount;
	public float rearSuspDampAmount;
}
