/// <summary>
/// This is a serializable set of indices for tire width, height, wheel size, wheel and tire.
/// </summary>
[System.Serializable]
public class CurrentWheelOption
{
	public int widthIndex;
	public int heightIndex;
	public int wheelSizeIndex;
	public int wheelIndex;
	public int tireIndex;
}
