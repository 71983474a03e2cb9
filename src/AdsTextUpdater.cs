/*
 * Polls once per frame until the advertisement system is initialized and the "video" placement is
 * ready, then sets the label to readyText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdsTextUpdater : MonoBehaviour {
    public  Text adsText;
	string readyText = "Watch Video";
	IEnumerator Start () {
		while(!Advertisement.isInitialized || !Advertisement.IsReady("video")){
			yield return null;
		}
		adsText.text=readyText;
		
	}
	
}
