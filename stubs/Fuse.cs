// Stand-in for the Fuse Powered ads SDK (FuseSDK, FuseMisc): zones whose ads are ready at once when preloaded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FuseMisc
{
    public enum FuseError
    {
        NONE
    }

    // Handed to RewardedAdCompletedWithObject; the scripts read nothing from it.
    public struct RewardedInfo
    {
    }
}

public static class FuseSDK
{
    private static readonly HashSet<string> readyZones = new HashSet<string>();

    public static event Action<bool, FuseMisc.FuseError> AdAvailabilityResponse;
    public static event Action AdWillClose;
    public static event Action<FuseMisc.RewardedInfo> RewardedAdCompletedWithObject;

    /// <summary>
    /// Here the preload cannot fail: the zone is ready at once, and AdAvailabilityResponse fires
    /// with true before this call returns, whereas the real SDK loads the ad from its network and
    /// reports later.
    /// </summary>
    public static void PreloadAdForZoneID(string zoneId)
    {
        readyZones.Add(zoneId);
        Action<bool, FuseMisc.FuseError> handler = AdAvailabilityResponse;
        if (handler != null)
        {
            handler(true, FuseMisc.FuseError.NONE);
        }
    }

    public static bool ZoneHasRewarded(string zoneId)
    {
        return readyZones.Contains(zoneId) && IsRewardedZone(zoneId);
    }

    public static void ShowAdForZoneID(string zoneId, Dictionary<string, string> options = null)
    {
        if (!readyZones.Remove(zoneId))
        {
            Debug.Log("Fuse: no ad ready for zone " + zoneId);
            return;
        }
        if (IsRewardedZone(zoneId))
        {
            Debug.Log("Fuse: playing rewarded ad for zone " + zoneId);
            Action<FuseMisc.RewardedInfo> rewarded = RewardedAdCompletedWithObject;
            if (rewarded != null)
            {
                rewarded(new FuseMisc.RewardedInfo());
            }
        }
        else
        {
            Debug.Log("Fuse: playing ad for zone " + zoneId);
        }
        Action closed = AdWillClose;
        if (closed != null)
        {
            closed();
        }
    }

    // Which zones reward the player is the ad network's setting, declared by the host.
    private static bool IsRewardedZone(string zoneId)
    {
        HashSet<string> rewardedZones = Engine.RewardedZones;
        return rewardedZones != null && zoneId != null && rewardedZones.Contains(zoneId);
    }

    internal static void ResetState()
    {
        readyZones.Clear();
        AdAvailabilityResponse = null;
        AdWillClose = null;
        RewardedAdCompletedWithObject = null;
    }
}
