/*
 * Only exposes a public Rigidbody2D and Image; its Unity callbacks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempBall : MonoBehaviour {
    public Rigidbody2D rb2D;
    public Image colorImage;

	void Awake () {
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
