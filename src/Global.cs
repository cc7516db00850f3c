/*
 * Static state for any code: first-entry flag, current scene, first box to show.
 */
using UnityEngine;


public class Global
{
    public static bool IsFirstIn = true;
    public static string CurrentSceneName = "UIScene";
    public static UIBoxType FirstShowBox = UIBoxType.HomeBox;
}
