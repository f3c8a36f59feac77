/*
 * Records a view's prefab path, a creation delegate and optionally the live view, so GetInstance
 * can re-create the view.
 */
using UnityEngine;

public class ViewInfo
{
    public string Path;
    private System.Action createMethod;
    public BaseView view;
    public ViewInfo(string path, System.Action  create, BaseView obj = null)
    {
        this.Path = path;
        this.createMethod = create;
        this.view = obj;
    }

    /// <summary>
    /// Does nothing when no creation delegate was supplied.
    /// </summary>
    public void GetInstance()
    {
        if (this.createMethod != null)
        {
            this.createMethod();
        }
    }
}
