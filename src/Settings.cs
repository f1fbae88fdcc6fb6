/*
 * Holds static values shared by scripts: score, counter, mode and level.
 */
using UnityEngine;

public static class settings 
{
    public static int highScoreVariable;
    public static int replyCounter = 3;
    public static string botOrPlayer = "bot";
    public static int levelCounter = 1;
}
