// Plain stand-in for the Facebook SDK for Unity (Facebook.Unity): the result types handed to FB callbacks; no Facebook account can be had here.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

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
    public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IGraphResult : IResult { }

    /// <summary>The signed-in user's token; CurrentAccessToken is null while nobody is signed in.</summary>
    public sealed class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    internal sealed class Result : ILoginResult, IAppRequestResult, IShareResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
        public string PostId { get; set; }

        internal static Result Ok(Dictionary<string, object> answer) =>
            new Result { ResultDictionary = answer, RawResult = JsonConvert.SerializeObject(answer) };
        internal static Result Fail(string error) => new Result { Error = error };

        public override string ToString() =>
            Error != null ? "Error: " + Error : Cancelled ? "Cancelled" : "Result: " + RawResult;
    }
}
