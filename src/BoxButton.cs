using UnityEngine;
using UnityEngine.UI;
public class BoxButton : MonoBehaviour
{
    public GameObject setP;
    public Button SaveBtn;
    public Button CancelBtn;
    private Button btn;
    private static GameObject selectedBlock;
    public Dropdown fkType;
    public Dropdown colorType;
    public InputField hp;

    public Sprite[] sprites = new Sprite[5];

    private Color[] ColorList = {new Color32(255,100,100,255), new Color32(255,100,242,255),new Color32(104,100,255,255)
        , new Color32(100,255,250,255), new Color32(100,255,115,255), new Color32(253,255,100,255) };
    void Start()
    {
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
        SaveBtn.onClick.AddListener(SaveOnClick);
        CancelBtn.onClick.AddListener(CancelOnClick);
    }

    void Update()
    {

    }
    void OnClick()
    {
        // Remembers this block for every box sharing the panel, so that only its own SaveOnClick
        // writes the panel's choices back to it; a save needs an earlier click to set it.
        selectedBlock = gameObject;
        setP.SetActive(true);
    }
    void SaveOnClick()
    {
        if (selectedBlock != gameObject) return;
        print(selectedBlock.name);
        // The dropdown indices select by position: fkType into sprites, colorType into the
        // six-entry ColorList (0 to 5).
        selectedBlock.transform.GetComponent<Image>().sprite = sprites[fkType.value];
        selectedBlock.transform.GetComponent<Image>().color = ColorList[colorType.value];
        // The hit points are copied as raw text into the block's first child label, without being
        // parsed.
        selectedBlock.transform.GetChild(0).GetComponent<Text>().text = hp.text;
        setP.SetActive(false);
    }
    void CancelOnClick()
    {
        setP.SetActive(false);
    }
}
