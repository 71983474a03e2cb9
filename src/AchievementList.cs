using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class AchievementList : UIBehaviour
{
    public GameObject itemPrefab;
    public Transform parent;
    protected override void Start()
    {
        base.Start();
        this.CreateAchievementList();
    }

    void DisplayAchievement(GameObject fb, Achievement ac, int index)
    {
        fb.transform.Find("icon").GetComponent<Image>().sprite = ac.profile;
        fb.transform.Find("title").GetComponent<Text>().text = Localization.GetText((35 + 2 * index) + string.Empty);
        fb.transform.Find("explain").GetComponent<Text>().text = Localization.GetText((50 + 2 * index + 1) + string.Empty);

        var hasImg = fb.transform.Find("Image/Text").GetComponent<Text>();
        hasImg.text = ac.count + string.Empty;
        var lockImg = fb.transform.Find("Image/lock").gameObject;

        if (ac.count <= 0)
        {
            hasImg.gameObject.SetActive(false);
            lockImg.SetActive(true);
        }
    }

    public void CreateAchievementList()
    {
        var achievementArray = DataCenter.Instance.CurrentGameData.achievementArray;
        for (int i = 0; i < 6; i++)
        {
            var go = GameObject.Instantiate(this.itemPrefab) as GameObject;
            go.transform.parent = this.parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            this.DisplayAchievement(go, achievementArray[i], i);
        }

    }
}
