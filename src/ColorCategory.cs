/// <summary>
/// This enum is declared with no members.
/// </summary>
public enum ColorCategory
{
}
