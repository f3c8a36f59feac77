/*
 * Runs one session of a round-based brick-breaking game on a Unity UI canvas. Each round the
 * player aims from the launcher and fires every ball, the balls are gathered again at the bottom,
 * and then a new row of bricks and props is spawned while the brick container slides down. Start
 * either shows the prop choice or calls StartGame. Update turns touches into a two-segment aim
 * preview, and releasing the touch starts DoShot. OnBallBottomTrigger moves returning balls from
 * "in flight" back to readyBalls. When every ball is back, delayAddBall turns collected ball props
 * into real balls, handles expiry, and then adds a row or ends the game. passRow is the shared row
 * counter behind brick positions, HP and the death check, and progress is saved one frame after
 * each row change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Start reads a LineRenderer and a RectTransform from this same GameObject with GetComponent, so
/// both must be attached alongside this component.
/// </summary>
public class GameControl2 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other code reaches through
    /// GameControl2.Instance.
    /// </summary>
    public static GameControl2 Instance = null;

    /// <summary>
    /// Parent for real balls and temporary balls; shotPosition and the launcher x are expressed in
    /// this container's local space.
    /// </summary>
    public RectTransform ballContent;
    /// <summary>
    /// Parent for bricks. It moves down by SpacingY every round, and its y offset is restored from
    /// passRow when a saved game resumes.
    /// </summary>
    public RectTransform boxContent;
    /// <summary>
    /// Parent for props other than the UFO, which is parented to this transform instead; it is
    /// moved to last sibling after each row so props draw above the other children.
    /// </summary>
    public RectTransform propContent;

    /// <summary>发射器零件</summary>
    public ShotPointer shotPointer;
    /// <summary>小球个数</summary>
    public Text ballNumText;

    public Image flashImage;

    /// <summary>
    /// Shown with an endless alpha blink by ShowWarning when IsDying is true, and hidden at the
    /// start of every volley.
    /// </summary>
    public GameObject warnObj;

    public Transform bottomWallTransform;
    public Transform launcherTransform;
    public GameObject launcherArc;
    /// <summary>
    /// Marks where the ball's centre would be at the first aim hit; simulateDot2 marks the end of
    /// the reflected segment.
    /// </summary>
    public Transform simulateDot1;
    public Transform simulateDot2;

    public Transform effectPanel;

    /// <summary>子弹是否弹射出来过</summary>
    private bool shotted;
    /// <summary>是否发射中</summary>
    private bool shotting;
    /// <summary>是否已经用了分裂道具</summary>
    public bool hasSplitTool;

    public int ballThemeIndex;
    //绘制线段
    private LineRenderer lineRenderer;
    /// <summary>
    /// Normalised aim direction, recomputed every frame while the touch is held; DoShot receives it
    /// scaled by 10 as the launch velocity.
    /// </summary>
    private Vector3 launchDir = Vector3.zero;
    /// <summary>
    /// World position of the first ready ball, captured on press; it is the origin of the aim angle
    /// and of both preview CircleCasts.
    /// </summary>
    public Vector3 LauncherPoint;
    //中途丢球
    public bool isDropAll;
    /// <summary>
    /// Screen-pixel height (Screen.height minus 112, set in Start) at or above which a touch does
    /// not aim.
    /// </summary>
    private float topHeight;
    /// <summary>
    /// This class reads boxes[0].Y as the reference row for BoxHeightDelta, Revived and the
    /// game-over blink.
    /// </summary>
    public List<Box2> boxes = new List<Box2>();
    /// <summary>
    /// Every live ball, including those in flight. A shot is allowed only when readyBalls.Count
    /// equals balls.Count, and a volley ends when the two become equal again.
    /// </summary>
    public List<BaseBall> balls = new List<BaseBall>();

    /// <summary>
    /// Local point in ballContent where collected balls gather. Start overwrites it, a press copies
    /// the first ready ball's position into it, and the first real ball to land after a shot moves
    /// it to its landing point.
    /// </summary>
    public Vector2 shotPosition = Vector2.down * 385;
    /// <summary>
    /// Balls resting at the launcher. DoShot removes each ball as it is launched; bottom
    /// collection, AddBall and DropAllBalls add balls back.
    /// </summary>
    public List<BaseBall> readyBalls = new List<BaseBall>();
    public List<Prop> props = new List<Prop>();

    // 是否发射过
    private bool shotAll;

    //游戏时间计算
    float gameTime;
    /// <summary>
    /// Chosen by BoxC from the theme and the number of selected prop ids; it picks which weight set
    /// tfGameAddLineBox passes to BoxCtrl.BoxSin.
    /// </summary>
    BoxChance boxChance;

    //球快速飞行的倍数
    public int speedTimes = 1;
    /// <summary>
    /// Prop type added to the first free column of each new row while isProp is true.
    /// </summary>
    public static Prop.PropType pt;
    /// <summary>
    /// Holds the UFO prop object so delayAddBall can destroy it when id 4 is removed from
    /// PropCtrl.idList.
    /// </summary>
    private GameObject Ufo;

    //发射瞄准点
    GameObject pointerCenter;

    private Vector2 onTouchPosition;
    /// <summary>
    /// True from a press made while not shooting until the release; it gates the aim preview.
    /// </summary>
    private bool onTouch = false;
    //是否能发射
    private bool canLaunch = false;
    private float shotTime = 0;
    /// <summary>
    /// Added to the converted touch point, shifting its z by 10 before the aim direction is
    /// computed.
    /// </summary>
    private Vector3 zoneZPoint = new Vector3(0, 0, 10);
    /// <summary>
    /// The ball label reads as this prefix followed by a count, for example "x12".
    /// </summary>
    private const string numTextPrefix = "x";
    /// <summary>
    /// Number of ball props hit this volley. delayAddBall waits until tempBallList holds this many
    /// entries, then converts them and resets the count to 0.
    /// </summary>
    private int delayAddCount = 0;
    /// <summary>
    /// Toggled by ShowBrokenLine and HideBrokenLine; while false the aim preview shows only the
    /// first segment and simulateDot2 stays in whatever state it had.
    /// </summary>
    private bool isShowBroken = true;

    /// <summary>
    /// Percent chance of a ball prop on a new row when the theme is not 0 and props were chosen.
    /// With 90, the rolls 0 to 89 out of Random.Range(0, 100) succeed.
    /// </summary>
    public int AddPropChance = 90;

    public bool revived;

    /// <summary>
    /// Best single-volley combo; delayAddBall copies combo into it when it is larger, then resets
    /// combo.
    /// </summary>
    public static int Combo;

    /// <summary>
    /// Every layer except 9 and 13, used by both aim preview CircleCasts.
    /// </summary>
    private int layerMask = ~((1 << 9) | (1 << 13));
    /// <summary>
    /// Radius of the preview CircleCasts; hit points are pushed out along the normal by this radius
    /// so the dots sit where the ball's centre would stop.
    /// </summary>
    private float circleRadius = 0.1f;

    /// <summary>
    /// Number of rows added so far. It sets a new row's Y index, its local height and its base HP.
    /// StartGame treats a value above 0 after GameData.LoadGameProgress as a resumed game.
    /// </summary>
    public int passRow;

    public int round;

    public int score;

    /// <summary>
    /// Combo count for the current volley, raised by AddCombo and reset to 0 when the volley ends.
    /// </summary>
    public int combo;

    private static Color BallColor = Color.red;

    //后加的两个变量
    private static float widthRate = 1;

    public static bool isProp = false;

    /// <summary>
    /// Temporary balls spawned from ball props; they are not in balls, so they never affect the
    /// readyBalls/balls comparison.
    /// </summary>
    List<TempBall> tempBallList = new List<TempBall>();

    /// <summary>
    /// Columns X 0 to 6 sit at SpacingX*widthRate*(3-X). With widthRate 1, X=3 is centred, X=0 is
    /// at +300 and X=6 is at -300.
    /// </summary>
    private const float SpacingX = 100f; // - 砖体X距离
    private const float SpacingY = 100f; // - 砖体Y距离

    /// <summary>
    /// Static copy of passRow, updated whenever a row is added.
    /// </summary>
    public static int Round = 0;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts a fresh run whose first row is the fixed layout from tfGameGuideProp rather than a
    /// random row, and resets the analysis timers.
    /// </summary>
    public void StartGuidePropGame()
    {
        Analysis.startGameTime = Time.time;
        Analysis.cacheGameTime = 0;
        AddBall(shotPosition);
        tfGameGuideProp();
        AppUtils.Instance.Log(" NewGame");
        GameData.GameTime = 0;
        GameData.GameNumber++;
        GameView2.Instance.UpdateMove();

        // The start-of-game check uses threshold 7 (isSave) instead of 6, and opens the settlement
        // view immediately if it is already reached.
        if (IsDeath(true))
        {
            if (GameData.UnclaimedCoin)
            {
                View<GiftView>.GetInstance();
            }
            ShowSettlement();
        }

    }
    /// <summary>
    /// Theme 0 gives Default when no prop id is chosen and BallOrProp otherwise. Other themes map
    /// 0, 1, 2 and 3 chosen ids to BallOrProp, BallOne, BallTwo and BallThree; any larger count
    /// leaves boxChance unchanged.
    /// </summary>
    void BoxC()
    {
        if (GameData.lastThemeIndex == 0)
        {
            if (PropCtrl.idList.Count == 0)
            {
                boxChance = BoxChance.Default;
            }
            else
            {
                boxChance = BoxChance.BallOrProp;
            }
        }
        else
        {
            if (PropCtrl.idList.Count == 0)
            {
                boxChance = BoxChance.BallOrProp;
            }
            else if (PropCtrl.idList.Count == 1)
            {
                boxChance = BoxChance.BallOne;
            }
            else if (PropCtrl.idList.Count == 2)
            {
                boxChance = BoxChance.BallTwo;
            }
            else if (PropCtrl.idList.Count == 3)
            {
                boxChance = BoxChance.BallThree;
            }
        }
    }
    /// <summary>
    /// A new player goes to the guide, and FirstView is shown only the first time because of the
    /// NewPlayCoin flag. Everyone else loads progress and either resumes at the saved row or begins
    /// a new game with one ball and one row.
    /// </summary>
    public void StartGame()
    {
        GameData.IsGame = 1;
        GameData.PropIsShow = 1;
        SoundManager.Play(SoundManager.SoundType.gamestart);
        if (NewPlayControl.NewPlayer)
        {
            PlayerPrefs.SetInt("isUpdate", 1);
            NewPlayControl.Instance.OnGuideStart();
            if (PlayerPrefs.GetInt("NewPlayCoin") != 1)
            {
                View<FirstView>.GetInstance();
                PlayerPrefs.SetInt("NewPlayCoin", 1);
            }
            GameData.GameTime = 0;
        }
        else
        {
            GameData.LoadGameProgress();

            if (passRow > 0)
            {
                // Restores the slide each added row performs. For example, passRow 5 puts
                // boxContent at local y -500.
                boxContent.localPosition = Vector2.down * passRow * SpacingY;
                Analysis.startGameTime = Time.time;
                SkillBallGuideCtrl.SkillTipt();
            }
            else
            {
                Analysis.startGameTime = Time.time;
                Analysis.cacheGameTime = 0;
                AddBall(shotPosition);
                // This row is built before BoxC runs at the end of StartGame, so it uses
                // boxChance's earlier value unless GameData.IsTestUser makes tfGameAddLineBox call
                // BoxC itself.
                tfGameAddLineBox();
                AppUtils.Instance.Log(" NewGame");
                GameData.GameTime = 0;
                GameData.GameNumber++;
                SkillBallGuideCtrl.SkillTipt();
            }

            GameView2.Instance.InitText();

            GameView2.Instance.UpdateMove();

            if (IsDeath(true))
            {
                if (GameData.UnclaimedCoin)
                {
                    View<GiftView>.GetInstance();
                }
                ShowSettlement();
            }
        }
        // Runs on every path, so the launcher x matches shotPosition before the first aim.
        ReplaceLauncher();

        BoxC();
    }


    // Use this for initialization
    void Start()
    {
        // Evaluated as (1f * width / height) <= 0.5f, then the conditional chooses 0.9 or 1.
        widthRate = 1f * Screen.width / Screen.height <= 0.5f ? 0.9f : 1f;
        lineRenderer = this.GetComponent<LineRenderer>();
        topHeight = Screen.height - 112;
        // Places the launch point 243 units above the bottom edge of this RectTransform, plus 0.1.
        // For a height of 1920 the y is -(960 - 243) + 0.1 = -716.9.
        shotPosition = new Vector2(0, -(GetComponent<RectTransform>().rect.height / 2 - 243) + 0.1f);//243

        ballThemeIndex = GameData.lastThemeIndex;

        if (PlayerPrefs.GetInt("Line") != 1)
            GameView2.Instance.Line.gameObject.SetActive(false);
        // Deferred because balls is still empty here. StartGame below adds the first ball on a new
        // game; while the item choice is shown it has not run yet, and its AddBall places the label.
        DOTween.Sequence().SetDelay(0.05f).OnComplete(() =>
        {
            if (balls.Count > 0)
                ballNumText.transform.localPosition = balls[0].transform.localPosition + Vector3.up * 39;
        });
        GameView2.Instance.AccelerateAvailable(false);
        GameView2.Instance.DownAvailable(false);

        // A resumed game that is already exactly one row from death starts with the warning
        // showing.
        if (IsDying())
        {
            ShowWarning();
        }

        gameTime = Time.time;

        if (!NewPlayControl.NewPlayer)
        {
            // When the prop choice view is shown, StartGame is not called here.
            if (PropCtrl.IsShow())
            {
                View<ChoicePropView>.GetInstance();
            }
            else
            {
                StartGame();
            }
        }
        else
        {
            StartGame();
        }

        // Registered after the game is set up, and released again in OnDestroy through
        // BallManager.Destroy.
        BallManager.RegisterEvent();
        BallManager.InitSkill();

    }

    /// <summary>
    /// Adds the seconds since the last mark to GameData.GameTime and moves the mark forward, so
    /// pause, destroy and game over each count an interval once. Time.time is scaled, so it
    /// advances faster while FlashSpeed raises Time.timeScale.
    /// </summary>
    void RefreshGameTime()
    {
        GameData.GameTime += Time.time - gameTime;
        gameTime = Time.time;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            RefreshGameTime();
        }
    }

    void OnDestroy()
    {
        RefreshGameTime();
        BallManager.Destroy();
    }

    // Update is called once per frame
    void Update()
    {
        // Input is ignored unless the main canvas is showing GameView2, and also while an IMGUI
        // control holds the pointer or a guide fade is running.
        if (!(MyCanvas.Main.CurrentView is GameView2))
        {
            return;
        }
        if (GUIUtility.hotControl == 0)
        {
            if (NewPlayControl.isShowFade)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                if (!shotting)
                {
                    onTouch = true;
                    if (readyBalls.Count > 0)
                    {
                        // Aim starts from the first ready ball. If none is ready, the previous
                        // shotPosition and LauncherPoint stay in use.
                        shotPosition = readyBalls[0].transform.localPosition;
                        LauncherPoint = readyBalls[0].transform.position;
                    }

                }
            }
            if (onTouch)
            {
                if (!shotting)
                {
                    Vector3 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition) + zoneZPoint;
                    launchDir = (mousePoint - LauncherPoint).normalized;

                    // Angle in degrees from the launcher to the touch. Only 10 to 170 is accepted,
                    // meaning at least 10 degrees above horizontal: straight up gives 90 and is
                    // accepted, while any downward point gives a negative angle and is rejected.
                    float angle = Mathf.Atan2((mousePoint.y - LauncherPoint.y), (mousePoint.x - LauncherPoint.x)) / Mathf.PI * 180.0f;
                    if (angle <= 170 && angle >= 10)
                    {
                        if (Input.mousePosition.y < topHeight)
                        {
                            canLaunch = true;
                            GameView2.Instance.SetRoundActive(false);
                            if (NewPlayControl.NewPlayer)
                            {
                                NewPlayControl.Instance.hand.gameObject.SetActive(false);
                            }

                            SetActive(launcherArc, true);
                            SetActive(simulateDot1.gameObject, true);

                            tfGameShowBallNum(false);
                            // First preview segment: a cast up to 100 units from the launcher.
                            // When it hits, the line runs from just in front of the launcher to
                            // the ball-centre contact point.
                            RaycastHit2D hit = Physics2D.CircleCast(LauncherPoint, circleRadius, launchDir, 100, layerMask);
                            Vector2 nextPos = Vector2.zero;
                            if (hit.collider != null)
                            {
                                nextPos = hit.point + hit.normal * circleRadius;
                                lineRenderer.positionCount = 2;
                                lineRenderer.SetPosition(0, LauncherPoint + launchDir * 0.1f);
                                lineRenderer.SetPosition(1, nextPos);

                                simulateDot1.position = nextPos;
                            }
                            if (isShowBroken)
                            {
                                simulateDot2.gameObject.SetActive(true);
                                // The second segment reflects the aim direction off the first
                                // hit's normal and casts again from the first contact point.
                                Vector2 reflectDir = Vector2.Reflect(launchDir, hit.normal);
                                RaycastHit2D nexthit = Physics2D.CircleCast(nextPos, circleRadius, reflectDir, 100, layerMask);

                                if (nexthit.collider != null)
                                {
                                    Vector2 endPos = nexthit.point + nexthit.normal * circleRadius;
                                    lineRenderer.positionCount = 3;
                                    lineRenderer.SetPosition(2, endPos);

                                    simulateDot2.position = endPos;
                                }
                            }


                        }
                        else
                        {
                            // Aim out of range: clear the line and dots, show the round display
                            // again and block launching.
                            lineRenderer.positionCount = 0;
                            canLaunch = false;
                            launcherArc.SetActive(false);
                            simulateDot1.gameObject.SetActive(false);
                            simulateDot2.gameObject.SetActive(false);
                            GameView2.Instance.SetRoundActive(true);
                            tfGameShowBallNum(false);
                        }
                    }
                    else
                    {
                        lineRenderer.positionCount = 0;
                        canLaunch = false;
                        launcherArc.SetActive(false);
                        simulateDot1.gameObject.SetActive(false);
                        simulateDot2.gameObject.SetActive(false);
                        GameView2.Instance.SetRoundActive(true);
                        tfGameShowBallNum(false);
                    }

                }
            }
            if (Input.GetMouseButtonUp(0) && !shotting)
            {

                // Fires only if every ball is ready, the touch began here and the last aim was
                // valid; the cleanup below runs on every release made while not shooting.
                if (!shotting && readyBalls.Count == balls.Count && onTouch && canLaunch)
                {
                    StartCoroutine(DoShot(launchDir * 10));
                }
                canLaunch = false;
                lineRenderer.positionCount = 0;
                onTouch = false;
                launcherArc.SetActive(false);
                simulateDot1.gameObject.SetActive(false);
                simulateDot2.gameObject.SetActive(false);
                tfGameShowBallNum(false);
            }
        }
    }

    void FixedUpdate()
    {
    }


    void ReplaceLauncher()
    {
        // A zero-duration tween, so the launcher jumps to the new x instead of sliding.
        launcherTransform.DOLocalMoveX(shotPosition.x, 0);
    }

    /// <summary>
    /// 显示小球数
    /// </summary>
    void tfGameShowBallNum(bool needUpdateNumText)
    {
        // The label sits 66 units above the launch point while aiming and 39 otherwise; its text
        // changes only when needUpdateNumText is true.
        SetActive(ballNumText.gameObject, true);
        if (canLaunch)
        {
            ballNumText.transform.localPosition = shotPosition + Vector2.up * 66;
        }
        else
        {
            ballNumText.transform.localPosition = shotPosition + Vector2.up * 39;
        }
        //显示发射球数量和当前未发射的个数
        if (needUpdateNumText)
        {
            ballNumText.text = numTextPrefix + readyBalls.Count;
        }
    }

    /// <summary>
    /// Launches balls one after another, 0.1 seconds apart, all with the same velocity. It iterates
    /// over a copy of balls because balls can be removed during the waits. With 5 balls the label
    /// counts x4 down to x0, and the coroutine ends 0.5 seconds after it starts.
    /// </summary>
    IEnumerator DoShot(Vector3 dir)
    {

        // shotAll stays false until the last launch; OnBallBottomTrigger waits on it before
        // rewriting the label.
        shotAll = false;
        speedTimes = 1;

        HideWarning();

        flashImage.gameObject.SetActive(false);
        GameView2.Instance.AccelerateAvailable(true);
        GameView2.Instance.DownAvailable(true);

        shotted = true;
        shotting = true;

        var ballCount = balls.Count;

        foreach (var item in balls.ToArray())
        {
            item.rb2D.velocity = dir;
            item.BeforeShot();

            readyBalls.Remove(item);

            ballNumText.text = numTextPrefix + (--ballCount);
            item.GetComponent<TrailRenderer>().enabled = true;
            yield return new WaitForSeconds(0.1f);

        }
        shotAll = true;
        // If a ball has already landed (shotted cleared), the label shows the collected count;
        // otherwise it is hidden until the first ball lands.
        if (!shotted)
        {
            tfGameShowBallNum(true);
        }
        else
        {
            ballNumText.gameObject.SetActive(false);
        }
        flashImage.gameObject.SetActive(false);

    }

    public void ShowBrokenLine()
    {
        isShowBroken = true;
    }

    public void HideBrokenLine()
    {
        isShowBroken = false;
    }


    Sequence warnSequence;

    /// <summary>
    /// Blinks the warning between alpha 0.1 and 1, one second per cycle, looping until HideWarning
    /// kills the sequence.
    /// </summary>
    void ShowWarning()
    {
        warnObj.SetActive(true);
        SoundManager.Play(SoundManager.SoundType.warning);
        warnSequence = DOTween.Sequence();
        warnSequence.Append(warnObj.GetComponent<Image>().DOFade(0.1f, 0.5f)).Append(warnObj.GetComponent<Image>().DOFade(1, 0.5f)).SetLoops(-1).SetEase(Ease.Linear);
    }

    void HideWarning()
    {
        warnObj.SetActive(false);
        // The blink loops forever, so it is killed here; the next ShowWarning starts a new one.
        if (warnSequence != null)
        {
            warnSequence.Kill();
        }
    }
    /// <summary>
    /// Recalls every ball at once. StopAllCoroutines ends DoShot and any other coroutine this
    /// behaviour is running. Moving fake balls fade out and drop to the launch row at their own x;
    /// moving real balls become ready and slide to shotPosition; balls not yet moving also slide
    /// there. isDropAll keeps OnBallBottomTrigger from collecting them a second time.
    /// </summary>
    public void DropAllBalls()
    {
        isDropAll = true;
        StopAllCoroutines();
        List<BaseBall> fakeBalls = new List<BaseBall>();
        for (int i = 0; i < balls.Count; i++)
        {
            if (balls[i].rb2D.velocity != Vector2.zero)
            {
                if (balls[i].isFaker)  //假球死亡
                {

                    Debug.Log(1111);
                    balls[i].FadeOut();
                    balls[i].rb2D.velocity = Vector2.zero;
                    balls[i].transform.DOLocalMove(new Vector3(balls[i].transform.localPosition.x, shotPosition.y, 0), 0.3f);
                    fakeBalls.Add(balls[i]);
                }
                else
                {
                    readyBalls.Add(balls[i]);
                    balls[i].AfterCycle();
                    ballNumText.text = numTextPrefix + readyBalls.Count;
                    balls[i].Color = Color.white;
                    balls[i].rb2D.velocity = Vector2.zero;
                    balls[i].transform.DOLocalMove(shotPosition, 0.3f);
                    balls[i].GetComponent<TrailRenderer>().enabled = false;
                }



            }
            else
            {
                balls[i].transform.DOLocalMove(shotPosition, 0.3f);
            }
        }
        // Fake balls are removed after the loop so the indexed loop over balls is not disturbed.
        for (int j = 0; j < fakeBalls.Count; j++)
        {
            balls.Remove(fakeBalls[j]);
        }

        tfGameShowBallNum(true);
        StartCoroutine(delayAddBall());
        FlashSpeed(1);
    }

    /// <summary>
    /// Changes the global Time.timeScale, which also speeds up scaled WaitForSeconds delays and
    /// scaled tweens.
    /// </summary>
    public void FlashSpeed(int times)
    {
        Time.timeScale = times;
        speedTimes = times;
    }



    /// <summary>
    /// Reads the collider from ColliderMessage.TriggerCollision2D. It ignores balls already ready
    /// and all balls while isDropAll is set. The first real ball to land after a shot moves
    /// shotPosition and the launcher to where it landed; later balls slide to that point. For
    /// example, with 3 balls the third landing makes readyBalls equal balls and ends the volley.
    /// </summary>
    public void OnBallBottomTrigger()
    {
        var ball = ColliderMessage.TriggerCollision2D.gameObject.GetComponent<BaseBall>();
        if (ball != null && !readyBalls.Contains(ball) && !isDropAll)
        {
            ball.OnBottomCollisionEnter(null);
            if (ball.canCycle)
            {
                if (ball.isFaker) //假球死亡
                {
                    // Fake balls leave balls when they land, so they do not block the equality
                    // check that ends the volley.
                    balls.Remove(ball);
                    ball.FadeOut();
                }
                else
                {
                    ball.GetComponent<TrailRenderer>().enabled = false;
                    ball.rb2D.velocity = Vector2.zero;
                    readyBalls.Add(ball);
                    ball.AfterCycle();

                    if (shotted)
                    {
                        shotPosition = ball.transform.localPosition;
                        ReplaceLauncher();

                        shotted = false;
                        if (shotAll)
                            //显示小球数量
                            tfGameShowBallNum(true);
                    }
                    else
                    {
                        ball.transform.DOLocalMove(shotPosition, 0.3f);
                        if (shotAll)
                        {
                            ballNumText.text = numTextPrefix + readyBalls.Count;
                        }
                    }
                }



                if (readyBalls.Count == balls.Count)
                {
                    StartCoroutine(delayAddBall());
                    FlashSpeed(1);
                }


            }
        }
        // A TempBall reaching the bottom is stopped only if it is not in tempBallList.
        var tempBall = ColliderMessage.TriggerCollision2D.gameObject.GetComponent<TempBall>();
        if (tempBall != null && !tempBallList.Contains(tempBall))
        {
            tempBall.rb2D.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Only Ball props act here: each one raises delayAddCount and spawns a temporary ball at pos
    /// plus boxContent's local offset.
    /// </summary>
    public void OnPropTrigger(Prop.PropType pt, Vector3 pos)
    {
        switch (pt)
        {
            case Prop.PropType.Ball:
                delayAddCount++;

                AddTempBall(boxContent.localPosition + pos);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Runs once per volley end. It first waits until every counted ball prop has its temp ball,
    /// then slides them to the launch point for 0.2 seconds and replaces each with a real ball. For
    /// example, 2 props hit gives two AddBall calls and a "+2" tag. It then waits for PropCtrl and
    /// skills to finish before deciding between the next row and game over.
    /// </summary>
    IEnumerator delayAddBall()
    {
        while (delayAddCount > 0)
        {
            // Waits one frame per check.
            yield return 1;
            if (delayAddCount == tempBallList.Count)
            {
                foreach (var tempBall in tempBallList)
                {
                    tempBall.transform.DOLocalMove(shotPosition, 0.2f);
                }
                yield return new WaitForSeconds(0.2f);
                foreach (var tempBall in tempBallList)
                {
                    AddBall(shotPosition);
                    Destroy(tempBall.gameObject);
                }
                PrefabManager.New("AddBallTag").GetComponent<AddBallTag>().Set(transform, shotPosition + Vector2.up * 50, "+" + delayAddCount);
                tempBallList.Clear();
                delayAddCount = 0;

                SoundManager.Play(SoundManager.SoundType.huodeqiu);

            }
        }

        PropCtrl.PropEnd();
        while (!PropCtrl.IsCanDown() || !BallManager.IsSkillComplete())
        {
            yield return 1;
        }
        if (isDropAll)
        {
            yield return new WaitForSeconds(0.2f);
            isDropAll = false;
        }
        //转盘和技能过期
        ExpredToast.BallExpred(BallManager.CheckExpired());
        // Expired prop ids are gathered first and removed afterwards, because PropCtrl.idList is
        // being enumerated. Each expiry toast is followed by a 0.5 second pause.
        if (GameData.IsTestUser)
        {
            if (GameData.GameNumber != 3)
            {
                List<int> removeIdList = new List<int>();
                foreach (var item in PropCtrl.idList)
                {
                    foreach (var i in SkillBallCtrl.Instance.propInfoList)
                    {
                        if (i.Id == item && !i.CanUse)
                        {
                            ExpredToast.PropExpred(item);
                            removeIdList.Add(item);
                            yield return new WaitForSeconds(0.5f);
                            break;
                        }
                    }

                }
                for (int i = 0; i < removeIdList.Count; i++)
                {
                    if (PropCtrl.idList.Contains(removeIdList[i]))
                    {
                        PropCtrl.idList.Remove(removeIdList[i]);
                        if (removeIdList[i] == 4)
                        {
                            Destroy(Ufo);
                        }
                    }
                }
            }
        }

        GameView2.Instance.AccelerateAvailable(false);
        GameView2.Instance.DownAvailable(false);

        shotting = false;
        shotTime = 0;

        flashImage.color = Color.clear;
        flashImage.gameObject.SetActive(false);

        GameView2.Instance.SetRoundActive(true);

        if (combo > Combo)
        {
            Combo = combo;
        }
        combo = 0;
        // The end-of-volley check uses threshold 6, one row lower than the start-of-game check.
        if (!IsDeath())
        {
            if (NewPlayControl.NewPlayer)
            {
                NewPlayControl.Instance.hand.gameObject.SetActive(true);
                NewPlayControl.Instance.OnGuideBallBottomTrigger();
            }
            else
            {
                tfGameAddLineBox();
                if (IsDying())
                {
                    ShowWarning();
                }
            }
        }
        else
        {

            // Game over: stops Update by disabling this behaviour, adds one more row, counts the
            // bricks sharing boxes[0]'s Y and blinks the first that many entries of boxes. The
            // sound plays now and again after 0.4 seconds.
            Debug.Log("game over!");
            RefreshGameTime();
            enabled = false;
            tfGameAddLineBox();
            int lastRow = 0;
            foreach (var item in boxes)
            {
                if (item.Y == boxes[0].Y)
                {
                    lastRow++;
                }
            }

            Siwang();
            Invoke("Siwang", 0.4f);

            for (int i = 0; i < lastRow; i++)
            {
                // Four yoyo loops of 0.2 seconds each, so every brick blinks for 0.8 seconds
                // before the settlement step.
                Tween boxTween = boxes[i].transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.2f).SetLoops(4, LoopType.Yoyo);
                if (i == lastRow - 1)
                {
                    boxTween.OnComplete(() =>
                    {
                        // When passRow is 10, 30, 50 or a multiple of 10 from 70 up, the
                        // settlement view opens 0.5 seconds later. For example, 20 opens it
                        // immediately and 30 opens it after the delay.
                        if (passRow % 10 == 0)
                        {
                            if (passRow >= 70 || passRow == 10 || passRow == 30 || passRow == 50)
                            {
                                Invoke("ShowSettlement", 0.5f);
                            }
                            else
                            {
                                ShowSettlement();
                            }
                        }
                        else
                        {
                            ShowSettlement();
                        }
                    });

                }
            }
        }

    }
    void Siwang()
    {
        SoundManager.Play(SoundManager.SoundType.gameover);
    }
    void ShowSettlement()
    {
        View<GameSettlementView2>.GetInstance();
    }

    /// <summary>
    /// True at exactly 6 rows. Because IsDeath also fires at 6, a warning shown after a new row
    /// means the end of the next volley ends the game unless boxes[0] changes. For example, passRow
    /// 12 with boxes[0].Y 6 gives 6.
    /// </summary>
    bool IsDying()
    {
        if (BoxHeightDelta == 6)
            return true;
        return false;
    }

    public bool IsDeath(bool isSave = false)
    {
        int death = 6;
        if (isSave)
        {
            death = 7;
        }
        if (BoxHeightDelta >= death)
            return true;
        return false;
    }

    /// <summary>
    /// Bombs every brick whose Y is boxes[0].Y, one above it or two above it, then re-enables input
    /// and saves.
    /// </summary>
    public void Revived()
    {

        var minBoxPosY = boxes[0].Y;
        foreach (var item in boxes)
        {
            if (item.Y == minBoxPosY || item.Y == minBoxPosY + 1 || item.Y == minBoxPosY + 2)
            {
                item.Bomb();
            }
        }

        enabled = true;

        StartCoroutine(delaySave());
    }

    /// <summary>
    /// Ends the run: slides the bricks down 50, bombs all of them, and opens settlement 0.5 seconds
    /// later.
    /// </summary>
    public void DoOver()
    {
        Debug.Log("DoOver");
        enabled = false;
        revived = true;
        hasSplitTool = false;
        boxContent.DOLocalMoveY(boxContent.localPosition.y - 50, 0.2f).OnComplete(() =>
        {
            foreach (Box2 item in boxes)
            {
                item.Bomb();
            }
            SoundManager.Play(SoundManager.SoundType.fall);
            Timer.DelayToDo(() =>
            {
                View<GameSettlementView2>.GetInstance();
            }, 0.5f);
        });
    }

    /// <summary>
    /// Re-enables play and counts the revive.
    /// </summary>
    public void DoRevive()
    {
        enabled = true;
        revived = true;
        hasSplitTool = false;

        GameData.ReviveCount++;
        StartCoroutine(delaySave());
    }

    public void AddCombo()
    {
        // Praise depends on combo per ball, using integer division, so balls must not be empty.
        // Each tier fires when the quotient first reaches 4, 8, 12, 16 or 20. With 5 balls, combo
        // 20 gives GOOD and combo 40 gives GREAT.
        int preCount = combo / balls.Count;
        combo++;
        int nowCount = combo / balls.Count;
        if (preCount < 4 && nowCount >= 4)
        {
            SoundManager.Play(SoundManager.SoundType.good1);
            EvaluateTag.Create("GOOD!");
        }
        if (preCount < 8 && nowCount >= 8)
        {
            SoundManager.Play(SoundManager.SoundType.good2);
            EvaluateTag.Create("GREAT!");
        }
        if (preCount < 12 && nowCount >= 12)
        {
            SoundManager.Play(SoundManager.SoundType.good3);
            EvaluateTag.Create("EXCELLENT!");
        }
        if (preCount < 16 && nowCount >= 16)
        {
            SoundManager.Play(SoundManager.SoundType.good4);
            EvaluateTag.Create("AMAZING!");
        }
        if (preCount < 20 && nowCount >= 20)
        {
            SoundManager.Play(SoundManager.SoundType.good5);
            EvaluateTag.Create("UNBELIEVABLE!");
        }
        // The combo tag appears from the second hit onward.
        if (combo > 1)
        {
            ComboTag.Create(combo);
        }

    }

    /// <summary>
    /// Temporary balls join tempBallList only, and delayAddBall later replaces them with real
    /// balls.
    /// </summary>
    public void AddTempBall(Vector3 pos)
    {
        var tempBall = PrefabManager.New("TempBall").GetComponent<TempBall>();
        tempBall.transform.SetParent(ballContent, false);
        tempBall.transform.localPosition = pos;
        tempBallList.Add(tempBall);
    }

    /// <summary>
    /// A new ball is ready at once, so it can be fired with the next shot; the "AddBall" event is
    /// dispatched after the label updates.
    /// </summary>
    public void AddBall(Vector3 pos)
    {
        var ball = BallManager.Create();
        balls.Add(ball);
        readyBalls.Add(ball);

        ball.transform.SetParent(ballContent, false);
        ball.transform.localPosition = pos;
        ball.GetComponent<TrailRenderer>().enabled = false;

        tfGameShowBallNum(true);

        EventCenter.Dispatch("AddBall");
    }

    /// <summary>
    /// Added to balls but not to readyBalls, so shooting stays blocked and the volley stays open
    /// until it is collected at the bottom.
    /// </summary>
    public BaseBall AddSnooker(Vector3 pos)
    {
        var ball = BaseBall.CreateSnooker();
        balls.Add(ball);

        ball.transform.SetParent(ballContent, false);
        ball.transform.localPosition = pos;
        ball.GetComponent<TrailRenderer>().enabled = false;

        return ball;

    }

    /// <summary>
    /// Raising Score also raises GameData.MaxScore when it is exceeded, before SCORE_CHANGE is
    /// dispatched.
    /// </summary>
    public int Score
    {
        get { return score; }
        set
        {
            if (value > GameData.MaxScore)
            {
                GameData.MaxScore = value;
            }
            score = value;
            EventCenter.Dispatch("SCORE_CHANGE");
        }
    }

    //游戏中添加行
    public void tfGameAddLineBox()
    {
        // Builds one new row at Y = passRow and slides everything down one step. Bricks take
        // columns first, then a ball prop, then the chosen PropCtrl prop, then the isProp prop,
        // each from the shuffled column list.
        passRow++;
        EventCenter.Dispatch("PASS_CHANGE", passRow);
        Round = passRow;
        //生成柱子
        var posIndexList = new List<int> { 0, 1, 2, 3, 4, 5, 6 };
        // Swaps each slot with a random slot anywhere in the list, shuffling columns 0 to 6.
        // Taking from the front afterwards uses each column at most once per row.
        for (int i = 0; i < posIndexList.Count; i++)
        {
            var swapIndex = Random.Range(0, posIndexList.Count);
            var temp = posIndexList[i];
            posIndexList[i] = posIndexList[swapIndex];
            posIndexList[swapIndex] = temp;
        }
        if (GameData.IsTestUser)
        {
            BoxC();
        }


        var totalBox = 0;
        // The roll 0 to 99 is passed to BoxCtrl.BoxSin with one of two weight sets, both summing
        // to 100.
        var range = Random.Range(0, 100);
        switch (boxChance)
        {
            case BoxChance.Default:
                totalBox = BoxCtrl.BoxSin(range, 10, 20, 45, 23, 2);//获取总砖块数
                break;

            case BoxChance.BallOrProp:
            case BoxChance.BallOne:
            case BoxChance.BallTwo:
            case BoxChance.BallThree:
                totalBox = BoxCtrl.BoxSin(range, 5, 20, 50, 20, 5);//获取总砖块数
                break;
        }

        var dou = 0;
        var tri = 0;
        DouTri(totalBox, out dou, out tri);

        // Double and triple bricks come out of the total. For example, a total of 4 with 1 double
        // gives one brick at passRow*2 HP and three at passRow HP.
        totalBox = totalBox - dou - tri;
        for (int i = 0; i < tri; i++)
        {
            AddBox(posIndexList[0], passRow * 3, true);//双倍砖块
            posIndexList.RemoveAt(0);
        }

        for (int i = 0; i < dou; i++)
        {
            AddBox(posIndexList[0], passRow * 2, true);//双倍砖块
            posIndexList.RemoveAt(0);
        }
        for (int i = 0; i < totalBox; i++)
        {
            AddBox(posIndexList[0], passRow);
            posIndexList.RemoveAt(0);
        }

        // No ball prop once 100 balls are ready. Theme 0, and other themes with no chosen props,
        // always get one; otherwise it is AddPropChance percent.
        if (readyBalls.Count < 100)//球到达上限不放小球
        {
            if (GameData.lastThemeIndex != 0)
            {
                if (PropCtrl.idList.Count != 0)
                {
                    var chance = Random.Range(0, 100);
                    Debug.Log("随机数：" + chance + "概率：" + AddPropChance);
                    if (chance < AddPropChance)
                    {
                        AddProp(posIndexList[0], Prop.PropType.Ball);
                        posIndexList.RemoveAt(0);
                    }
                }
                else
                {
                    AddProp(posIndexList[0], Prop.PropType.Ball);
                    posIndexList.RemoveAt(0);
                }

            }
            else
            {
                AddProp(posIndexList[0], Prop.PropType.Ball);
                posIndexList.RemoveAt(0);
            }
        }

        if (posIndexList.Count != 0)
        {

            if (PropCtrl.IsAddProp())
            {
                // Bomb and Poison props must sit next to a brick that shares the Y of boxes' last
                // entry, at X+1 or otherwise X-1. If no such column is free, no prop is added.
                if (PropCtrl.PropType() == Prop.PropType.Bomb || PropCtrl.PropType() == Prop.PropType.Poison)
                {
                    int tempIndex = -1;
                    for (int i = boxes.Count - 1; i >= 0; i--)
                    {
                        if (boxes[i].Y == boxes[boxes.Count - 1].Y)
                        {
                            if (posIndexList.Contains(boxes[i].X + 1))
                            {
                                tempIndex = boxes[i].X + 1;
                                break;
                            }
                            if (posIndexList.Contains(boxes[i].X - 1))
                            {
                                tempIndex = boxes[i].X - 1;
                                break;
                            }
                        }

                    }
                    if (tempIndex != -1)
                    {
                        AddProp(tempIndex, PropCtrl.PropType());
                        posIndexList.Remove(tempIndex);
                    }
                }
                else
                {
                    AddProp(posIndexList[0], PropCtrl.PropType());
                    posIndexList.RemoveAt(0);
                }
            }
        }


        if (posIndexList.Count != 0)
        {
            if (isProp)
            {
                AddProp(posIndexList[0], pt);
            }
        }


        // New rows are placed at local y SpacingY*(4+passRow) while the container slides to
        // -SpacingY*passRow. Each new row therefore lands at y 400 after the slide, and older rows
        // move 100 lower per round. StartGame restores the same offset from a save.
        boxContent.DOLocalMoveY(boxContent.localPosition.y - SpacingY, 0.5f).OnComplete(() =>
        {
            PropCtrl.Luck();
            // After the slide, a UFO prop found by its clone name is sped up.
            if (GameObject.Find("PropUFO(Clone)") != null)
            {
               GameObject.Find("PropUFO(Clone)").GetComponent<Prop>().UfoSpeed();
            }
            

        });
        // Every brick steps its colour on each new row.
        foreach (var item in boxes)
        {
            item.ColorDown();
        }

        foreach (var item in props)
        {
            if (item.propType != Prop.PropType.UFO)
            {
                // For example, with passRow 10 a prop from row 2 is 8 rows old and fades; UFO
                // props are never aged out.
                if (passRow - item.Y > 7 || item.hitCount > 0)//超出视野的道具删除
                {
                    item.FadeOut();
                }
            }
        }

        propContent.transform.SetAsLastSibling();
        // Saving waits one frame; see delaySave.
        StartCoroutine(delaySave());
    }

    /// <summary>
    /// Each of the sin bricks rolls 0 to 99. If id 4 is among the chosen props, rolls below 25 make
    /// a double and 25 to 34 a triple. Otherwise, including when no prop is chosen, below 20 makes
    /// a double and 20 to 24 a triple. dou + tri never exceeds sin.
    /// </summary>
    void DouTri(int sin, out int dou, out int tri)
    {
        dou = 0;
        tri = 0;
        bool isHave = false;
        if (PropCtrl.idList.Count != 0)
        {
            for (int i = 0; i < PropCtrl.idList.Count; i++)
            {
                if (PropCtrl.idList[i] == 4)
                {
                    isHave = true;
                }
            }
            if (isHave)
            {
                for (int i = 0; i < sin; i++)
                {
                    var chance = Random.Range(0, 100);
                    if (chance < 25)
                    {
                        dou += 1;
                    }
                    else if (chance < 35)
                    {
                        tri += 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < sin; i++)
                {
                    var chance = Random.Range(0, 100);
                    if (chance < 20)
                    {
                        dou += 1;
                    }
                    else if (chance < 25)
                    {
                        tri += 1;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < sin; i++)
            {
                var chance = Random.Range(0, 100);
                if (chance < 20)
                {
                    dou += 1;
                }
                else if (chance < 25)
                {
                    tri += 1;
                }
            }
        }
    }
    /// <summary>
    /// Fixed first row: HP 3 bricks at columns 1, 2 and 4 with a Bomb prop at column 3. Bricks do
    /// not change colour and props are not aged here.
    /// </summary>
    public void tfGameGuideProp()
    {
        passRow++;
        Round = passRow;
        EventCenter.Dispatch("PASS_CHANGE", passRow);
        //下落1行
        AddBox(1, 3, false, "Box2");
        AddBox(2, 3, false, "Box2");

        AddProp(3, Prop.PropType.Bomb);
        AddBox(4, 3, false, "Box2");
        propContent.transform.SetAsLastSibling();
        StartCoroutine(delaySave());
        boxContent.DOLocalMoveY(boxContent.localPosition.y - SpacingY, 0.5f);
    }
    /// <summary>
    /// Guide rows. Steps 1 and 2 block input through NewPlayControl.isShowFade until their target
    /// fades in, then show the pointing hand. Any other step adds two plain bricks and hides the
    /// hand.
    /// </summary>
    public void tfGameAddGuideLine(int step)
    {
        passRow++;
        Round = passRow;
        EventCenter.Dispatch("PASS_CHANGE", passRow);
        if (step == 1)
        {
            NewPlayControl.isShowFade = true;
            var box = AddBox(3, 1, false, "Box2", true);
            NewPlayControl.Instance.aims = box.gameObject;
            box.DOBoxFade(() =>
            {
                NewPlayControl.isShowFade = false;
                NewPlayControl.Instance.hand.gameObject.SetActive(true);
            });

        }
        else if (step == 2)
        {
            NewPlayControl.isShowFade = true;
            AddBox(1, 2);
            var prop = AddProp(3, Prop.PropType.Ball, true);
            NewPlayControl.Instance.aims = prop.gameObject;
            prop.DOBoxFade(() =>
            {
                NewPlayControl.isShowFade = false;
                NewPlayControl.Instance.hand.gameObject.SetActive(true);
            });
        }
        else
        {
            AddBox(1, 3);
            AddBox(4, 6);
            NewPlayControl.Instance.hand.gameObject.SetActive(false);
        }

        boxContent.DOLocalMoveY(boxContent.localPosition.y - SpacingY, 0.5f);
        foreach (var item in boxes)
        {
            item.ColorDown();
        }

        foreach (var item in props)
        {
            if (passRow - item.Y > 7 || item.hitCount > 0)//超出视野的道具删除
            {
                item.FadeOut();
            }
        }

        propContent.transform.SetAsLastSibling();
        StartCoroutine(delaySave());
    }

    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="pos">道具X之前的数</param>
    public Prop AddProp(int pos, Prop.PropType pt, bool guide = false)
    {
        // Props on the board use the same placement as bricks. For example, passRow 3 and pos 5
        // with widthRate 1 give local (-200, 700). A UFO gets no X or Y, is parented to this
        // transform and is remembered in Ufo.
        var prop = Prop.Create(pt);

        SoundManager.Play(SoundManager.SoundType.Aprop);

        if (pt != Prop.PropType.UFO)
        {
            prop.transform.SetParent(propContent, false);//道具
            prop.transform.localPosition = (Vector3.up * SpacingY * (4 + passRow)) + (Vector3.right * SpacingX * widthRate * (3 - pos));
            prop.X = pos;
            prop.Y = passRow;
            prop.isGuide = guide;
        }
        else
        {
            Ufo = prop.gameObject;
            prop.transform.SetParent(transform, false);//道具
        }

        return prop;

    }


    /// <summary>
    /// 添加块
    /// </summary>
    /// <param name="pos">砖块X之前的数</param>
    public Box2 AddBox(int pos, int hp, bool dou = false, string name = null, bool guide = false, string color = null)
    {
        // With no name given, Random.Range(0, 10) < 2 picks a "Box3-n" prefab 2 times in 10, with
        // n from 1 to 4 (the upper bound of 5 is exclusive).
        if (name == null)
        {
            name = "Box2";
            if (Random.Range(0, 10) < 2)
            {
                name = "Box3-" + Random.Range(1, 5);
            }
        }

        var box = PrefabManager.New(name).GetComponent<Box2>();
        box.transform.SetParent(boxContent, false);//砖块
        box.transform.localPosition = new Vector3((SpacingX * widthRate) * (3 - pos), SpacingY * (4 + passRow), 0);
        box.X = pos;
        box.Y = passRow;
        box.SetHP(hp, passRow);
        box.isGuide = guide;
        // box.color is captured before the optional hex colour below, so it keeps the prefab's
        // colour.
        box.color = box.transform.GetChild(0).GetComponent<Image>().color;
        if (dou)//双倍砖块
        {
            var image = box.gameObject.GetComponent<Image>();
            switch (name)
            {
                default:
                    image.overrideSprite = SpriteManager.Load("bbt/unit/BBT_Fangkuai2");
                    break;
                case "Box3-1":
                    image.overrideSprite = SpriteManager.Load("bbt/unit/BBT_Sanjiao5");
                    break;
                case "Box3-2":
                    image.overrideSprite = SpriteManager.Load("bbt/unit/BBT_Sanjiao6");
                    break;
                case "Box3-3":
                    image.overrideSprite = SpriteManager.Load("bbt/unit/BBT_Sanjiao7");
                    break;
                case "Box3-4":
                    image.overrideSprite = SpriteManager.Load("bbt/unit/BBT_Sanjiao8");
                    break;
            }

        }
        if (color != null)
        {
            box.transform.GetChild(0).GetComponent<Image>().color = GameData.H2C(color);
        }

        return box;
    }
    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so saving one frame later stores the
    /// board after this frame's removals.
    /// </summary>
    IEnumerator delaySave()
    {
        yield return 1;
        GameData.SaveGameProgress();
    }

    /// <summary>
    /// Rows between the newest row and boxes[0].Y, or 0 with no bricks. For example, passRow 10
    /// with boxes[0].Y 5 gives 5.
    /// </summary>
    public int BoxHeightDelta
    {
        get
        {
            if (boxes.Count > 0)
            {
                return passRow - boxes[0].Y;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Inverse of the vertical placement, rounding half away from zero. For example, y 700 gives
    /// 7.5, truncated to 7, minus 4 gives row 3.
    /// </summary>
    public static int Pos2Row(Vector2 pos)
    {
        return (int)((pos.y) / SpacingY + (pos.y > 0 ? 0.5f : -0.5f)) - 4;
    }
    /// <summary>
    /// Inverse of the column placement. For example, x -200 with widthRate 1 gives -2.5, truncated
    /// to -2, and 3 - (-2) = 5.
    /// </summary>
    public static int Pos2Col(Vector2 pos)
    {
        return (3 - (int)((pos.x / SpacingX) / widthRate + (pos.x > 0 ? 0.5f : -0.5f)));
    }

    public void Scatter(Ball2 ball)
    {
        // Keeps the ball's speed but points it within 30 degrees either side of straight up, since
        // (Random.value - 0.5) * 60 lies between -30 and 30.
        ball.rb2D.velocity = Quaternion.Euler(0, 0, (Random.value - 0.5f) * 60) * Vector2.up * ball.rb2D.velocity.magnitude;
    }

    public void PopUp(Ball2 ball)
    {
        ball.ballImage.color = Color.green;
        ball.popUp = true;
    }

    public void Split(Ball2 ball, Prop prop)
    {
    }

    public void tfGameRandomColorList()//随机颜色
    {
        //把砖块颜色的index打乱
        var origin = new int[4];
        // Draws until four distinct values from 0 to 3 are found; a repeat decrements i so the
        // same slot is drawn again.
        for (int i = 0; i < origin.Length; i++)
        {
            var ran = Random.Range(0, 4);
            //排重
            var repeat = 0;
            for (int j = 0; j < i; j++)
            {
                if (origin[j] == ran)
                {
                    repeat++;
                }
            }
            if (repeat == 0)
            {
                origin[i] = ran;
            }
            else
            {
                i--;
            }
        }


        // The new array holds the same inner colour arrays as before, only in a shuffled order,
        // and it has exactly four entries.
        var copyList = new Color[4][];

        for (int i = 0; i < 4; i++)
        {
            copyList[i] = Box2.GradeColorList[origin[i]];
        }

        Box2.GradeColorList = copyList;
    }
    /// <summary>
    /// Calls SetActive only when the state actually changes.
    /// </summary>
    void SetActive(GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Spreads single-coin increments evenly over totalTime, with the first one immediate. For
    /// example, totalTime 1 and CoinCount 4 add coins at 0, 0.25, 0.5 and 0.75 seconds.
    /// </summary>
    public void ChangeCoin(float totalTime, int CoinCount)
    {
        float oneTime = totalTime / CoinCount;
        float interval = 0;
        for (int i = 0; i < CoinCount; i++)
        {
            StartCoroutine(ChangeCoin(1, interval));
            interval += oneTime;
        }


    }

    /// <summary>
    /// Each delayed increment dispatches COIN_CHANGE with the new total.
    /// </summary>
    IEnumerator ChangeCoin(int num, float time)
    {
        yield return new WaitForSeconds(time);
        GameData.Coin += num;
        EventCenter.Dispatch("COIN_CHANGE", GameData.Coin);
    }

    void Expred()
    {
        int num = 0;
        if (PropCtrl.idList.Count != 0)
        {
            for (int i = 0; i < PropCtrl.idList.Count; i++)
            {
                if (!SkillBallCtrl.Instance.propInfoList[PropCtrl.idList[i]].CanUse)
                {
                    num++;
                }
            }
        }


    }

}
