using UnityEngine;

/// <summary>
/// Base of every screen. View&lt;T&gt; hides Current and Info with statics of its own for each T.
/// </summary>
public class BaseView : MonoBehaviour
{
    public static BaseView Current = null;
    public static ViewInfo Info = null;

    protected void Awake()
    {
        Current = this;
    }

    public virtual void Refresh()
    {
    }

    public virtual void ReturnLastView()
    {
        MyCanvas.Main.ReturnLastView();
    }
}
