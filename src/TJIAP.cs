/*
 * Maps coin purchase types to store product ids and routes purchase and restore requests by
 * runtime platform. On platforms other than iPhone and Android, Purchase reports success at once
 * through the given CallBackInfo.
 */
using UnityEngine;

public class TJIAP : MonoBehaviour {
    public enum PurchaseType{
		_200coins,
        _500coins,
        _900coins
    }

    /// <summary>
    /// Returns product ids only on Android; iPhone and every other platform get an empty string.
    /// </summary>
    public static string GetPID(PurchaseType pt){
		switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
			break;
			case RuntimePlatform.Android:
				switch(pt){
					case PurchaseType._200coins: return "bbtan.200conis";
					case PurchaseType._500coins: return "bbtan.500conis";
					case PurchaseType._900coins: return "bbtan.900conis";
			}
			break;
		}
		return string.Empty;
	}

	public static void Purchase(PurchaseType pt, CallBackInfo cbi){
		switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
				break;
			case RuntimePlatform.Android:
				break;
			default:
				// Runs the handler registered under the PayResult.成功.ToString() name
				// synchronously, before Purchase returns.
				cbi.Run (CallBackManager.PayResult.成功.ToString ());
				break;
		}
	}

	public static void Restore(CallBackInfo cbi){
		switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
				break;
			case RuntimePlatform.Android:
				break;
		}
	}
}
