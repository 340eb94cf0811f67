// Stand-in of the AdMob banner plugin for Android: no ad is fetched or shown; it prints what would
// be shown and where.
using UnityEngine;

public class AndroidAdMobBanner : MonoBehaviour
{
    public AdMobBannerView adBaner = new AdMobBannerView();

    public void ShowBanner() { adBaner.SetVisible(true); }
    public void HideBanner() { adBaner.SetVisible(false); }
}

public class AdMobBannerView
{
    bool visible;
    TextAnchor position = TextAnchor.LowerCenter;

    public void SetBannerPosition(TextAnchor anchor)
    {
        if (position == anchor) return;
        position = anchor;
        if (visible) Debug.Log("Ad banner moved to " + position);
    }

    internal void SetVisible(bool value)
    {
        if (visible == value) return;
        visible = value;
        Debug.Log(visible ? "Ad banner shown at " + position : "Ad banner hidden");
    }
}
