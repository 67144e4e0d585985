/// <summary>
/// Boosters picked in the level popup, read and cleared by PlayerControl when the level starts.
/// </summary>
public static class ItemValue
{
    public static bool isBott;
    public static bool isbullet;
    public static bool isstar;
    public static bool ismagnet;
}
