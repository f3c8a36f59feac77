/*
 * Pools three effects under the scene object named EffectsParent: a row flash, a column flash and
 * a particle burst. Each Play method reuses the first pooled instance or instantiates a new one,
 * moves it to the requested position, and returns it to its list when it finishes. Row and column
 * flashes return after a 3-second fade, and the burst returns 0.1 seconds after it starts. Clear
 * empties PropCtrl.effectList and destroys child objects whose names contain PoisonEffect.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Sputtering : MonoBehaviour
{
    public GameObject sputteringEffects;
    public GameObject rowEffects;
    public GameObject columnEffects;
    List<GameObject> effectsList = new List<GameObject>();
    List<GameObject> rowList = new List<GameObject>();
    List<GameObject> columnList = new List<GameObject>();
    GameObject go;
    GameObject rowGo;
    GameObject columnGo;

    static Sputtering _instance;
    private Sputtering() { }

    /// <summary>
    /// Resolved lazily by searching for an object named EffectsParent, which must be active and
    /// carry this component.
    /// </summary>
    public static Sputtering Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("EffectsParent").GetComponent<Sputtering>();
            }
            return _instance;
        }
    }

    public void Clear()
    {
        PropCtrl.effectList.Clear();
        foreach(Transform child in transform)
        {
            // Matches by substring, so copies named with a "(Clone)" suffix are caught too;
            // Destroy is deferred to the end of the frame, so removing children inside the foreach
            // does not disturb the iteration.
            if (child.name.Contains("PoisonEffect"))
            {
                Destroy(child.gameObject);
            }
        }
    }

    // 漏清行
    public void PlayClearRow(Vector3 pos)
    {
        if(rowList.Count == 0)
        {
            // A new row keeps the prefab's x, takes only pos.y, and has z forced to 0.
            rowGo = Instantiate(rowEffects, new Vector3(rowEffects.transform.position.x, pos.y, 0), rowEffects.transform.rotation);
            rowGo.transform.SetParent(transform);
        } else
        {
            rowGo = rowList[0];
            rowList.Remove(rowList[0]);
            rowGo.transform.position = new Vector3(rowGo.transform.position.x, pos.y, 0);
        }
        var image = rowGo.GetComponent<Image>();
        // The local copy lets the completion callback return this exact instance even if a later
        // call reassigns rowGo before the fade ends.
        var row = rowGo;
        // Alpha is reset to 1 because a pooled instance comes back fully faded.
        image.color = new Color(1, 1, 1, 1);
        
        // The instance stays out of the pool for the whole 3-second fade, so three calls within 3
        // s with an empty pool instantiate three separate rows.
        image.DOFade(0, 3).OnComplete(()=>
        {
            rowList.Add(row);
        });
    }

    // 漏清列
    public void PlayClearColumn(Vector3 pos)
    {
        if(columnList.Count == 0)
        {
            // Columns mirror rows: they take pos.x and keep the prefab's y.
            columnGo = Instantiate(columnEffects, new Vector3(pos.x, columnEffects.transform.position.y, 0), columnEffects.transform.rotation);
            columnGo.transform.SetParent(transform);
        } else
        {
            columnGo = columnList[0];
            columnList.RemoveAt(0);
            columnGo.transform.position = new Vector3(pos.x, columnGo.transform.position.y, 0);
        }
        var image = columnGo.GetComponent<Image>();
        var column = columnGo;
        image.color = new Color(1, 1, 1, 1);
        
        image.DOFade(0, 3).OnComplete(() =>
        {
            columnList.Add(column);
        });
    }

    // 喷射
	public void PlaySputtering(Vector3 pos)
    {
        if (effectsList.Count == 0)
        {
            go = Instantiate(sputteringEffects, pos, sputteringEffects.transform.rotation);
            go.transform.SetParent(transform);
            // SetParent keeps world scale by default, so the local scale is reset to one
            // afterwards.
            go.transform.localScale = Vector3.one;
        } else
        {
            go = effectsList[0];
            effectsList.Remove(effectsList[0]);
            go.transform.position = pos;
            // A reused burst is restarted explicitly; a newly instantiated one is not played here.
            go.GetComponent<ParticleSystem>().Play();
        }
        StartCoroutine(AddGo(go));
	}

    /// <summary>
    /// Returns the burst to the pool 0.1 s after it starts, whatever the particle system's own
    /// duration.
    /// </summary>
    private IEnumerator AddGo(GameObject go)
    {
        yield return new WaitForSeconds(0.1f);

        effectsList.Add(go);
    }
}
