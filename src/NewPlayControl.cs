/*
 * Runs the first-play tutorial: a pointing hand, a guide line and blinking tip text over the
 * GameControl2 board, moving through three steps each time the guide ball reaches the bottom.
 * Progress lives in static fields (step, the isFinishStep flags, walkNumber) so static helpers can
 * read it, while the scene object is reached through Instance, which is set only for new players.
 * OnGuideStart resets the steps and starts the hand animation, OnGuideBallBottomTrigger advances
 * or repeats a step, and HideGuideHand, at step 3, pauses the game to point at the flash mark.
 * Finishing step 3 stores NewPlayer as false, so in later sessions the guide switches itself off
 * on wake.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
public class NewPlayControl : MonoBehaviour
{
    public static NewPlayControl Instance;
    public Transform hand;
    public Text tipsText;
    public GameObject aims;
    /// <summary>
    /// Current tutorial step, 1 to 3; it becomes -1 once the tutorial ends so that later bottom
    /// triggers fall through the switch.
    /// </summary>
    public static int step = 1;
    /// <summary>
    /// Must be true when the ball lands for step 1 (or 2, with the next flag) to advance; otherwise
    /// the step repeats.
    /// </summary>
    public static bool isFinishStep1 = false;
    public static bool isFinishStep2 = false;
    public static bool isFinishStep3 = false;
    public static bool isShowFade = false;
    public LineRenderer lr;
    private Sequence flashSequence;
    private Sequence mySequence;
    private Tweener myTweener;
    public GameObject go;

    /// <summary>
    /// Static pass count, overwritten by each PASS_CHANGE payload and raised by AddWalkNumber.
    /// </summary>
    private static int walkNumber;

    void Awake()
    {
        // Registered for every player, new or not: when the pass number reaches 8 and the Line
        // preference is not 1, a line tip is shown.
        EventCenter.AddListener("PASS_CHANGE", delegate(object obj)
        {
            walkNumber = (int)obj;
            if (walkNumber == 8 && PlayerPrefs.GetInt("Line") != 1)
            {
                View<TipsView>.GetInstance();
                TipsView.Instance.Linetip();
            }

        });
        // Only new players keep the guide active and publish it as Instance; for everyone else the
        // object is switched off and Instance is left unset, so the static helpers skip their
        // work.
        if (NewPlayer)
        {
            Instance = this;
        }
        else
        {
            gameObject.SetActive(false);
        }
        
    }

    public void OnGuideStart()
    {
        // Resets all static progress so a restarted guide begins again at step 1.
        step = 1;
        isFinishStep1 = false;
        isFinishStep2 = false;
        isFinishStep3 = false;
        isShowFade = false;
        //创建了一个球
        GameControl2.Instance.AddBall(GameControl2.Instance.shotPosition);
        GameControl2.Instance.tfGameAddGuideLine(step);
        
        if (Instance != null)
        {
            ShowTips(LocalizationManager.GetTermTranslation("Guide_Adjust"));
            
            Instance.hand.gameObject.SetActive(false);

            Instance.tipsText.gameObject.SetActive(true);
            // The guide LineRenderer is built once and reused across restarts, borrowing the
            // material of GameControl2's own LineRenderer.
            if (go == null)
            {
                go = new GameObject();
                go.transform.localScale = Vector3.one;
                lr = go.AddComponent<LineRenderer>();
                lr.material = GameControl2.Instance.GetComponent<LineRenderer>().material;
                lr.SetWidth(0.03f, 0.03f);
                lr.numCornerVertices = 30;
                lr.textureMode = LineTextureMode.Tile;
                lr.positionCount = 2;
                lr.sortingOrder = 1;
            }

            HandMove(lr, aims);
        }
        
    }

    

    public void HandMove(LineRenderer lr, GameObject aim)
    {
        // Finds the x where the line from the first ball through aim crosses the hand's current
        // height: ball.x + (hand.y - ball.y)(aim.x - ball.x)/(aim.y - ball.y). With the ball at
        // (0,-4), aim at (1,0) and the hand at y 2 this gives 6 × 1 / 4 = 1.5. aim must not be
        // level with the ball.
        float endPosition = ((Instance.hand.position.y - GameControl2.Instance.balls[0].transform.position.y) * (aim.transform.position.x - GameControl2.Instance.balls[0].transform.position.x)) / (aim.transform.position.y - GameControl2.Instance.balls[0].transform.position.y) + GameControl2.Instance.balls[0].transform.position.x;
        // The hand then restarts from (-2, 2) and, after DOKill clears any earlier tween on it,
        // sweeps to that x every 1.5 seconds in an endless loop.
        Instance.hand.transform.position = new Vector3(-2, 2, 0);
        Instance.hand.DOKill();
        Instance.myTweener = Instance.hand.DOMoveX(endPosition, 1.5f, false).SetLoops(-1).OnUpdate(delegate {
            // While the hand is visible, the line runs from the ball to one unit past the hand
            // along the ball-to-hand direction, nudged 0.1 to the right; a hidden hand empties the
            // line.
            if (Instance.hand.gameObject.activeSelf)
            {
                lr.positionCount = 2;
                Vector3 vec = (Instance.hand.position - GameControl2.Instance.balls[0].transform.position).normalized;
                lr.SetPosition(0, GameControl2.Instance.balls[0].transform.position);
                lr.SetPosition(1, Instance.hand.position + new Vector3(0.1f, 0, 0) + vec);
            }
            else
            {
                lr.positionCount = 0;
            }
        
        });
    }
    /// <summary>
    /// Called when the guide ball reaches the bottom. Step 1 repeats with a retry tip until
    /// isFinishStep1 is set, then moves to step 2 and adds that step's guide line; the hand sweep
    /// restarts either way.
    /// </summary>
    public void OnGuideBallBottomTrigger()
    {     
        switch (step)
        {
            case 1:
                if (!isFinishStep1)
                {
                    ShowTips(LocalizationManager.GetTermTranslation("Guide_Missed"));
                }
                else
                {
                    step = 2;
                    ShowTips(LocalizationManager.GetTermTranslation("Guide_Combo"));
                    Instance.hand.gameObject.SetActive(true);                  
                    GameControl2.Instance.tfGameAddGuideLine(step);
                }
                HandMove(lr, aims);
                break;
            // Step 2 restarts the sweep only on a miss; success moves to step 3 without restarting
            // it.
            case 2:
                if (!isFinishStep2)
                {
                    ShowTips(LocalizationManager.GetTermTranslation("Guide_Missed_GreenBall"));
                    HandMove(lr, aims);
                }
                else
                {
                    step = 3;
                    ShowTips(LocalizationManager.GetTermTranslation("Guide_WellDone"));
                    Instance.hand.gameObject.SetActive(true);
                    GameControl2.Instance.tfGameAddGuideLine(step);
                }
               
                break;
            // Step 3 ends the tutorial: the preference is saved as finished, the guide object
            // destroyed, Instance cleared and step set to -1, and then normal box rows are added.
            case 3:

                NewPlayer = false;
                Destroy(Instance.gameObject);

                Instance = null;
                step = -1;

                GameControl2.Instance.tfGameAddLineBox();
                break;
            default:
                break;
        }
        
        
        
    }
  
    /// <summary>
    /// 显示提示文字
    /// </summary>
    /// <param name="tips">Tips.</param>
    /// <param name="showFade">If set to <c>true</c> show fade.</param>
    public static void ShowTips(string tips, bool showFade = true)
    {
        if (Instance != null)
        {
            Instance.tipsText.gameObject.SetActive(true);
            Instance.tipsText.text = tips;

            // A fade loop that is still playing is killed first so two loops do not fight over the
            // text alpha.
            if (Instance.mySequence != null && Instance.mySequence.IsPlaying())
            {
                Instance.mySequence.Kill();

            }

            if (showFade)
            {
                // Alpha pulses from 1 to 0.3 and back, 0.9 seconds each way, with no end.
                Instance.mySequence = DOTween.Sequence().Append(Instance.tipsText.DOFade(0.3f, 0.9f)).
                    Append(Instance.tipsText.DOFade(1, 0.9f)).SetLoops(-1);

            }
            else
            {
                Instance.tipsText.color = new Color(255, 255, 255);
            }
        }
    }
    /// <summary>
    /// 隐藏提示手势
    /// </summary>
    public static void HideGuideHand()
    {
        if (Instance != null)
        {
            Instance.hand.gameObject.SetActive(false);
            Instance.tipsText.gameObject.SetActive(false);

            // At step 3 for a new player, after half a second the game is frozen with timeScale 0
            // so the hand can point at the flash mark.
            if (NewPlayer == true && step == 3)
            {
                DOTween.Sequence().AppendInterval(0.5f).OnComplete(delegate
                {

                    Time.timeScale = 0f;
                    GameControl2.Instance.flashImage.gameObject.SetActive(true);
                    GameControl2.Instance.flashImage.color = Color.white;
                    // The flash image pulses twice over two seconds; SetUpdate(true) runs it, and
                    // the hand bob below, on unscaled time so both animate while the game is
                    // paused.
                    Instance.flashSequence = DOTween.Sequence().Append(
                        GameControl2.Instance.flashImage.DOFade(0.3f, 0.5f)).
                        Append(GameControl2.Instance.flashImage.DOFade(1, 0.5f)).
                        Append(GameControl2.Instance.flashImage.DOFade(0.3f, 0.5f)).
                        Append(GameControl2.Instance.flashImage.DOFade(1, 0.5f)).SetAutoKill(true);
                    Instance.flashSequence.SetUpdate(true);
                    Instance.tipsText.gameObject.transform.localPosition = new Vector3(55f, 480f, 0f);
                    ShowTips("Try the Flash mark \nto accelerate the balls.");

                    if (Instance.myTweener != null)
                    {
                        Instance.myTweener.Kill();

                    }
                    Instance.hand.gameObject.transform.localPosition = new Vector3(310f, 350f, 0f);
                    Instance.hand.gameObject.SetActive(true);
                    Instance.myTweener = Instance.hand.DOLocalMoveY(Instance.hand.transform.localPosition.y + 100f, 1.5f, false).SetLoops(-1).SetUpdate(true);
                }).Play();
            }
        }
    }
    public static void AddWalkNumber()
    {            
        // Counts only while the player is still new.
        if (NewPlayer)
        {
            walkNumber++;      
            if (walkNumber == 7)
            {
            }
        }
    }
    public static bool NewPlayer
    {
        get
        {
            // A missing NewPlayer preference reads as 0, so a fresh install counts as a new
            // player; setting false writes 1 and setting true writes 0.
            if (PlayerPrefs.GetInt("NewPlayer") < 1)
            {
                return true;
            }
            else
                return false;
        }

        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("NewPlayer", 0);
            }
            else
            {
                PlayerPrefs.SetInt("NewPlayer", 1);
            }
        }
    }
}
