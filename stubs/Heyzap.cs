// Stand-in for the Heyzap ads SDK: no ad network here; a fetched ad is at once available, showing it
// opens and closes it straight away (the display listener hears "show" then "hide" on the next frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        // Records for tests: the SDK start and every ad shown ("interstitial" or "incentivized"), in order.
        public static bool IsStarted { get; private set; }
        public static readonly List<string> ShownAds = new List<string>();

        public static void Start(string publisherId, int options)
        {
            IsStarted = true;
            Console.WriteLine("Heyzap: started (publisher " + publisherId + ")");
        }

        public static void HideDebugLogs() { }
        public static void HideThirdPartyDebugLogs() { }
        public static void PauseExpensiveWork() { }
        public static void ResumeExpensiveWork() { }

        // Shows one ad of a kind; it opens and closes at once, heard by the listener on the next frame
        // ("show" then "hide", or "failed" when none was fetched), as an ad is watched after Show returns.
        internal static void Show(string kind, bool available, Action<string, string> listener)
        {
            if (available)
            {
                ShownAds.Add(kind);
                Console.WriteLine("Heyzap: " + kind + " ad shown and closed");
            }
            else
                Console.WriteLine("Heyzap: no " + kind + " ad to show");
            EngineLoop.NextFrame(() =>
            {
                foreach (string state in available ? new[] { "show", "hide" } : new[] { "failed" })
                    listener?.Invoke(state, "default");
            });
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            bool had = available;
            available = false;
            HeyzapAds.Show("interstitial", had, listener == null ? null : new Action<string, string>(listener));
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            bool had = available;
            available = false;
            HeyzapAds.Show("incentivized", had, listener == null ? null : new Action<string, string>(listener));
        }

    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public static bool IsShown { get; private set; }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            if (!IsShown) Console.WriteLine("Heyzap: banner shown at " + options?.Position);
            IsShown = true;
        }

        public static void Hide()
        {
            if (IsShown) Console.WriteLine("Heyzap: banner hidden");
            IsShown = false;
        }
    }
}
