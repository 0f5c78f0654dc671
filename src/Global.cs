/*
 * Holds static fields shared across scripts: ad, pause, game-over and speed flags, a death count,
 * a score and a rating link.
 */
using UnityEngine;

public class Global:MonoBehaviour
{
    public static bool showMyAd = false;
    public static bool isFirst = true;
    public static string rateUrl = "https://itunes.apple.com/app/id1031170982?mt=8";
    public static bool pause = false;
    public static bool gameOver = false;
    public static int deadNum=0;
    public static bool inSpeed=false;
    public static int score = 0;
}
