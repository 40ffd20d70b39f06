// Stand-in for the Umeng analytics SDK: Analytics and GA calls only log themselves; JSONNode parses
// and prints JSON through System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause()
        {
            Debug.Log("Umeng.Analytics.onPause");
        }

        public static void onResume()
        {
            Debug.Log("Umeng.Analytics.onResume");
        }

        public static void onKillProcess()
        {
            Debug.Log("Umeng.Analytics.onKillProcess");
        }
    }

    /// <summary>
    /// These calls only log here, so no level events reach Umeng's analytics.
    /// </summary>
    public static class GA
    {
        public static void StartLevel(string p_level)
        {
            Debug.Log("Umeng.GA.StartLevel " + p_level);
        }

        public static void FinishLevel(string p_level)
        {
            Debug.Log("Umeng.GA.FinishLevel " + p_level);
        }

        public static void FailLevel(string p_level)
        {
            Debug.Log("Umeng.GA.FailLevel " + p_level);
        }
    }

    public class JSONNode
    {
        private JsonNode _node;

        public static JSONNode Parse(string p_json)
        {
            return new JSONNode { _node = JsonNode.Parse(p_json) };
        }

        public override string ToString()
        {
            return _node == null ? "null" : _node.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }
    }
}
