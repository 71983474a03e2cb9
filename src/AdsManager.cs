/*
 * Fetches an ad configuration from a server and exposes it as public integer fields, with a
 * singleton Instance set in Awake and cleared in OnDestroy. The Init coroutine requests url plus
 * "/api/config/" plus the given key. It reads three values from the InsertTypeList object and
 * three top-level values. On a request error, or on any exception while reading the JSON, it falls
 * back to the built-in defaults. It activates the GameObject only after the fields are set,
 * whichever path was taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;

using System;

public class AdsManager : MonoBehaviour
{

    public static AdsManager Instance;
    public string appkey;
    private string keyPrefix;

    /// <summary>
    /// Fallback values, copied into the public fields whenever the configuration cannot be fetched
    /// or read.
    /// </summary>
    private int defaultStartAds = 20;
    private int defaultMiddleAds = 50;
    private int defaultEndAds = 0;
    private int defaultMixAdsProp = 1;
    private int defaultMiddleAdsProp = 3;
    private int defaultShowBanner = 1;

	public int StartAds;
	public int MiddleAds;
	public int EndAds;

    public int MixAdsProp;
    public int MiddleAdsProp;

    public int ShowBanner;

    public string url;

    void OnDestroy()
    {
        Instance = null;
    }

    public IEnumerator Init(string appkey)
    {
        WWW www = new WWW(url + "/api/config/" + appkey);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Init AD Config Failed!");
            StartAds =  defaultStartAds;
            MiddleAds =  defaultMiddleAds;
            EndAds =  defaultEndAds;
            MixAdsProp =  defaultMixAdsProp;
            MiddleAdsProp = defaultMiddleAdsProp;
            ShowBanner =  defaultShowBanner;
        }
        else
        {
            // A failure on any field drops to the catch, which overwrites every field with the
            // defaults, so a partly read response never leaves a mix of server and default values.
            try
            {
                JsonData jsonData = JsonMapper.ToObject(www.text);
                Debug.Log(jsonData.ToString());
                StartAds = (int)jsonData["InsertTypeList"]["B"];
                MiddleAds = (int)jsonData["InsertTypeList"]["C"];
                EndAds = (int)jsonData["InsertTypeList"]["D"];

                MixAdsProp = (int)jsonData["MixAdsProp"];
                MiddleAdsProp = (int)jsonData["MiddleAdsProp"];
                ShowBanner = (int)jsonData["ShowBanner"];
            }
            catch (Exception)
            {
                Debug.LogError("Init Config json Error!");
                StartAds =  defaultStartAds;
                MiddleAds =  defaultMiddleAds;
                EndAds =  defaultEndAds;
                MixAdsProp =  defaultMixAdsProp;
                MiddleAdsProp = defaultMiddleAdsProp;
                ShowBanner =  defaultShowBanner;
            }
        }
        Debug.LogFormat("Init config success");
        www.Dispose();
        gameObject.SetActive(true);
    }
    void Awake()
    {
        
        Instance = this;
       
    }


}
