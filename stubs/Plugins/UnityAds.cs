// Stand-in of the Unity Ads service: no ad is fetched or played; it prints what would be shown.
using UnityEngine;

public class UnityAds
{
    public static readonly UnityAds Self = new UnityAds();

    public void Show() { Debug.Log("Video ad shown"); }
}
