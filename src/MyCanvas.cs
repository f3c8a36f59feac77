/*
 * Drives the app's single UI canvas. On wake it sets frame rate and screen behaviour; on start it
 * enters the main menu and wires crash reporting, debug buttons and the back key. After that it
 * runs a navigation stack of open views. Views holds the live view objects and Histroy the
 * matching ViewInfo entries, both newest-first at index 0 through StackList, so each pop removes
 * one entry from each list. Navigation calls destroy view objects at once with DestroyImmediate
 * and then call debug, which records the current view name and history paths one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MyCanvas:MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach the canvas statically.
    /// </summary>
    public static MyCanvas Main;
    public float ScaleX
    {
        get { return transform.lossyScale.x; }
    }
    public float ScaleY
    {
        get { return transform.lossyScale.y; }
    }

    // Use this for initialization
    void Awake()
    {
        Main = this;
        Application.targetFrameRate = 50;
        Application.runInBackground = true;
        // -1 is SleepTimeout.NeverSleep, which keeps the screen on while the app also keeps
        // running when unfocused.
        Screen.sleepTimeout = -1;
        //加锁
        ProtectImage.Add();
    }

    IEnumerator Start()
    {
        gameObject.AddComponent<SkillBallCtrl>();
        IntoView(View<MainMenuView>.Info);
        yield return 1;
        // Waits one frame after the main menu is requested before releasing the ProtectImage hold
        // taken in Awake.
        ProtectImage.Sub();
        
        //bugly初始配置
        BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogError);//设置日志记录阈值
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");//初始化SDK
        BuglyAgent.EnableExceptionHandler();//启用异常捕获
        
        //WebImageManager添加
        gameObject.AddComponent<WebImageManager>();
        // These debug buttons switch the IsTestUser preference between 1 and 0.
        DebugTool.AddButton("A用户", () => {
            PlayerPrefs.SetInt("IsTestUser", 1);
        });
        DebugTool.AddButton("B用户", () => {
            PlayerPrefs.SetInt("IsTestUser", 0);
        });
        //安卓返回事件
        gameObject.AddComponent<EscapeManager>();
        EscapeManager.AddEscape(() =>
        {
            AppUtils.Instance.Quit();
        });
        Analysis.CheckBackupGameTime();
        SkillBallGuideCtrl.InitEventListener();
    }

    public StackList<ViewInfo> Histroy = new StackList<ViewInfo>();
    public StackList<BaseView> Views = new StackList<BaseView>();

    public string CurrentViewName
    {
        get
        {
            if (Views.Count > 0 && Views.Peek()!=null)
                return Views.Peek().name;
            return string.Empty;
        }
    }

    public BaseView CurrentView
    {
        get
        {
            if (Views.Count > 0 && Views.Peek() != null)
                return Views.Peek();
            return null;
        }
    }

    public void RefreshCurrentView()
    {
        // Keeps the top history entry before RemoveCurrentView pops it, then asks that entry to
        // build its view again.
        var v = Histroy.Peek();
        RemoveCurrentView();
        v.GetInstance();

        debug();
    }

    public void CloseCurrentView()
    {
        if (Views.Count > 0 && Views.Peek() != null)
            DestroyImmediate(Views.Peek().gameObject);
        debug();
    }

    /// <summary>
    /// Removes a view from any depth, not just the top; only the first history entry whose view
    /// equals it is dropped.
    /// </summary>
    public void RemoveView(BaseView view)
    {
        DestroyImmediate(view.gameObject);
        Views.Remove(view);
        for(int i= 0;i<Histroy.Count;i++)
        {
            if(Histroy[i].view.Equals(view))
            {
                Histroy.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Pops both lists together even when the top view object is already destroyed (null), so Views
    /// and Histroy stay aligned; on an empty stack it does nothing.
    /// </summary>
    public void RemoveCurrentView()
    {
        if (Views.Count > 0)
        {
            if (Views.Peek() != null)
                DestroyImmediate(Views.Peek().gameObject);
            Views.Pop();
            Histroy.Pop();
        }
        debug();
    }

    public void ReturnLastView(int step = 1)
    {
        for (int i = 0; i < step; i++)
        {
            RemoveCurrentView();
        }
        // A null top after popping means that view's object was destroyed, so it is rebuilt from
        // history. Peek throws on an empty list, so step must leave at least one view.
        if (Views.Peek() == null)
        {
            RefreshCurrentView();
        }
        debug();
    }

    public void IntoView(ViewInfo info)
    {

        info.GetInstance();

        debug();
    }

    public void ReturnRoot()
    {
        // Pops until only the root entry is left, then rebuilds the root.
        while (Histroy.Count > 1)
            RemoveCurrentView();

        RefreshCurrentView();
    }

    public void ReturnTo(ViewInfo info)
    {
        // Index 0 is the top, so the index of info equals the number of views to pop. For history
        // [C, B, A] and info A, i is 2 and C and B are removed. Entries are matched by reference,
        // and nothing happens if info is absent.
        for (int i = 0; i < Histroy.Count; i++)
        {
            if (Histroy[i] == info)
            {
                ReturnLastView(i);
                break;
            }
        }
    }

    public string debugCurrent;
    public List<string> debugHistroy;
    public void debug()
    {
        StartCoroutine(waitRefresh());
    }

    IEnumerator waitRefresh()
    {
        // Waits one frame so that views created or destroyed this frame are settled before the
        // snapshot.
        yield return 1;
        debugCurrent = CurrentViewName;
        debugHistroy = new List<string>();
        foreach (var v in Histroy)
            debugHistroy.Add(v.Path);
    }

    public void SetScaleFactorMatchWidth()
    {
        // Scales the canvas so a 750-pixel-wide layout fills the screen width; a 1080-pixel-wide
        // screen gives 1.44.
        this.gameObject.GetComponent<Canvas>().scaleFactor = this.gameObject.GetComponent<Canvas>().pixelRect.width / 750f;
    }
    
    public void SetScaleFactorMatchHeight()
    {
        // Does the same for a 1334-pixel layout height; a 1920-pixel-high screen gives about 1.44.
        this.gameObject.GetComponent<Canvas>().scaleFactor = this.gameObject.GetComponent<Canvas>().pixelRect.height / 1334f;

    }
    GameObject ufo;
}
/// <summary>
/// Stack list.
/// 带有Push和Peek的List
/// </summary>
public class StackList<T> : List<T>
{
    /// <summary>
    /// Index 0 is the top of the stack, so Push inserts there and Peek and Pop read there; on an
    /// empty list Peek and Pop throw ArgumentOutOfRangeException.
    /// </summary>
    public void Push(T obj)
    {
        Insert(0, obj);
    }

    public T Peek()
    {
        return this[0];
    }

    public T Pop()
    {
        T ret = this[0];
        RemoveAt(0);
        return ret;
    }
}
