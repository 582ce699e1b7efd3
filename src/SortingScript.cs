/*
 * A static colour table with three sets, one for each of the Biome values 0 to 2, indexed first by
 * biome and then by role, with channels as fractions of 1.
 */
using UnityEngine;

public class SortingScript
{
    /// <summary>
    /// One set for each coloured biome: decor, fill, outline.
    /// </summary>
    public static Color[][] colors = {
        new[] { new Color(0.43529412f, 0.5882353f, 0.14901961f), new Color(0.5529412f, 0.7137255f, 0.2f), new Color(0.26666668f, 0.32941177f, 0.0627451f) }, //111 150 38, 141 182 51, 68 84 16
        new[] { new Color(0.4509804f, 0.6f, 0.78431374f), new Color(0.6f, 0.7490196f, 0.9019608f), new Color(0.23137255f, 0.28627452f, 0.3882353f) }, //115 153 200, 153 191 230, 59 73 99
        new[] { new Color(0.8509804f, 0.4509804f, 0.09803922f), new Color(0.99607843f, 0.6f, 0.2f), new Color(0.42352942f, 0.16078432f, 0.0f) } //217 115 25, 254 153 51, 108 41 0
    };
}
