/// <summary>
/// This is a serializable set of front and rear suspension type, lift and width indices.
/// </summary>
[System.Serializable]
public class CurrentSuspensionOption
{
	public int frontSuspTypeIndex;
	public int rearSuspTypeIndex;
	public int frontLiftIndex;
	public int rearLiftIndex;
	public int frontWidthIndex;
	public int rearWidthIndex;
}
