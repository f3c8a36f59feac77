/*
 * Pops a localized expiry notice over the current game view. Every method builds the same toast
 * prefab at local y -325, writes the message into its first child's Text, slides it up to -225
 * over 1 s, fades background and text together over 0.5 s, then destroys it. The methods differ
 * only in the message and in whether they check GameData.IsGame first.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示道具和小球过期
/// </summary>
public class ExpredToast
{
    /// <summary>
    /// 道具过期后的弹窗
    /// </summary>
    public static void PropExpred(int id)
    {
        if (GameData.IsGame == 0) return;
        GameObject go = PrefabManager.New("ExpredToast");
        // SetParent keeps the world position by default, so local position and scale are set
        // explicitly right after.
        go.transform.SetParent(View<GameView2>.Current.transform);
        go.transform.localPosition = new Vector3(0, -325f, 0f);
        go.transform.localScale = Vector3.one;
        // id indexes SkillBallCtrl's propInfoList; the prop name key and the "Expired" key are
        // translated separately and joined with no separator.
        go.transform.GetChild(0).GetComponent<Text>().text = LocalizationManager.GetTranslation(SkillBallCtrl.Instance.propInfoList[id].PropName) + LocalizationManager.GetTranslation("Expired");
        // Join runs the text fade alongside the image fade, so the toast lives 1.5 s in total
        // before being destroyed.
        Sequence seq = DOTween.Sequence().Append(go.transform.DOLocalMoveY(-225f, 1f)).Append(go.GetComponent<Image>().DOFade(0, 0.5f)).Join(go.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f)).OnComplete(() =>
        {
            GameObject.Destroy(go);
        });
    }

    /// <summary>
    /// 小球过期后的弹窗
    /// </summary>
    public static void BallExpred(string name)
    {
        // An empty or null name also skips the toast.
        if (GameData.IsGame == 0 || string.IsNullOrEmpty(name)) return;
        GameObject go = PrefabManager.New("ExpredToast");
        go.transform.SetParent(View<GameView2>.Current.transform);
        go.transform.localPosition = new Vector3(0, -325f, 0f);
        go.transform.localScale = Vector3.one;
        go.transform.GetChild(0).GetComponent<Text>().text = LocalizationManager.GetTranslation(name) + LocalizationManager.GetTranslation("Expired");
        Sequence seq = DOTween.Sequence().Append(go.transform.DOLocalMoveY(-225f, 1f)).Append(go.GetComponent<Image>().DOFade(0, 0.5f)).Join(go.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f)).OnComplete(() =>
        {
            GameObject.Destroy(go);
        });
    }

    /// <summary>
    /// Unlike the two above, this skips the GameData.IsGame check and appends the "expire1" key to
    /// the translated name.
    /// </summary>
    public static void BallAndPropExpred(string name)
    {
        GameObject go = PrefabManager.New("ExpredToast");
        go.transform.SetParent(View<GameView2>.Current.transform);
        go.transform.localPosition = new Vector3(0, -325f, 0f);
        go.transform.localScale = Vector3.one;
        go.transform.GetChild(0).GetComponent<Text>().text = LocalizationManager.GetTranslation(name) + LocalizationManager.GetTranslation("expire1");
        Sequence seq = DOTween.Sequence().Append(go.transform.DOLocalMoveY(-225f, 1f)).Append(go.GetComponent<Image>().DOFade(0, 0.5f)).Join(go.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f)).OnComplete(() =>
        {
            GameObject.Destroy(go);
        });
    }

    /// <summary>
    /// Shows only the translated "expire2" message, with no name and no IsGame check.
    /// </summary>
    public static void PropsExpred()
    {
        GameObject go = PrefabManager.New("ExpredToast");
        go.transform.SetParent(View<GameView2>.Current.transform);
        go.transform.localPosition = new Vector3(0, -325f, 0f);
        go.transform.localScale = Vector3.one;
        go.transform.GetChild(0).GetComponent<Text>().text = LocalizationManager.GetTranslation("expire2");
        Sequence seq = DOTween.Sequence().Append(go.transform.DOLocalMoveY(-225f, 1f)).Append(go.GetComponent<Image>().DOFade(0, 0.5f)).Join(go.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f)).OnComplete(() =>
        {
            GameObject.Destroy(go);
        });
    }
}
