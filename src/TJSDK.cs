/*
 * Static entry points for sharing, rankings, score submission, banners, interstitials and rewarded
 * videos, most of them switched on the runtime platform. Within those switches, only the default
 * branches of the two rewarded-video methods act, running the reward handler immediately. An
 * instance also counts app resumes to decide when to request an interstitial.
 */
using UnityEngine;

public class TJSDK : MonoBehaviour {
    /// <summary>
    /// Static, so the resume count is shared by every TJSDK instance and survives scene changes.
    /// </summary>
    static int times = 0;
    /// <summary>
    /// Must be true for a resume to trigger an interstitial.
    /// </summary>
    bool onHome = false;
    void Start () {
		switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
				break;
			case RuntimePlatform.Android:
				break;
			default:
				break;
		}
	}

    /// <summary>
    /// Each resume (pause false) increments times; with onHome set, the 3rd, 6th, 9th and later
    /// multiple-of-three resumes request an interstitial with no callbacks.
    /// </summary>
    void OnApplicationPause (bool pause){
		if (pause){
		}else{
            times++;
            if(onHome && times % 3 == 0){
                TJSDK.ShowInterstitial(null);
            }
		}
	}

    /// <summary>
    /// Appends a handler under the ShareResult.成功 name that increments GameData.ShareCount; a null
    /// cbi is first replaced by a new instance.
    /// </summary>
    public static void Share(CallBackInfo cbi){
        if(cbi == null){
            cbi = new CallBackInfo();
        }
        cbi.Add(CallBackManager.ShareResult.成功.ToString(),() => {
            GameData.ShareCount++;
        });
    }

    public static void ShowRanking(string id){
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                break;
            default:
                break;
        }
    }

    public static void SubmitScore(string id, long score){
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                break;
            default:
                break;
        }
    }

    public static void ShowBanner(bool show){
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// cbi is not dereferenced in any branch, so the null passed from OnApplicationPause is
    /// accepted.
    /// </summary>
    public static void ShowInterstitial(CallBackInfo cbi){
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                break;
            default:
                break;
        }
    }

    public static void ShowRewardedVideo(CallBackInfo cbi){
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                break;
            default:
                // Off iPhone and Android, the handler under the ADResult.发放奖励 name runs before
                // this call returns.
                cbi.Run(CallBackManager.ADResult.发放奖励.ToString());
                break;
        }
    }

	/// <summary>
	/// Same platform behaviour as ShowRewardedVideo.
	/// </summary>
	public static void ShowRewardedVideo2(CallBackInfo cbi){
		switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
				break;
			case RuntimePlatform.Android:
				break;
			default:
				cbi.Run(CallBackManager.ADResult.发放奖励.ToString());
				break;
		}
	}
}
