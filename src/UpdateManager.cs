/*
 * Fetches a JSON patch from mainUpdateURL at start-up that can override news, level rewards, ad
 * and sponsor payouts, level costs and powertrain pricing. Start first builds a default
 * RealtimePatch from the inspector values. A coroutine then downloads the text, strips anything
 * before the first '{' and passes it to ParseJson. ParseJson replaces the patch only when the text
 * deserialises, and in every case asks MoneyManager to recalculate powertrain upgrade costs.
 */
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Prime31.TransitionKit;
using UnityEngine;
using Random = UnityEngine.Random;

public class UpdateManager : MonoBehaviour
{
    private static UpdateManager instance;

    public string mainUpdateURL;

    [Space(2f)] private bool success;
    public bool save;

    public string[] newsString;
    public string[] newsUrl;
    public LevelObjectiveValues[] levelValue;
    public int adMoney;
    public int sponsorClickMoney;
    public int[] levelCost;
    public PowertrainUpgradePricing powertrainPricing;

    public AnimationCurve powertrainPricingCurve;

    public RealtimePatch rlPatch;

    public static UpdateManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<UpdateManager>();

            return instance;
        }
    }

    private void Start()
    {
        instance = this;
        // The object is kept across scene loads so the patch fetched once stays available through
        // Instance.
        DontDestroyOnLoad(gameObject);

        // The defaults take exactly the first four news entries, so newsString and newsUrl each
        // need at least four elements.
        rlPatch = new RealtimePatch()
        {
            newsContent = new[] {newsString[0], newsString[1], newsString[2], newsString[3]},
            newsUrls = new[] {newsUrl[0], newsUrl[1], newsUrl[2], newsUrl[3]},
            levelValues = levelValue,
            adValues = adMoney,
            sponserClickValues = sponsorClickMoney,
            levelCosts = levelCost,
            powertrainPricings = powertrainPricing
        };

        StartCoroutine(RetrieveText(mainUpdateURL, string.Empty, ParseJson));
    }

    private IEnumerator RetrieveText(string url, string defaultText, GetTextCallback callback)
    {
        string returnedText = string.Empty;
        WWW www = new WWW(url);
        // Polls once per frame until the request completes.
        while (!www.isDone)
            yield return 0;

        int start = 0;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(string.Format("Failed to fetch: {0}", www.error));
            returnedText = defaultText;
        }
        else
        {
            Debug.Log("Success " + www.text);
            success = true;
            // Text before the first '{' is dropped. A reply with no '{' yields an empty string,
            // which ParseJson treats as keeping the defaults.
            start = www.text.IndexOf('{');
            if (start >= 0)
                returnedText = www.text.Substring(start).Trim();
        }
        www.Dispose();
        // The callback runs on failure too, receiving defaultText, which Start passes as empty.
        callback(returnedText);
    }

    private void ParseJson(string dataString)
    {
        Debug.Log(dataString);
        if (!string.IsNullOrEmpty(dataString))
        {
            try
            {
                rlPatch = JsonConvert.DeserializeObject<RealtimePatch>(dataString);
                // The patch is assigned before this log line, so an exception raised while reading
                // levelCosts[1] goes to the catch but leaves the new patch in place.
                Debug.Log("Set realtimepatch: " + rlPatch.levelCosts[1]);
            }
            catch (Exception e)
            {
                Debug.Log("Could't deserialize update JSON");
                Debug.LogException(e, this);
            }
        }

        // Runs whether or not the download or parse succeeded, so costs are always computed from
        // whichever patch is current.
        MoneyManager.CalculatePowertrainUpgradeCosts();
    }

    private void SaveFile(string text)
    {
        Debug.Log(text);

        var encoding = new System.Text.UTF8Encoding(true);
        // BinaryWriter.Write(string) prefixes the text with its encoded length, so the file is not
        // plain text.
        using (var writer = new BinaryWriter(File.OpenWrite("Update.txt"), encoding))
        {
            writer.Write(text);
            writer.Close();
        }

        Debug.Log(text);
        Debug.Log(text);
    }

    /// <summary>
    /// Receives the text that RetrieveText resolved.
    /// </summary>
    private delegate void GetTextCallback(string text);
}

/// <summary>
/// Json.NET fills both the public field and the public properties from matching JSON keys, while
/// Unity's inspector shows only the levelValues field.
/// </summary>
[Serializable]
public class RealtimePatch
{
    public string[] newsContent { get; set; }
    public string[] newsUrls { get; set; }
    public LevelObjectiveValues[] levelValues;
    public int adValues { get; set; }
    public int sponserClickValues { get; set; }
    public int[] levelCosts { get; set; }
    public PowertrainUpgradePricing powertrainPricings { get; set; }
}

[Serializable]
public class LevelObjectiveValues
{
    public string name;
    public float[] parTimes;
    public int[] timedMoneyValues;
    public int[] challengeMoneyValues;
    public int secretMoneyValue;
    public int collectableMoneyValue;
}

[Serializable]
public class PowertrainUpgradePricing
{
    public int steps;
    public float startingMoney;
    public float multiplier;
    public float addition;
}
