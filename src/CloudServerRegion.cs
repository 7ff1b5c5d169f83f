/// <summary>
/// Integer codes selecting a cloud server region, numbered upward from zero.
/// </summary>
public enum CloudServerRegion : int
{
    EU = 0,
    US = 1,
    Asia = 2,
    Japan = 3,
}
