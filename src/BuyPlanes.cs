using UnityEngine;

public class BuyPlanes
{
    /// <summary>
    /// The selected plane's index, 0 when none was chosen.
    /// </summary>
    public static int CurrentPlane()
    {
        return PlayerPrefs.GetInt("CurrentPlane", 0);
    }
}
