using UnityEngine;

/// <summary>
/// 特殊技能发动数值设定
/// </summary>
public class SkillChance : ScriptableObject
{	
	//反弹球每轮增加数量，暂无
    public int bounceChance;

	//激光球基础概率
	public float laserCoefficient;
	//激光球伤害
	[Range(0f,1f)]
	public float laserDamage;
	//激光球伤害概率
	[Range(0f,1f)]
	public float laserDefaultDamageChance;
	//激光球每几轮增加一次概率
	public int laserChangeEachRound;
	//激光球每次增加概率
	public float laserAddChance;
	//激光球最大概率
	public float laserMaxChance;

	//闪电基础概率
	public float lightingCoefficient;
	//闪电伤害
	public int lightingDamage;
	//闪电球每几轮增加一次概率
	public int lightingChangeEachRound;
	//持续每次增加伤害
	public int lightingAddDamage;
	//闪电球最大概率
	public int lightingMaxDamage;

	//金龙球基础概率
	public float dragonBallCount;
	//金龙球伤害
	public float dragonDamage;
	//金龙球破坏块数
	public float dragonBlockCount;
	//金龙球伤害概率
	[Range(0f,1f)]
	public float dragonDefaultDamageChance;
	//金龙球每几轮增加一次概率
	public int dragonChangeEachRound;
	//持续每次增加概率
	public float dragonAddChance;
	//金龙球最大概率
	public float dragonMaxChance;

	//彩虹球基础概率
	public float rainbowCoefficient;
	//彩虹球基础最小伤害
	public int rainbowMinDamage;
	//彩虹球基础最大伤害
	public int rainbowDefaultMaxDamage;
	//彩虹球每几轮增加一次概率
	public int rainbowChangeEachRound;
	//持续增加伤害
	public int rainbowAddDamage;
	//彩虹球最大伤害
	public int rainbowMaxDamage;

	//忍者球基础概率
	public float ninjaCoefficient;
	//忍者球基础最小伤害
	public int ninjaMinDamage;
	//忍者球基础最大伤害
	public int ninjaDefaultMaxDamage;
	//忍者球每几轮增加一次概率
	public int ninjaChangeEachRound;
	//持续增加伤害
	public int ninjaAddDamage;
	//忍者球最大伤害
	public int ninjaMaxDamage;

	//幸运球随机选择特殊技能概率
	[Range(0f,1f)]
	public float luckChance;

	//流星球基础概率
	public float meteorCoefficient;
	//流星球自身伤害
	public int meteorDamage;
	//流星球溅射伤害
	public int splashDamage;
	//流星球每几轮增加一次概率
	public int meteorChangeEachRound;
	//持续伤害
	public int meteorAddDamage;
	//流星球最大伤害
	public int meteorMaxDamage;

    static SkillChance instance;

    /// <summary>
    /// Loaded lazily from Resources at "SkillConfig"; if the asset is missing, the result is null
    /// and callers will throw.
    /// </summary>
    public static SkillChance Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<SkillChance>("SkillConfig");
            }
            return instance;
        }
    }
}
