/*
 * Stand-in for the ad service (UnityEngine.Advertisements). No ad network is reached: an ad is
 * always ready, and showing one prints a line.
 */
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }
        public static void Show() { Console.WriteLine("Advertisement: an ad is shown"); }
    }
}
