using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the Android pay activity's answer, sent through Unity's message mechanism to this
/// object's OnPayResult. Callers queue what to do on success and on failure before paying.
/// </summary>
public class EchoGameCallBack : MonoBehaviour
{
    public static EchoGameCallBack Instance;

    public List<Action> successDeletgateList = new List<Action>();

    public List<Action> failDeletgateList = new List<Action>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// "success" runs the success list, anything else the fail list; both lists are cleared, so
    /// each purchase's callbacks run at most once.
    /// </summary>
    public void OnPayResult(string result)
    {
        List<Action> callbacks = new List<Action>(result == "success" ? successDeletgateList : failDeletgateList);
        successDeletgateList.Clear();
        failDeletgateList.Clear();
        foreach (Action callback in callbacks)
        {
            callback();
        }
    }
}
