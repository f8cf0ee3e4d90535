/// <summary>
/// Small helpers shared by the menus.
/// </summary>
[System.Serializable]
public class Utility
{
    /// <summary>
    /// 0 is "Par"; others are signed, e.g. 2 gives "+2" and -1 gives "-1".
    /// </summary>
    public static string NumberToGolfScore(int n)
    {
        if (n == 0) return "Par";
        return n > 0 ? "+" + n : n.ToString();
    }
}

/// <summary>
/// Marks the build's GUI code as present (GameHUD checks for it).
/// </summary>
[System.Serializable]
public class GUIClass
{
}
