// Plain stand-in for the ad service: a banner that can be switched off, interstitials that are only
// printed, and the cross promotion button's event.
using System;

namespace AMEvents
{
    public static class Ad
    {
        public static event Action CrossClicked;
        public static bool crossEnabled;

        public static void EnableCross(bool enable) => crossEnabled = enable;

        /// <summary>Host side: the player tapped the cross promotion button.</summary>
        public static void ClickCross() => CrossClicked?.Invoke();

        public static class Banner
        {
            static bool disabled;
            public static bool IsAdDisabled() => disabled;
            public static void DisableAd() => disabled = true;
            public static void ResetForTest() => disabled = false;
        }

        public static class Interstitial
        {
            public static int shownCount;

            public static void Show()
            {
                shownCount++;
                Console.WriteLine("Ad: interstitial shown");
            }
        }
    }
}
