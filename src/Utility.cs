using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared game constants and small helpers, plus the player's blood colour and notification
/// settings.
/// </summary>
public class Utility
{
    public static Utility Instance = new Utility();

    public static float FullBlood = 100f;

    // Damage per hit region, before the projectile and stamina factors: a shot of damage 10 takes
    // 40 blood on the head, 20 on the chest and 10 on a limb.
    public static float HeadShotDamage = 20f;
    public static float ChestShotDamage = 10f;
    public static float LimbShotDamage = 5f;

    // Angles (degrees) that PlayerController.Flip reflects each joint about. The limbs take the
    // rest pose of SetBodyStartStatus; the legs sit midway between the front and back leg, so a
    // flip swaps the two legs' rest angles.
    public static float BodyBaseAngle = 0f;
    public static float HeadBaseAngle = 0f;
    public static float BigarmBaseAngle = 176f;
    public static float ForearmBaseAngle = 75f;
    public static float ThighBaseAngle = 188.215f;
    public static float ShankBaseAngle = 327.65f;
    public static float ShoseBaseAngle = 86.61f;

    public static int LayerId_Default = 0;
    public static int LayerId_SplaterStuff = 11;
    public static int SortingLayerId_Piece = 3;

    private static string SupportEmail = "support@example.com";

    // Both kept in PlayerPrefs as AudioManager2 keeps sound and music: saved when set, read back
    // from there, so they outlast a restart. The colour is kept as 0xRRGGBB (red unless chosen).
    public Color bloodColour
    {
        get
        {
            int rgb = PlayerPrefs.GetInt("blood_colour", 0xFF0000);
            return new Color((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
        }
        set { PlayerPrefs.SetInt("blood_colour", Mathf.RoundToInt(value.r * 255) << 16 | Mathf.RoundToInt(value.g * 255) << 8 | Mathf.RoundToInt(value.b * 255)); }
    }

    public bool enableNotification
    {
        get { return PlayerPrefs.GetInt("notification", 1) == 1; }
        set { PlayerPrefs.SetInt("notification", value ? 1 : 0); }
    }

    /// <summary>
    /// Formats seconds as "hh:mm:ss", e.g. 3725 gives "01:02:05".
    /// </summary>
    public static string GetFormatTime(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static void ShuffleList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }

    public void SendEmail()
    {
        string address = SupportEmail;
        if (PluginManager.Instance != null && !string.IsNullOrEmpty(PluginManager.Instance.email))
        {
            address = PluginManager.Instance.email;
        }
        Application.OpenURL("mailto:" + address);
    }
}
