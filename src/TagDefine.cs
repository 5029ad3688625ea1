/*
 * String keys for PlayerPrefs; saveData holds the GameData JSON.
 */
using UnityEngine;

public class TagDefine
{
    public static string name = "name";

    public static string isLikeFacebook = "isLikeFacebook";
    public static string isInviteFacebook = "isInviteFacebook";

    public static string saveData = "saveData";
}
