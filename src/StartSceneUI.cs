/*
 * Loads GameData from Resources asynchronously, initializes DataCenter with it, then hides the
 * loading image, shows the prompt text and finger, and wires the play button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartSceneUI : MonoBehaviour
{
	public Text txt;
	public Image load;
	public Image finger;
	public Button playButton;

    void Start()
    {
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {

        ResourceRequest loadingRequest = Resources.LoadAsync("Data/GameData");

		yield return loadingRequest;

		GameData configData = loadingRequest.asset as GameData;
		DataCenter.Instance.Init("0",configData);


		load.gameObject.SetActive(false);
		txt.gameObject.SetActive(true);
		finger.gameObject.SetActive(true);
		txt.text = Localization.GetText("0");
		playButton.onClick.AddListener(
			()=>{
					// The listener is added only after loading, and the button disables itself on
					// first press so a second click cannot start the home scene load again.
					playButton.enabled = false;
					SceneLoader.Instance.LoadHomeScene();
				}
				);
    }
}
