/// <summary>
/// State shared by the game's scripts. Nothing sets gameEnabled, so the round runs from the start.
/// </summary>
public static class GameStatics
{
    public static bool paused = false;
    public static float GameSpeed = 1;
    public static int diamonds = 0;
    public static bool gameEnabled = true;
}
