/*
 * Builds the achievement screen. On start it spawns six item prefabs under a parent and fills each
 * from the current game data's achievement array with an icon, a localized title and explanation,
 * and a count, or a lock when the count is zero or less.
 */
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

    /// <summary>
    /// The title key is 35 + 2*index and the explanation key is 50 + 2*index + 1, so index 2 reads
    /// keys "39" and "55".
    /// </summary>
    void DisplayAchievement(GameObject item, Achievement achievement, int index)
    {
        item.transform.Find("icon").GetComponent<Image>().sprite = achievement.profile;
        item.transform.Find("title").GetComponent<Text>().text = Localization.GetText((35 + 2 * index) + string.Empty);
        item.transform.Find("explain").GetComponent<Text>().text = Localization.GetText((50 + 2 * index + 1) + string.Empty);

        var countText = item.transform.Find("Image/Text").GetComponent<Text>();
        countText.text = achievement.count + string.Empty;
        var lockImg = item.transform.Find("Image/lock").gameObject;

        // Only the locked case changes active states; otherwise the prefab's own states stay as
        // they are.
        if (achievement.count <= 0)
        {
            countText.gameObject.SetActive(false);
            lockImg.SetActive(true);
        }
    }

    public void CreateAchievementList()
    {
        var achievementArray = DataCenter.Instance.CurrentGameData.achievementArray;
        // Assumes the achievement array holds at least six entries.
        for (int i = 0; i < 6; i++)
        {
            var go = GameObject.Instantiate(this.itemPrefab);
            go.transform.parent = this.parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            this.DisplayAchievement(go, achievementArray[i], i);
        }

    }
}
