/*
 * Shows one achievement target and a progress bar. Start writes the target as text, then Refresh
 * sets the bar fill from Progress. Progress divides the matching GameData statistic by the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankViewItem : MonoBehaviour {
    
    public Image progressImage;
    public Text numText;
    public AchieveType achieveType;
	public int numInt;
	public float numFloat;
    public RankViewItem preposeItem;

    /// <summary>
    /// For 最高得分 with MaxScore 150 and numInt 200, the result is 0.75. When the target is 0, the
    /// float division gives Infinity or NaN instead of throwing. 充值 divides by numFloat rather than
    /// numInt.
    /// </summary>
    public float Progress
    {
        get
        {
            switch (achieveType)
            {
                case AchieveType.最高得分:
                    return (float)GameData.MaxScore / numInt;
                case AchieveType.最高连击:
                    return (float)GameData.BBTMaxCombo / numInt;
                case AchieveType.皮肤数量:
                    return (float)GameData.OwnedThemeCount / numInt;
                case AchieveType.Round数:
                    return (float)GameData.BBTMaxRound / numInt;
                case AchieveType.复活次数:
                    return (float)GameData.ReviveCount / numInt;
                case AchieveType.消费金币:
                    return (float)GameData.SpendCoins / numInt;
                case AchieveType.获得金币:
                    return (float)GameData.GainCoins / numInt;
				case AchieveType.消灭三角形:
					return (float)GameData.KillTriangles / numInt;
				case AchieveType.分享次数:
					return (float)GameData.ShareCount / numInt;
				case AchieveType.充值:
					return GameData.PurchaseAmount / numFloat;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Unity serializes this field by member position, so reordering or inserting members changes
    /// the type that existing items use.
    /// </summary>
    public enum AchieveType
    {
        最高得分,
        最高连击,
        皮肤数量,
        Round数,
        复活次数,
        消费金币,
		消灭三角形,
		获得金币,
		分享次数,
		充值
    }

    void Start () {
        switch (achieveType)
        {
            case AchieveType.最高得分:
            case AchieveType.最高连击:
            case AchieveType.皮肤数量:
            case AchieveType.Round数:
            case AchieveType.复活次数:
            case AchieveType.消费金币:
			case AchieveType.消灭三角形:
			case AchieveType.获得金币:
			case AchieveType.分享次数:
			    numText.text = numInt.ToString();
                break;
			case AchieveType.充值:
				// Only 充值 reads numFloat, shown with a dollar sign, so 9.99 becomes "$9.99".
				numText.text = "$" + numFloat.ToString();
				break;
            default:
                break;
        }
        Refresh();
    }

    void Refresh()
    {
        progressImage.fillAmount = Progress;
        gameObject.SetActive(true);
    }
}
