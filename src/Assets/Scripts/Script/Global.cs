/*
 * Static flags and counters shared by the camera, track builder and UI layers, which read and
 * write them directly; values persist until some code resets them.
 */
using UnityEngine;

/// <summary>
/// 全局类
/// </summary>
public class Global
{
    public static bool rotateTag = true;

    public static bool colliderTag = true;
    
	public static int count = 0;
	public static int gCount = 0;
    public static int diamond_count = 0;

    public static int moveCount = 0;
    public static int countTime = 0;

    public static bool runTag = false;
    public static int score = 0;

    /// <summary>
    /// True for the half second while cameraFollow narrows the field of view.
    /// </summary>
    public static bool bCamera = false;

    public static int resumeCount = 0;
    public static bool resumeTag = false;
    public static int resumeDia = 0;

    public static string cur_equip_shopId = string.Empty;
	
}
