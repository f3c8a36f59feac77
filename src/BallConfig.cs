/*
 * Asset holding the per-theme ball info list, which is loaded lazily from Resources as BallConfig
 * the first time Instance is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallConfig : ScriptableObject
{
    private static BallConfig instance;

    public static BallConfig Instance
    {
        get
        {
            // If the asset is missing, Resources.Load returns null and each later read tries
            // again.
            if (instance == null)
            {
                instance = Resources.Load<BallConfig>("BallConfig");
            }
            return instance;
        }
    }

    [SerializeField]
    public List<BallInfo> ballInfoList;
}
