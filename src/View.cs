/*
 * Generic base for prefab-backed views: each T gets its own static Current, a prefab path built as
 * "View/" plus the type name, and an Info for re-creating it. Create loads the prefab through
 * PrefabManager. Awake sets Current and parents the view under MyCanvas.Main, and Start records it
 * in the canvas history and view stack.
 */
using UnityEngine;

public class View<T> : BaseView where T : class
{
    public new static T Current = null;
    /// <summary>
    /// Static fields exist once per closed generic type, so each view class has its own Path, Info
    /// and Current.
    /// </summary>
    protected static string Path = "View/" + typeof(T).Name;
    public new static ViewInfo Info = new ViewInfo(Path, Create, null);

    protected void OnDestroy()
    {
        Current = null;
    }

    protected void Awake()
    {
        base.Awake();
        Current = GetComponent<T>();
        // Passing false keeps the prefab's local layout instead of preserving its world position.
        transform.SetParent(MyCanvas.Main.transform, false);
    }

    protected void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            AppUtils.Instance.Log("切出游戏");
            Analysis.LogGameSwitchEvent();
        }
    }

    protected void Start()
    {
        MyCanvas.Main.Histroy.Push(new ViewInfo(Path, Create, this));
        MyCanvas.Main.Views.Push(this);
    }

    /// <summary>
    /// Relies on Awake running during instantiation, which happens when the prefab is active, so
    /// Current is already set when it is returned.
    /// </summary>
    public static T GetInstance()
    {
        Create();
        return Current;
    }

    protected static void Create()
    {
        PrefabManager.New(Path);
    }

}
