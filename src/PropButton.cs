using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item in the choice before a game: a tap selects it through PropCtrl.AddProp, a second tap
/// deselects it through PropCtrl.Reduce.
/// </summary>
public class PropButton : MonoBehaviour
{
    public int Id;
    public Image image;
    public GameObject selected;

    public void Init(int id)
    {
        Id = id;
        image.sprite = PropConfig.Instance.propList[id].PropImage;
        selected.SetActive(false);
    }

    public void OnClick()
    {
        if (selected.activeSelf)
        {
            selected.SetActive(false);
            PropCtrl.Reduce(this);
        }
        else
        {
            selected.SetActive(true);
            PropCtrl.AddProp(this);
        }
    }

    /// <summary>
    /// Deselects the button that PropCtrl drops to make room for a fourth.
    /// </summary>
    public void Close()
    {
        selected.SetActive(false);
    }
}
