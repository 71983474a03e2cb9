/*
 * Info passes its message straight to Debug.Log.
 */
using UnityEngine;

public class LogUtils
{
    public static void Info(string msg)
    {
        Debug.Log(msg);
    }
}
