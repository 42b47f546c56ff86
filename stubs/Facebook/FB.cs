// Stand-in for the Facebook SDK (Facebook.Unity): nobody is logged in, so Graph API calls and app requests answer
// with an error through the callback. IsLoggedIn is a plain field a test may set; then the Graph API answers with
// no data (no friends) and app requests are kept in SentRequests. A login asks nobody and answers with that error.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    internal sealed class Result : IGraphResult, IAppRequestResult, ILoginResult
    {
        public bool Cancelled { get; }
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public static class FB
    {
        public static bool IsLoggedIn;
        public static readonly List<KeyValuePair<string, List<string>>> SentRequests = new List<KeyValuePair<string, List<string>>>();

        private static Result Answer(Dictionary<string, object> data)
        {
            return IsLoggedIn ? new Result { ResultDictionary = data } : new Result { Error = "Not logged in to Facebook", ResultDictionary = new Dictionary<string, object>() };
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // The query and method are ignored, and every answer holds just an empty data list,
            // where the Graph API returns the fields asked for.
            Result result = Answer(new Dictionary<string, object> { { "data", new List<object>() } });
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
            {
                callback(Answer(new Dictionary<string, object>()));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Result result = Answer(new Dictionary<string, object> { { "to", new List<object>(to ?? new string[0]) } });
            if (result.Error == null)
            {
                SentRequests.Add(new KeyValuePair<string, List<string>>(message, new List<string>(to ?? new string[0])));
            }
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
