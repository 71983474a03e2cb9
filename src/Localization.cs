using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text table from Resources/Localization/text, one "key=text" per line. A key that is not in
/// the table comes back as itself.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> table;

    public static string GetText(string key)
    {
        if (table == null)
        {
            Load();
        }
        string text;
        if (table.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    private static void Load()
    {
        table = new Dictionary<string, string>();
        TextAsset textAsset = Resources.Load("Localization/text") as TextAsset;
        foreach (string line in textAsset.text.Split('\n'))
        {
            // Split at the first '=' only, so a text may hold '=' itself.
            int index = line.IndexOf('=');
            if (index > 0)
            {
                table[line.Substring(0, index)] = line.Substring(index + 1).TrimEnd('\r');
            }
        }
    }
}
