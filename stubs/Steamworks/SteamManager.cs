// Stand-in for the platform service's start-up component (SteamManager): marks the in-memory service as ready.
using UnityEngine;

/// <summary>
/// Starts the stand-in platform service when it awakes: from then on <see cref="Initialized"/> is true
/// and <see cref="Steamworks.SteamUserStats"/> works on a fresh, empty in-memory store. It is kept across
/// level loads; the service stops when the component is destroyed.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;
    private bool initialized;

    /// <summary>True while an awoken SteamManager exists.</summary>
    public static bool Initialized
    {
        get { return instance != null && instance.initialized; }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = true;
        Steamworks.SteamUserStats.Clear();
    }

    private void OnDestroy()
    {
        if (ReferenceEquals(instance, this))
        {
            instance = null;
        }
        initialized = false;
    }
}
