/*
 * Lazily loads the "PropConfig" asset from Resources on first access, caches it, and exposes the
 * list of settings for each item.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropConfig : ScriptableObject
{
    //单例
    private static PropConfig _instance;
    //属性信息列表
    [SerializeField]
    public List<PropInfo> propList = new List<PropInfo>();

    //实例化
    public static PropConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<PropConfig>("PropConfig");
            }
            return _instance;
        }
    }
}
