/*
 * A grid box on the game board that holds hit points, shows them as text, and shifts its hue as it
 * takes damage. Awake and OnDestroy keep the shared GameControl2.Instance.boxes list matched to
 * live boxes. BoxCtrl queries that list, and RefreshUI counts it to choose between an ordinary and
 * a final explosion. SetHP must run before any hit lands, because it fixes the starting color and
 * the per-hit hue step that BoxCollisionAnimation and DoDamage subtract. Ball collisions and laser
 * triggers both lead to DoDamage and then RefreshUI, which removes the box once hp reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Box2 : MonoBehaviour
{	
	public Text numText;
	public Image boxImage;
	public Image light;

	public int hp;
	public int maxHP;
	public int X;
	public int Y;
	public Color color;
	float accelerate = 1;
	int randomNum = 1;
	int startGrade;
	public bool isGuide = false;
	/// <summary>
	/// Maps the passed row count to a palette index. Row 1 gives 5, rows 2–10 give 4, rows 11–20
	/// give 3, rows 21–40 give 2, rows 41–70 give 1, and later rows give 0. The result goes into
	/// the static DefaultGradeColor, so every box shares it.
	/// </summary>
	public static void GetDefaultGradeColor ()
	{
		int row = GameControl2.Instance.passRow;
		if (row == 1)
			DefaultGradeColor = 5;
		else if (row < 11)
			DefaultGradeColor = 4;
		else if (row < 21)
			DefaultGradeColor = 3;
		else if (row < 41)
			DefaultGradeColor = 2;
		else if (row < 71)
			DefaultGradeColor = 1;
		else
			DefaultGradeColor = 0;
	}

	static int DefaultGradeColor = 0;

	/// <summary>
	/// Only the first color of each pair is read here, as a box's starting color, indexed by
	/// DefaultGradeColor.
	/// </summary>
	public static Color[][] GradeColorList = new Color[][] {
		new Color[] {
			new Color32 (255, 100, 100, 255),
			new Color32 (0, 0, 0, 0)
		},
		new Color[] {
			new Color32 (255, 100, 242, 255),
			new Color32 (0, 0, 0, 0)
		},
		new Color[] {
			new Color32 (104, 100, 255, 255),
			new Color32 (0, 0, 0, 0)
		},
		new Color[] {
			new Color32 (100, 255, 250, 255),
			new Color32 (0, 0, 0, 0)
		},
		new Color[] {
			new Color32 (100, 255, 115, 255),
			new Color32 (0, 0, 0, 0)
		},
		new Color[] {
			new Color32 (253, 255, 100, 255),
			new Color32 (0, 0, 0, 0)
		},
	};

	public static int[] GradeThreshold = new int[] {
		1,
		6,
		13,
		33,
		50,
	};

	/// <summary>
	/// h, s and v hold the box's current color in HSV, and difference is the hue step removed per
	/// collision animation.
	/// </summary>
	float colorK;
	int index;
	float h;
	float s;
	float v;
	float difference;
	public void SetHP (int hp, int passRow)
	{	
		GetDefaultGradeColor ();
		this.hp = maxHP = hp;
		boxImage.color = GradeColorList [DefaultGradeColor] [0];
		Color.RGBToHSV (boxImage.color, out h, out s, out v);
		// Pure red has hue 0, so it is lifted to 1, the same red at the other end of the hue
		// circle, to leave room to step the hue downward.
		if (DefaultGradeColor == 0) {
			h = 1;
		}
		// Spreads the hue drop from h down to about 64 degrees across hp steps. For example, red
		// with hp 10 gives (359 - 64) / 10 / 359 ≈ 0.082, so ten subtractions take h from 1 to
		// about 0.18.
		difference = (h * 359 - 64) / hp / 359;
	}


	void OnDestroy ()
	{
		// Because Unity defers Destroy to the end of the frame, this removal does not alter the
		// list while another loop over it is running.
		GameControl2.Instance.boxes.Remove (this);
	}
	
	void Awake ()
	{	
		// Registering here lets BoxCtrl find boxes by grid cell and lets RefreshUI count the boxes
		// that remain.
		GameControl2.Instance.boxes.Add (this);
	}

	// Use this for initialization
	void Start ()
	{	
		RefreshUI ();
	}

	void OnTriggerEnter2D (Collider2D collision)
	{
		string name = collision.gameObject.name;
		if (name.Equals ("Laser")) {
			BoxCtrl.DoHurt (this, 1);
		}

	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		BaseBall ball = collision.gameObject.GetComponent<BaseBall> ();
		// Balls are ignored while isDropAll is set.
		if (ball != null && !GameControl2.Instance.isDropAll) {
			ball.OnBoxCollisionEnter (this);
			var hpBefore = hp;
			DoDamage (ball.damageValue);


			SoundManager.Play (SoundManager.SoundType.BBTAN_bo);
			// Score grows by the hp actually removed, so a ball dealing 5 damage to a box with 3
			// hp adds 3.
			GameControl2.Instance.Score += (hpBefore - hp);
			GameControl2.Instance.AddCombo ();
			BoxCollisionAnimation ();
			if (isGuide) {
				NewPlayControl.isFinishStep1 = true;
			}
		}
	}

	/// <summary>
	/// Steps the hue down by difference and repaints the box and glow in the new color at full
	/// alpha. It then fades the glow out over one second while pulsing the glow's scale to 1.2 and
	/// back in 0.05 s. DOKill first stops any glow fade still running from an earlier hit.
	/// </summary>
	public void BoxCollisionAnimation ()
	{
		color = transform.GetChild (0).GetComponent<Image> ().color;
		light.DOKill ();
		h -= difference;
		boxImage.color = Color.HSVToRGB (h, s, v);
		light.color = Color.HSVToRGB (h, s, v);
		light.DOFade (0, 1);
		Sequence seq = DOTween.Sequence ();
		seq.Append (light.transform.DOScale (1.2f, 0.025f).SetEase (Ease.Linear).SetLoops (1, LoopType.Restart))
			.Append (light.transform.DOScale (1f, 0.025f).SetEase (Ease.Linear).SetLoops (1, LoopType.Restart));
	}

	public void DOBoxFade (TweenCallback callback)
	{	
		Sequence s = DOTween.Sequence ();
		// Two blinks between 0.3 and full alpha, 0.5 s per phase and two seconds in all, before
		// the callback runs.
		s.Append (boxImage.DOFade (0.3f, 0.5f))
			.Append (boxImage.DOFade (1, 0.5f))
			.Append (boxImage.DOFade (0.3f, 0.5f))
			.Append (boxImage.DOFade (1, 0.5f))
			.OnComplete (callback);
	}

	public void DoDamage (int d)
	{
		// Each damage point lowers the hue by difference / 359, a smaller step than
		// BoxCollisionAnimation takes. hp is then clamped at zero, so overkill never makes it
		// negative.
		for (int i = 0; i < d; i++) {
			h -= difference / 359;
		}
		boxImage.color = Color.HSVToRGB (h, s, v);
		hp = Mathf.Max (0, hp - d);
		RefreshUI ();
	}

	public void RefreshUI ()
	{	
		numText.text = hp + "";
		if (hp > 0) {
			Invoke ("RenewColor", 0.1f);
		}
		else {
			// The list still contains this box, so a count of 1 means it is the last one and gets
			// the big explosion.
			if (GameControl2.Instance.boxes.Count == 1)
				BigBomb ();
			else
				Bomb ();
		}
	}

	void RenewColor ()
	{
	}

	public void ColorDown ()
	{	
		colorK -= 1f / 6;
		RefreshUI ();
	}

	public void Shock (Direction type)
	{	
		// A running shake blocks new ones until its 0.2 s out-and-back finishes and clears shakeTween.
		if (shakeTween != null)
			return;
		// Each direction moves the box 10 units that way in local space and back, as a 0.1 s yoyo
		// played twice.
		switch (type) {
		case Direction.Upper:
			shakeTween = transform.DOLocalMove (transform.localPosition + Vector3.up * 10, 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.Lower:
			shakeTween = transform.DOLocalMove (transform.localPosition + Vector3.up * -10, 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.Left:
			shakeTween = transform.DOLocalMove (transform.localPosition + Vector3.right * -10, 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.Right:
			shakeTween = transform.DOLocalMove (transform.localPosition + Vector3.right * 10, 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.LeftUpper:
			shakeTween = transform.DOLocalMove (transform.localPosition + new Vector3 (-10, 10, 0), 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.LeftLower:
			shakeTween = transform.DOLocalMove (transform.localPosition + new Vector3 (-10, -10, 0), 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.RightUpper:
			shakeTween = transform.DOLocalMove (transform.localPosition + new Vector3 (10, 10, 0), 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		case Direction.RightLower:
			shakeTween = transform.DOLocalMove (transform.localPosition + new Vector3 (10, -10, 0), 0.1f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.Linear).OnComplete (() => {
				shakeTween.Kill ();
				shakeTween = null;
			});
			break;
		}
	}

	Tween shakeTween;

	public void Bomb ()
	{	
		// Boxes whose object name contains "Box3-" add to GameData.KillTriangles.
		if (gameObject.name.Contains ("Box3-")) {
			GameData.KillTriangles++;
		}
		// Destroy takes effect at the end of the frame, so transform.localPosition can still be
		// read below to place the effect one unit back on z.
		Destroy (gameObject);
		GameObject go = PrefabManager.New ("Box2Boom");
		go.transform.SetParent (GameControl2.Instance.boxContent, false);
		go.transform.localPosition = transform.localPosition + Vector3.back;
		Destroy (go, 1);
		go.GetComponent<ParticleSystem> ().startColor = Color.white;
	}

	public void BigBomb ()
	{	
		// The mask view is fetched before the animation starts and is removed only when the fade
		// at the end of the chain completes.
		MaskView maskView = View<MaskView>.GetInstance ();
		SoundManager.Play (SoundManager.SoundType.good5);
		Destroy (gameObject);
		GameObject uigo = PrefabManager.New ("UNBELIEVABLEUI");
		Transform canvasTransform = GameObject.Find ("Canvas").transform;
		uigo.transform.SetParent (canvasTransform);
		uigo.transform.position = Vector3.zero;
		uigo.transform.localScale = Vector3.zero;
		uigo.transform.DOScale (1, 0.2f);
		Transform ui1 = uigo.transform.GetChild (0);
		Transform ui2 = uigo.transform.GetChild (1);
		// Child 1 swells to twice its size over 0.4 s and settles back. Child 0 then scales to 1,
		// shrinks and fades over 0.4 s while a spinning effect appears. The spinning effect is
		// destroyed after 2 s and the whole UI after 1 s.
		ui2.DOScale (2, 0.4f).OnComplete (() => {
			ui2.DOScale (1, 0.2f);
			ui1.DOScale (1, 0.4f).OnComplete (() => {
				ui1.DOScale (0, 0.4f);
				ui1.GetComponent<Image> ().DOFade (0, 0.4f).OnComplete (() => {
					MyCanvas.Main.RemoveView (maskView);
				});
				GameObject go = PrefabManager.New ("UNBELIEVABLE");
				go.transform.position = Vector3.zero;
				go.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
				go.transform.DORotate (new Vector3 (0, 0, 360), 6, RotateMode.FastBeyond360);
				Destroy (go, 2);
				Destroy (uigo, 1);
			});
		});
	}
}
