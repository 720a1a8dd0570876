using UnityEngine;

/// <summary>
/// FlurryAnalytics is iOS/Android-only. This is necessary to setup FlurryAnalytics and to ensure there is only a single instance
/// of FlurryAnalytics. Other classes can call FlurryAnalytics.Instance() to interact with singleton instance.
/// </summary>
public class FlurryAnalyticsListener : MonoBehaviour
{
    private static bool _instanceFound = false;

    void Awake ()
    {
        // The static flag keeps a single listener GameObject across scenes.
        FlurryAnalyticsAgent.RetainGameObject(ref _instanceFound, gameObject, null);
        // Creates the singleton in Awake, so it exists before any Start logs events.
        FlurryAnalytics.Instance();
    }

    void Start()
    {
        FlurryAnalytics.Instance().LogEvent("App Started");
    }
}
