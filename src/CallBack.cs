/*
 * Stores named callbacks for results that arrive later. A caller fills a CallBackInfo with Actions
 * keyed by string and registers it with CallBackManager.Set, which returns an id string. Later,
 * CallBackManager.Get looks the object up by that id and removes it unless clear is false. Run
 * then invokes the Action stored under a result name, such as a PayResult member's ToString()
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallBackManager : MonoBehaviour { 
    static Hashtable CallBacks = new Hashtable();
    public enum PayResult {成功,失败,错误}
    public enum RestoreResult {成功,失败}
    public enum ShareResult{成功,失败}
    public enum ADResult{点击,关闭,开始展示,展示结束,没有广告,发放奖励,不发奖励}

    public static string Set(CallBackInfo cbi){
        if(cbi == null){
            cbi = new CallBackInfo();
        }
        // The key comes from the object's hash code, so registering the same instance twice
        // returns the same key and overwrites the entry.
        string key = "id" + cbi.GetHashCode();
        CallBacks[key] = cbi;
        return key;
    }

    public static CallBackInfo Get (string key, bool clear = true){
        CallBackInfo cbi = (CallBackInfo)CallBacks[key];
        if (clear) CallBacks.Remove (key);
        // An unknown or already-removed key yields a fresh empty CallBackInfo, so callers can call
        // Run without a null check.
        if(cbi == null){
            cbi = new CallBackInfo();
        }
        return cbi;
    }
}

public class CallBackInfo{
    Hashtable callbacks = new Hashtable();
    public CallBackInfo(){}

    public void Set(string key, System.Action value){
        callbacks[key] = value;
    }

    public System.Action Get(string key){
        return (System.Action)callbacks[key];
    }

    /// <summary>
    /// Combines delegates, so each Add appends another handler instead of replacing one, and Run
    /// invokes them in the order they were added.
    /// </summary>
    public void Add(string key, System.Action value){
        Set(key, Get(key) + value);
    }

    /// <summary>
    /// A key with no handler runs nothing.
    /// </summary>
    public void Run(string key){
		System.Action act = (System.Action)callbacks[key];
		if (act != null) {
			act ();
		}
    }
}
