// Stand-in for the Plugin.MtAdmob (MarcTron AdMob) library: keeps the ad settings and reports
// interstitials on the console. It is not the real library and shows no ads.
using System;
using System.Collections.Generic;

namespace MarcTron.Plugin
{
    public interface IMTAdmob
    {
        bool UserPersonalizedAds { get; set; }

        string AdsId { get; set; }

        List<string> TestDevices { get; set; }

        void ShowInterstitial();
    }

    public static class CrossMTAdmob
    {
        public static IMTAdmob Current { get; } = new MTAdmob();
    }

    internal class MTAdmob : IMTAdmob
    {
        public bool UserPersonalizedAds { get; set; }

        public string AdsId { get; set; }

        public List<string> TestDevices { get; set; } = new List<string>();

        public void ShowInterstitial()
        {
            Console.WriteLine($"[ads] interstitial shown (personalized: {UserPersonalizedAds})");
        }
    }
}
