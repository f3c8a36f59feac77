/*
 * Plays sound effects and looping background music through AudioSources added to one scene object,
 * and keeps volume and on/off settings in PlayerPrefs. Awake records the instance, and Start adds
 * the effect sources and loads one clip per SoundType, so Play and PlayBGM work only after Start
 * has run. The volume and state setters each call CheckBGM, so playing music follows a change at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// 所有音效资源
    /// </summary>
	public enum SoundType{
		ball,
		bomb,
		gameOver,
		BGM,
		BBTAN_bo,
		color_coins,
		color_colorchange,
		fall,
		getItem,
		purchase,
		good1,
		good2,
		good3,
		good4,
		good5,
		scatter,
		clear,
		split,
		popup,
		getgold,
		siwang,
		warning,
		huodeqiu,
		gift,
		giftOpen,
        dragon,
        laser,
        lighting,
        ninja,
        rainbow,
        luck,
        meteor_1,
        meteor_2,
        Bomb_1,
        BubbleOctopus_1,
        BubbleOctopus_2,
        Phantom_1,
        Poison_1,
        Poison_2,
        Snooker_1,
        Aprop,
        gameover,
        Porperties,
        gamestart,
        gain_gold,
		/// <summary>
		/// Marks the count of real clips. Start loads every value below it, so this value cannot
		/// itself be played.
		/// </summary>
		all,
	}
	
    /// <summary>
    /// 唯一实例
    /// </summary>
	static SoundManager Instance = null;
    /// <summary>
    /// 所有音效资源
    /// </summary>
    static Dictionary<SoundType, AudioClip> Sounds = new Dictionary<SoundType, AudioClip>();
    /// <summary>
    /// 音效控制
    /// </summary>
	static AudioSource AS = null;
    static AudioSource hitAS = null;
    /// <summary>
    /// Created lazily by PlayBGM and destroyed by CloseBGM.
    /// </summary>
    static AudioSource BGMAS = null;
	
	void Awake () {
        Instance = this;        
	}
	
	void Start () {
		AppUtils.Instance.Log("程序启动");
		Analysis.LogLauncher ();

        AS = gameObject.AddComponent<AudioSource>();
        hitAS = gameObject.AddComponent<AudioSource>();

        for (int i = 0; i < (int)SoundType.all; i++)
        {
            // Each enum name becomes the file name, so SoundType.ball loads AudioClip/ball.
            Sounds[(SoundType)i] = Resources.Load<AudioClip>("AudioClip/" + (SoundType)i);
        }
    }

    /// <summary>
    /// 播放指定音效
    /// </summary>
    /// <param name="st"></param>
    /// <param name="pitch"></param>
	public static void Play(SoundType st, float pitch = 1f)
	{
		if (SoundState && SoundValue > 0) 
		{
			// SoundValue 0–10 maps to volume 0–1; for example, 7 gives 0.7.
			AS.volume = (float)SoundValue / 10f;
			AS.pitch = pitch;
			AS.PlayOneShot(Sounds[st]);
        }
	}

    /// <summary>
    /// 播放指定音效
    /// </summary>
    /// <param name="ac"></param>
    public static void Play(AudioClip ac)
    {
        if(ac != null && SoundState && SoundValue > 0)
        {
            AS.volume = (float)SoundValue / 10f;
            AS.pitch = 1f;
            AS.PlayOneShot(ac);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public static void PlayBGM()
    {
        // Creating the music source only once keeps repeated calls from stacking tracks.
        if (BGMAS == null)
        {
            BGMAS = Instance.gameObject.AddComponent<AudioSource>();
            BGMAS.clip = Sounds[SoundType.BGM];
            BGMAS.loop = true;
            BGMAS.Play();
            CheckBGM();
        }
    }

    /// <summary>
    /// 关闭背景音效
    /// </summary>
    public static void CloseBGM()
    {
        // Clearing the field lets a later PlayBGM create a new looping source.
        GameObject.DestroyImmediate(BGMAS);
        BGMAS = null;
    }

    /// <summary>
    /// 音量调整
    /// </summary>
    public static void CheckBGM()
    {
        if (BGMAS != null)
        {
            if (SoundState && SoundValue > 0)
            {
                // Music plays at 80% of the effect volume, so SoundValue 10 gives 0.8 and 5 gives
                // 0.4.
                BGMAS.volume = ((float)SoundValue / 10f) * 0.8f;                
            }
            else
            {
                BGMAS.volume = 0;               
            }
        }
    }

    /// <summary>
    /// 音效大小
    /// </summary>
	public static int SoundValue{
		get{
			return PlayerPrefs.GetInt ("SoundValue",10);
		}
		set{
			// Stored clamped to 0–10, so 15 saves as 10; an unset value reads as 10.
			PlayerPrefs.SetInt ("SoundValue",Mathf.Clamp(value,0,10));
            CheckBGM();
		}
	}

    /// <summary>
    /// 音效开关状态
    /// </summary>
	public static bool SoundState{
		get{
			// Stored as 1 or 0 and defaults to on when never set.
			if(PlayerPrefs.GetInt("SoundState",1) > 0){
				return true;
			}
			return false;
		}
		set{
			if(value){
				PlayerPrefs.SetInt("SoundState",1);
			}else{
				PlayerPrefs.SetInt("SoundState",0);
			}
            CheckBGM();
		}
	}

    /// <summary>
    /// 音乐开关状态
    /// </summary>
    public static bool MusicState
    {
        get
        {
            // Stored the same way as SoundState, and also defaults to on.
            if (PlayerPrefs.GetInt("MusicState", 1) > 0)
            {
                return true;
            }
            return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("MusicState", 1);
            }
            else
            {
                PlayerPrefs.SetInt("MusicState", 0);
            }
            CheckBGM();
        }
    }
}
