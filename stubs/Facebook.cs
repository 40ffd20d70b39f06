// Stand-in for the Facebook SDK: Init runs its callback, the app link is empty and nobody is logged in.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    internal class Result : IAppLinkResult, ILoginResult
    {
        public string RawResult { get { return "{}"; } }
        public string Url { get { return ""; } }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get { return null; } }
        public string UserId { get { return ""; } }
    }

    public static class FB
    {
        public static string AppId { get { return ""; } }
        public static string GraphApiVersion { get { return ""; } }
        public static bool IsLoggedIn { get { return false; } }

        /// <summary>
        /// Runs p_onInit at once and throws when it is null, while the SDK's FB.Init finishes later
        /// and accepts a null callback.
        /// </summary>
        public static void Init(InitDelegate p_onInit, HideUnityDelegate p_onHide)
        {
            Debug.Log("FB.Init");
            p_onInit();
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> p_callback)
        {
            Debug.Log("FB.GetAppLink");
            p_callback(new Result());
        }

        /// <summary>
        /// No dialog opens and nobody logs in here, so IsLoggedIn stays false.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> p_permissions, FacebookDelegate<ILoginResult> p_callback)
        {
            Debug.Log("FB.LogInWithReadPermissions " + string.Join(",", p_permissions));
            p_callback(new Result());
        }
    }
}
