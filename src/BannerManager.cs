/*
 * Shows a banner ad through the bridge singleton when the object starts. SetUIHaveBanner moves the
 * vertical edges of listed UI rects to fixed offsets and keeps their x parts.
 */
using UnityEngine;
using LormeTix.Bridge;

public class BannerManager : MonoBehaviour
{
    public RectTransform[] panelBanner;
    public RectTransform[] bgDark;

    // Use this for initialization
    void Start ()
    {
        BridgeController.instance.ShowBannerAd();
    }
    
    public void SetUIHaveBanner()
    {
        for (int i = 0; i < panelBanner.Length; i++)
        {
            // Panels get bottom 0 and top 50 below the anchors, so repeat calls change nothing
            // further.
            panelBanner[i].offsetMin = new Vector2 (panelBanner[i].offsetMin.x, 0);
            panelBanner[i].offsetMax = new Vector2(panelBanner[i].offsetMax.x, -50);
        }

        for (int i = 0; i < bgDark.Length; i++)
        {
            bgDark[i].offsetMin = new Vector2(bgDark[i].offsetMin.x, -10);
            bgDark[i].offsetMax = new Vector2(bgDark[i].offsetMax.x, 60);
        }
    }
}
