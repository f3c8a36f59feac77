/*
 * Once the toast's layout has settled, enables its LayoutElement if the toast is at least as wide
 * as the game view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpredToastAdapt : MonoBehaviour
{
    private RectTransform rt;
    private void Start()
    {

        rt = this.transform.GetComponent<RectTransform>();
        StartCoroutine(Adapt());
    }
    IEnumerator Adapt()
    {
        // Waits one frame so the rect width reflects the laid-out text.
        yield return 1;
        if (rt.rect.width >= GameView2.Instance.gameObject.GetComponent<RectTransform>().rect.width)
        {
            this.transform.GetComponent<UnityEngine.UI.LayoutElement>().enabled = true;
        }
    }
    void Update()
    {

    }
}
