// Stand-in for the outside ad, store and billing service, which is not rebuilt: it prints and keeps
// what it is asked. The store answers every purchase unpaid; only a test's own call may set paid.
using System;
using System.Collections.Generic;

public class TelneTroAds
{
    public static TelneTroAds Instance = new TelneTroAds();
    public List<string> asked = new List<string>();
    public bool paid;

    void Ask(string what)
    {
        asked.Add(what);
        Console.WriteLine("[ads] " + what);
    }

    public void ShowBanner() => Ask("ShowBanner");
    public void HideBanner() => Ask("HideBanner");
    public void ShowInterstitial() => Ask("ShowInterstitial");
    public void RateUsBtn() => Ask("RateUsBtn");
    public void MoreGamesBtn() => Ask("MoreGamesBtn");
    public void Remove_Ads_Btn() => Ask("Remove_Ads_Btn: " + (paid ? "paid" : "unpaid"));
}
