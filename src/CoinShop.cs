using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class CoinShop : UIBehaviour
{
    private GameObject[] buyCoinObjectArray;
    public Sprite[] iconSpriteArray;
    public GameObject itemPrefab;
    public Transform parent;

    protected override void Start()
    {
        base.Start();
        var iapCoinPack = DataCenter.Instance.CurrentGameData.iabCoinPackArray;

        this.buyCoinObjectArray = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int j = i;
            var go = GameObject.Instantiate(this.itemPrefab) as GameObject;
            go.transform.parent = this.parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            go.transform.Find("icon").GetComponent<Image>().sprite = this.iconSpriteArray[i];
            go.transform.Find("explain").GetComponent<Text>().text = iapCoinPack[i].coinCount + "";
            go.transform.Find("explain1").GetComponent<Text>().text = Localization.GetText("7" + (3 + i));

            var buyButton = go.GetComponentInChildren<Button>();
            buyButton.onClick.AddListener(
                () =>
                {
                    AudioManager.Instance.PlayTone(ToneId.knifeGameStart);

                    EchoGameCallBack.Instance.successDeletgateList.Add(
                        () =>
                        {
                            DataCenter.Instance.CurrentProfile.CoinCount += int.Parse(go.transform.Find("explain").GetComponent<Text>().text);
                            ShowAdpter.ShowSuccessTips(RewardType.PurchaseSuccessTips);
                            Debug.Log("成功");
                        }
                    );
                    EchoGameCallBack.Instance.failDeletgateList.Add(
                        () =>
                        {
                            Debug.Log("失败");
                            ShowAdpter.ShowSuccessTips(RewardType.PurchaseFailTips);
                        }
                    );
                    AndroidJavaObject curActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

                    #if !UNITY_EDITOR || FACEBOOK_PLAY

                    curActivity.Call("MelveMexCGPay", DataCenter.Instance.CurrentGameData.iabCoinPackArray[j].iabkey);
                    #endif
                }
            );
        }

    }
}
