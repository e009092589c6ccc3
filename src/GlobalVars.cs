using UnityEngine;

/// <summary>
/// State shared by the menu and the game. The chosen kitchen and the high score are kept in
/// PlayerPrefs; the lives are loaded and saved by their users.
/// </summary>
public static class GlobalVars
{
    public static int Lives;
    public static int LifeLimit = 10;
    public static bool InfiniteLives;
    public static bool NoAds;
    /// <summary>
    /// The panel the menu opens on when it loads; empty keeps the main one.
    /// </summary>
    public static string SendToMenu = string.Empty;

    /// <summary>
    /// -1 is the basic kitchen.
    /// </summary>
    public static int SelectedBG
    {
        get { return PlayerPrefs.GetInt("SelectedBG", -1); }
        set { PlayerPrefs.SetInt("SelectedBG", value); }
    }

    public static int HighScore
    {
        get { return PlayerPrefs.GetInt("HighScore"); }
        set { PlayerPrefs.SetInt("HighScore", value); }
    }
}
