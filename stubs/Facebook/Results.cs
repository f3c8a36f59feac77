// Plain stand-in for the Facebook SDK for Unity (Facebook.Unity): the result types handed to FB callbacks; no Facebook account can be had here.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, DELETE }

    /// <summary>What every FB callback receives. A failure has Error set (or Cancelled true) and no RawResult.</summary>
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        /// <summary>The JSON answer; null on failure or cancel.</summary>
        string RawResult { get; }
        /// <summary>RawResult parsed: nested objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;. Empty on failure.</summary>
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { }

    /// <summary>The signed-in user's token.</summary>
    public sealed class AccessToken
    {
        public string TokenString { get; internal set; }
    }

    internal sealed class Result : ILoginResult, IAppRequestResult, IShareResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }

        internal static Result Ok(Dictionary<string, object> answer) =>
            new Result { ResultDictionary = answer, RawResult = JsonConvert.SerializeObject(answer) };
        internal static Result Fail(string error) => new Result { Error = error };

        public override string ToString() =>
            Error != null ? "Error: " + Error : Cancelled ? "Cancelled" : "Result: " + RawResult;
    }
}
