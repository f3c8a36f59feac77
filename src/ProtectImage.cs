/*
 * Keeps one reference-counted overlay on the main canvas. Each Add either creates the overlay or
 * raises count, and each Sub lowers count and destroys the overlay once it drops below 1. Update
 * moves it to the last sibling every frame so it draws over its siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProtectImage : MonoBehaviour {
    public static ProtectImage Instance = null;
    public GameObject infoPanel;
    public GameObject closeButton;
    public Text infoText;
    private int count = 1;

    void OnDestroy()
    {
        Instance = null;
    }
    
    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        transform.SetAsLastSibling();
    }

	public static void Add(string info = null, bool close = false)
    {
        if (Instance != null)
        {
            Instance.count++;
        }
        else
        {
            // Instance is used right after this call, so the created object must set it in Awake.
            // The info text and close button are applied only here, not on nested Adds.
            PrefabManager.New("ProtectImage");
            Instance.transform.SetParent(MyCanvas.Main.transform, false);
            if (info != null)
            {
                Instance.infoPanel.SetActive(true);
                Instance.infoText.text = info;
            }
            else
            {
                Instance.infoPanel.SetActive(false);
            }
            if (close)
            {
                Instance.closeButton.SetActive(true);
            }
            else
            {
                Instance.closeButton.SetActive(false);
            }
        }
        Debug.Log("ProtectImage count = " + Instance.count);
    }

    public static void Sub()
    {
        if (Instance != null)
        {
            Instance.count--;
            Debug.Log("ProtectImage count = " + Instance.count);
            if (Instance.count < 1)
            {
                // DestroyImmediate runs OnDestroy at once, which clears Instance so the next Add
                // builds a fresh overlay.
                DestroyImmediate(Instance.gameObject);
            }
        }
        else
        {
            Debug.Log("???????????");
        }
    }



    public void Close()
    {
        // Forcing count to 1 lets a single Sub remove the overlay, however many Adds are pending.
        count = 1;
        Sub();
    }
}
