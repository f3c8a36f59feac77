// Stand-ins for Unity's Android bridge and WWW. AndroidJavaClass and AndroidJavaObject do nothing
// and answer default values (Android is never the platform here). WWW reads file:// URLs and
// http(s):// through HttpClient, and is done when the read has finished.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default(T);
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default(T);
        public T GetStatic<T>(string fieldName) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class WWW
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (bytes == null || !t.LoadImage(bytes)) return null;
                return t;
            }
        }

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                try { bytes = System.IO.File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) { error = e.Message; }
                isDone = true;
            }
            else
            {
                var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                client.GetByteArrayAsync(url).ContinueWith(t =>
                {
                    if (t.IsFaulted) error = t.Exception.GetBaseException().Message; else bytes = t.Result;
                    isDone = true;
                });
            }
        }

        public void Dispose() { }
    }
}
