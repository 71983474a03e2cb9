using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The store: the pay-callback object and the ad-config settings under the kept object, the coin shop panel and the
// purchase tip.
public static partial class Scenes
{
    public const string AdsConfigAppKey = "ads-app";

    // The ad-config server is not rebuilt: its answers are files api/config/<appkey> in this folder of the saved data.
    public static string AdsConfigFolder { get { return Path.Combine(Application.persistentDataPath, "ads_server"); } }

    static void StoreObjects(GameObject kept)
    {
        Obj("EchoGameCallBack", kept.transform, typeof(EchoGameCallBack));
        Obj("AdsManager", kept.transform, typeof(AdsManager)).GetComponent<AdsManager>().url = new Uri(AdsConfigFolder).AbsoluteUri;
        kept.GetComponent<PluginManager>().onlineConfigAppKey = AdsConfigAppKey;
    }

    static partial void RegisterStorePrefabs()
    {
        GameObject shop = Host.NewPrefab("CoinShop", typeof(RectTransform));
        CoinShop coinShop = shop.AddComponent<CoinShop>();
        coinShop.parent = Obj("content", shop.transform, typeof(RectTransform)).transform;
        coinShop.iconSpriteArray = new Sprite[5];
        for (int i = 0; i < 5; i++) coinShop.iconSpriteArray[i] = new Sprite { name = "coin_pack_" + i };
        coinShop.itemPrefab = Host.NewPrefab("coin_pack_item", typeof(RectTransform));
        Ui<Image>("icon", coinShop.itemPrefab.transform);
        Ui<Text>("explain", coinShop.itemPrefab.transform);
        Ui<Text>("explain1", coinShop.itemPrefab.transform);
        Button("buy", coinShop.itemPrefab.transform);
        Host.Register("Prefab/UI/CoinShop", shop);

        GameObject tips = Host.NewPrefab("tips", typeof(RectTransform));
        Ui<Text>("Text", tips.transform);
        Host.Register("Prefab/UI/Common/tips", tips);
    }
}
