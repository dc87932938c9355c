/// <summary>
/// There are two kinds of menu sound, a click and a woosh.
/// </summary>
public enum MenuSoundType
{
	Click,
	Woosh
}
