/*
 * Shows the combo count as a single floating tag that pops on each update and fades away after two
 * seconds without one. Create spawns the tag on first use and relies on the new object's Awake to
 * set Instance. Set then restarts the lifetime and the punch animation, and FixedUpdate counts the
 * lifetime down.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComboTag : MonoBehaviour
{	
	public CanvasGroup canvasGroup;
	public Text tagText;
	public Text textShadow;
	public Text tagShadow;


	static ComboTag Instance = null;
	static Color startColor = new Color (108f / 255, 218f / 255, 255f / 255, 1);
	static Color endColor = new Color (255f / 255, 25f / 255, 19f / 255, 1);
	public static Color CurrentColor = Color.white;


	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{	

	}
	

	float duration;

	void FixedUpdate ()
	{
		duration -= Time.fixedDeltaTime;
		// Alpha follows the time left during the final second, then the tag is destroyed; a
		// destroyed Instance compares equal to null, so the next Create spawns a fresh one.
		if (duration < 1) {
			if (duration > 0) {
				canvasGroup.alpha = duration;
			} else{
				Destroy (gameObject);
			}
		}
	}

	void Set (string text, Color color)
	{
		duration = 2;
		canvasGroup.alpha = 1;
		tagText.text = text;
		textShadow.color = tagShadow.color = color;
		if (anim != null) {
			anim.Kill ();
			transform.localScale = Vector3.one;
		}
		anim = transform.DOPunchScale (Vector3.one * 0.05f, 0.1f, 10);
	}

	Tween anim;

	public static void Create (int combo)
	{	
		if (Instance == null) {
			PrefabManager.New ("ComboTag");
			Instance.transform.SetParent (View<GameView2>.Current.transform, false);
			Instance.transform.localPosition = Vector2.right * 230 + Vector2.up * 150;
		}
		// combo 0 gives 0.5, combo 50 gives 0.25, and combo 100 or more gives 0.
		CurrentColor = GameData.GradientColor (Mathf.Clamp ((1 - (combo / 100f)) * 0.5f, 0, 0.5f), 0.3f, 1f);
		Instance.Set (combo + "", CurrentColor);
	}
}
