// Stand-in for the Vungle ads plugin: an ad is available once initialised, and playing one ends
// it at once and raises onAdEndedEvent.
using System;

public static class Vungle
{
    static bool initialised;

    public static event Action onAdEndedEvent;

    public static void init(string androidAppId, string iosAppId)
    {
        initialised = true;
    }

    public static bool isAdvertAvailable() { return initialised; }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (!initialised) return;
        if (onAdEndedEvent != null) onAdEndedEvent();
    }
}
