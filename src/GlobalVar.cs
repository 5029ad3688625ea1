/*
 * Shared constants: the column count, shape spacing values and six lists of feedback words.
 */
using UnityEngine;

public class GlobalVar
{
    public static int Collumn = 7;
    public static float Shape_Gap = 1.05f;
    public static float Shape_Gap_Half = 0.5025f;

    /// <summary>
    /// The lists run from consolation at 0 to the strongest praise at 5, and each has a different
    /// length.
    /// </summary>
    public static string[] comment_0 = new string[] { "TRY AGAIN", "ITS FINE, TRUST ME", "DONT WORRY" };
    public static string[] comment_1 = new string[] { "NOT BAD", "QUITE GOOD" };
    public static string[] comment_2 = new string[] { "WELL DONE", "VERY GOOD", "AWESOME" };
    public static string[] comment_3 = new string[] { "AMAZING", "EXCELLENT", "BRILLIANT", "SENSATIONAL", "INSPIRED", "NOTABLE", "FIRST-CLASS" };
    public static string[] comment_4 = new string[] { "LUMINOUS", "EPIC", "ELITE", "FLAWLESS", "MASTERFUL", "UNFORGETTABLE", "VIBRANT" };
    public static string[] comment_5 = new string[] { "WORLD CLASS", "GRANDMASTER", "KICK-ASS", "LEGENDARY", "OUTSTANDING" };
}
