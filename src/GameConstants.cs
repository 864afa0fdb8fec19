/// <summary>
/// Values handed from the menu to the game scene, and the counts of the level being played.
/// </summary>
public static class GameConstants
{
    public static int CurrentLevel;
    public static int CurrentWeapon;
    public static int kills;
    public static int Headshots;
    public static int enmiesleft;
}
