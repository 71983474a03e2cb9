using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The small confirm panels (rate us, quit, reset), the parallax background, the versus screen with its drifting
// clouds and the analytics object, as their prefabs would hold them. The game loads none of them by path: a scene
// holds them, so they are registered under Prefab/UI/Panel/<name> and Prefab/Scene/<name> for a scene to place.
public static partial class Scenes
{
    static partial void RegisterSettingsPrefabs()
    {
        RatePanel rate = Panel<RatePanel>("RatePanel");
        rate.cancelButton = Button("cancel", rate.transform);
        rate.RateButton = Button("rate", rate.transform);
        Transform tick = Obj("tickchoose", Obj("background", rate.transform, typeof(RectTransform)).transform, typeof(RectTransform)).transform;
        rate.tickCheckButton = Button("tick_button", tick);
        Ui<Image>("tick", tick).gameObject.SetActive(false);

        QuitConfirmPanel quit = Panel<QuitConfirmPanel>("QuitConfirmPanel");
        quit.cancelButton = Button("cancel", quit.transform);
        quit.quitButton = Button("quit", quit.transform);

        ConfirmResetPanel reset = Panel<ConfirmResetPanel>("ConfirmResetPanel");
        reset.confirmButton = Button("confirm", reset.transform);

        GameObject background = Host.NewPrefab("ParallaxBackground");
        ParallaxBackground parallax = background.AddComponent<ParallaxBackground>();
        parallax.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 1f);
        parallax.tiledGroundObjectList = new List<TiledGroundObject>();
        parallax.movingObjectList = new List<MovingObject>();
        parallax.layerScaleObjectList = new List<LayerScaleObject>();
        parallax.randomParticleObjectList = new List<RandomParticleObject>();
        Host.Register("Prefab/Scene/ParallaxBackground", background);

        GameObject vs = Host.NewPrefab("VSUI", typeof(RectTransform));
        vs.AddComponent<VSUIManager>().movingObject = new[]
        {
            new MovingObject { target = Ui<Image>("cloud0", vs.transform).transform, speed = 2f, minX = -10f, maxX = 10f },
            new MovingObject { target = Ui<Image>("cloud1", vs.transform).transform, speed = -1f, minX = -10f, maxX = 10f },
        };
        Host.Register("Prefab/Scene/VSUI", vs);

        Host.Register("Prefab/Scene/Analytics", Host.NewPrefab("Analytics", typeof(AnalyticsTracker)));
    }

    static T Panel<T>(string name) where T : Component
    {
        GameObject root = Host.NewPrefab(name, typeof(RectTransform));
        Host.Register("Prefab/UI/Panel/" + name, root);
        return root.AddComponent<T>();
    }
}
