// Stand-in for the Facebook SDK (Facebook.Unity): no Facebook service is reached. Init succeeds,
// login signs in the local test account FB.testAccount (or fails when it refuses, or there is
// none), and the graph API answers "/me" with the fields the query asks for, from that account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    /// <summary>
    /// The account that the stand-in signs in; acceptsLogin false makes the login fail as a
    /// cancelled dialog does.
    /// </summary>
    public class TestAccount
    {
        public string id = "10000001";
        public string firstName = "Test";
        public string lastName = "Player";
        public string pictureUrl = "https://graph.facebook.example/10000001/picture";
        public bool acceptsLogin = true;
    }

    public static class FB
    {
        private sealed class Result : ILoginResult, IGraphResult
        {
            public string Error { get; set; }
            public string RawResult { get; set; }
            public bool Cancelled { get; set; }
            public AccessToken AccessToken { get; set; }
        }

        public static TestAccount testAccount = new TestAccount();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var result = new Result();
            if (testAccount == null || !testAccount.acceptsLogin)
            {
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else
            {
                // The token is a random string made here, not one issued by Facebook, so it is of
                // no use against the real Graph API.
                AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), testAccount.id);
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = JsonSerializer.Serialize(new { access_token = result.AccessToken.TokenString, user_id = testAccount.id });
            }
            // The callback runs before this method returns, while the Facebook SDK calls it later,
            // once the login dialog has closed.
            if (callback != null)
                callback(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var result = new Result();
            var parts = query.Split('?');
            if (!IsLoggedIn)
                result.Error = "An active access token must be used to query information about the current user.";
            else if (parts[0] != "/me")
                result.Error = "Unsupported request " + parts[0];
            else
            {
                // With no fields= part only the id comes back, while the Graph API's default
                // answer for /me also includes name; requested fields that this map lacks are
                // dropped without an error.
                var fields = parts.Length > 1 && parts[1].StartsWith("fields=") ? parts[1].Substring(7).Split(',') : new[] { "id" };
                var account = new Dictionary<string, object>
                {
                    { "id", testAccount.id },
                    { "first_name", testAccount.firstName },
                    { "last_name", testAccount.lastName },
                    { "picture", new { data = new { url = testAccount.pictureUrl } } }
                };
                result.RawResult = JsonSerializer.Serialize(fields.Where(account.ContainsKey).ToDictionary(f => f, f => account[f]));
            }
            if (callback != null)
                callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }
    }
}
