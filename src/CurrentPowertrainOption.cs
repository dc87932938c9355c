/// <summary>
/// This is a serializable holder for the chosen power, traction and brakes values.
/// </summary>
[System.Serializable]
public class CurrentPowertrainOption
{
	public int power;
	public int traction;
	public int brakes;
}
