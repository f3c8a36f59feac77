/*
 * Lets one settings panel edit whichever block was last passed to OnClick: OnClick stores the
 * block and shows the panel, and SaveOnClick writes the chosen sprite, color and hp text onto that
 * block's Image and first child's Text, then hides the panel. SaveOnClick needs an earlier
 * OnClick, since block starts unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LevelEditor : MonoBehaviour
{
    public GameObject setP;
    public Button SaveBtn;
    public Button CancelBtn;
    private Button btn;
    private GameObject block;
    public Dropdown fkType;
    public Dropdown colorType;
    public InputField hp;

    public Sprite[] sprites = new Sprite[5];
    public List<GameObject> goList = new List<GameObject>();

    private Color[] ColorList = {new Color32(255,100,100,255), new Color32(255,100,242,255),new Color32(104,100,255,255)
        , new Color32(100,255,250,255), new Color32(100,255,115,255), new Color32(253,255,100,255) };
    void Start()
    {
        SaveBtn.onClick.AddListener(SaveOnClick);
        CancelBtn.onClick.AddListener(CancelOnClick);
    }

    void Update()
    {

    }
    public void OnClick(GameObject block)
    {
        this.block = block;
        setP.SetActive(true);
    }
    void SaveOnClick()
    {
        // Dropdown values index the arrays directly, so fkType needs no more options than sprites
        // has, and colorType no more than ColorList's six.
        block.transform.GetComponent<Image>().sprite = sprites[fkType.value];
        block.transform.GetComponent<Image>().color = ColorList[colorType.value];
        block.transform.GetChild(0).GetComponent<Text>().text = hp.text;
        setP.SetActive(false);
    }
    void CancelOnClick()
    {
        setP.SetActive(false);
    }
}
