/// <summary>
/// The tags that the scripts compare.
/// </summary>
public static class Tags
{
    public const string Arrow = "Arrow";
}
