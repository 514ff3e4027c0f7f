/*
 * Holds a fixed table of promotional bundle identifiers, each paired with the product identifiers
 * it lists, with linear lookups in both directions. Per-bundle state is persisted under a key
 * prefix plus the identifier: a forced-removal flag, a need-to-show flag and a hide time in
 * seconds since the epoch. A bundle needs showing after MarkNeedToShowBundle runs and until
 * QueueBundleHideTime stores a hide time. Each write is synced at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class PromoBundles
{
    /// <summary>
    /// Stands for a hide time that was never stored; any other value means one was queued.
    /// </summary>
    const long TIME_NOT_SET = -1;

    private static string birthdayBundleKey = "com.nordalia.puzzleretreat.bundle1";
    private static string[] birthdayBundleContent = new string[]
                                                    {"com.nordalia.puzzleretreat.naturewalk",
                                                    "com.nordalia.puzzleretreat.pack1",
                                                    "com.nordalia.puzzleretreat.pack2",
                                                    "com.nordalia.puzzleretreat.pack3",
                                                    "com.nordalia.puzzleretreat.pack5"};

    private static string gamesSaleBundleKey = "com.nordalia.puzzleretreat.bundle2";
    private static string[] gamesSaleBundleContent = new string[]
                                                    {"com.nordalia.puzzleretreat.naturewalk",
                                                    "com.nordalia.puzzleretreat.pack1",
                                                    "com.nordalia.puzzleretreat.pack2",
                                                    "com.nordalia.puzzleretreat.pack3",
                                                    "com.nordalia.puzzleretreat.pack5",
                                                    "com.nordalia.puzzleretreat.pack6"};


    private static string valueBundleKey1 = "com.nordalia.puzzleretreat.valuebundle1";
    private static string[] valueBundleContent1 = new string[]
                                                    {
                                                    "com.nordalia.puzzleretreat.naturewalk",
                                                    "com.nordalia.puzzleretreat.pack1",
                                                    "com.nordalia.puzzleretreat.pack2"
                                                    };

    private static string valueBundleKey2 = "com.nordalia.puzzleretreat.valuebundle2";
    private static string[] valueBundleContent2 = new string[] 
                                                    {
                                                    "com.nordalia.puzzleretreat.pack3",
                                                    "com.nordalia.puzzleretreat.pack5",
                                                    "com.nordalia.puzzleretreat.pack6"
                                                    };

    private static string valueBundleKey3 = "com.nordalia.puzzleretreat.valuebundle3";
    private static string[] valueBundleContent3 = new string[]
                                                    {
                                                    "com.nordalia.puzzleretreat.pack7",
                                                    "com.nordalia.puzzleretreat.pack8",
                                                    "com.nordalia.puzzleretreat.pack9"
                                                    };

    /// <summary>
    /// This order sets the order of BundleKeys and of GetBundleIdsForSKU results. Several products
    /// appear in more than one bundle.
    /// </summary>
    private static List<KeyValuePair<string, string[]>> bundleList = new List<KeyValuePair<string, string[]>>
                                                                 {
                                                                     new KeyValuePair<string, string[]>(birthdayBundleKey, birthdayBundleContent),
                                                                     new KeyValuePair<string, string[]>(gamesSaleBundleKey, gamesSaleBundleContent),
                                                                     new KeyValuePair<string, string[]>(valueBundleKey1, valueBundleContent1),
                                                                     new KeyValuePair<string, string[]>(valueBundleKey2, valueBundleContent2),
                                                                     new KeyValuePair<string, string[]>(valueBundleKey3, valueBundleContent3)
                                                                 };

    /// <summary>
    /// Each prefix is joined to the bundle identifier, so every bundle has its own stored entry for
    /// each flag.
    /// </summary>
    const string BUNDLE_HIDE_TIME_KEY = "HIDE_TIME_";
    const string BUNDLE_REMOVED_KEY = "BNDLREMVD_";
    const string BUNDLE_NEED_TO_SHOW_KEY = "NEED2SHOW_";
    /// <summary>
    /// One second short of the period: 299 seconds in debug builds, 86399 otherwise.
    /// </summary>
    static int BUNDLE_HIDE_TIME_IN_SECONDS = Debug.isDebugBuild ? 60 * 5 - 1 : 60 * 60 * 24 - 1; // Five minutes for testing, 24 hours for shipping

    /// <summary>
    /// An exact, case-sensitive match against the bundle keys only, not their contents.
    /// </summary>
    public static bool IsABundleProductIdentifier(string productId)
    {
        foreach (KeyValuePair<string, string[]> kvp in bundleList)
        {
            if (kvp.Key.Equals(productId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the table's own array; an unknown identifier gives null.
    /// </summary>
    public static string[] GetBundleContents(string bundleId)
    {
        foreach (var kvp in bundleList)
        {
            if (kvp.Key.Equals(bundleId))
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Lists each bundle that contains the product, in table order, so a product in the first three
    /// bundles yields their three keys. No match gives an empty array.
    /// </summary>
    public static string[] GetBundleIdsForSKU(string skuToFind)
    {
        List<string> bundleIds = new List<string>();
        foreach (var kvp in bundleList)
        {
            foreach (var sku in kvp.Value)
            {
                if (sku.Equals(skuToFind))
                {
                    bundleIds.Add(kvp.Key);
                }
            }
        }
        return bundleIds.ToArray();
    }

    /// <summary>
    /// Builds a new array on each read.
    /// </summary>
    public static string[] BundleKeys
    {
        get
        {
            List<string> keys = new List<string>();
            foreach (var kvp in bundleList)
            {
                keys.Add(kvp.Key);
            }
            return keys.ToArray();
        }
    }

    /// <summary>
    /// Reads the flag that MarkBundleRemovedWithForce writes.
    /// </summary>
    public static bool WasBundleRemovedWithForce(string sku)
    {
        return PersistantStore.GetBool(BUNDLE_REMOVED_KEY + sku);
    }

    public static void MarkBundleRemovedWithForce(string sku)
    {
        // Synced right away so the flag is stored before anything else runs.
        PersistantStore.SaveBool(BUNDLE_REMOVED_KEY + sku, true);
        PersistantStore.Sync();
    }

    /// <summary>
    /// Returns TIME_NOT_SET when no hide time was stored.
    /// </summary>
    public static long GetQueuedBundleHideTime(string sku)
    {
        return PersistantStore.GetLong(BUNDLE_HIDE_TIME_KEY + sku, TIME_NOT_SET);
    }

    static void SetQueuedBundleHideTime(string sku, long timeSinceEpoch)
    {
        PersistantStore.SaveLong(BUNDLE_HIDE_TIME_KEY + sku, timeSinceEpoch);
        PersistantStore.Sync();
    }

    public static bool HasQueuedBundleHideTimeBeenSet(string sku)
    {
        return GetQueuedBundleHideTime(sku) != TIME_NOT_SET;
    }

    /// <summary>
    /// The event carries one pair, "id", holding the short name derived from the identifier.
    /// </summary>
    public static void TrackBundleEvent(string eventName, string sku)
    {
        GameMetrics.SendEvent(eventName, new string[] { "id", LevelSequence.RetrieveShortNameIdentifier(sku) });
    }

    /// <summary>
    /// Stores now plus BUNDLE_HIDE_TIME_IN_SECONDS; at 1000 seconds in a release build it stores
    /// 87399.
    /// </summary>
    public static void QueueBundleHideTime(string sku)
    {
        SetQueuedBundleHideTime(sku, DeviceUtils.SecondsSinceEpoch + BUNDLE_HIDE_TIME_IN_SECONDS);
    }

    public static void MarkNeedToShowBundle(string sku)
    {
        PersistantStore.SaveBool(BUNDLE_NEED_TO_SHOW_KEY + sku, true);
        PersistantStore.Sync();
    }

    /// <summary>
    /// Stays false once a hide time is queued, because no method here clears the stored hide time.
    /// </summary>
    public static bool NeedToShowBundle(string sku)
    {
        return PersistantStore.GetBool( BUNDLE_NEED_TO_SHOW_KEY + sku ) && !HasQueuedBundleHideTimeBeenSet(sku);
    }
}
