/*
 * Sets the attached Text to the localized string for txtKey at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{

    public int txtKey;

    void Start()
    {
        GetComponent<Text>().text = Localization.GetText(txtKey + "");
    }
}
