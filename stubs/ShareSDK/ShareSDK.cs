// Stand-in for the ShareSDK Unity plugin (namespace cn.sharesdk.unity3d): the ShareSDK component, ShareContent,
// PlatformType, ResponseState and MiniJSON.jsonEncode. There is no phone: the share editor logs the share and reports
// ShareSDK.NextResult (a stand-in extra that a typed command sets) to shareHandler.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, WeChatMoments }

    public enum ResponseState { Success, Fail, Cancel }

    public class ShareContent
    {
        readonly Hashtable content = new Hashtable();
        public void SetTitle(string title) => content["title"] = title;
        public void SetUrl(string url) => content["url"] = url;
        public void SetImageUrl(string imageUrl) => content["imageUrl"] = imageUrl;
        internal Hashtable GetContent() => content;
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;
        public EventHandler authHandler;
        public EventHandler showUserHandler;

        /// <summary>Stand-in extra: the outcome the next share reports.</summary>
        public static ResponseState NextResult = ResponseState.Success;

        int reqID;

        /// <summary>Shares the content to the platform and reports NextResult to shareHandler; returns the request id.</summary>
        public int ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            // Unlike the real plugin, which opens the native share editor and reports the outcome
            // later through a callback, this stub calls shareHandler synchronously with NextResult
            // before returning, so the handler runs before the caller has the returned id; a Fail
            // outcome always carries error_code -1 and a Cancel outcome an empty table.
            var id = ++reqID;
            Debug.Log("ShareSDK: share to " + platform + " " + MiniJSON.jsonEncode(content.GetContent()) + " -> " + NextResult);
            var data = NextResult == ResponseState.Success ? content.GetContent()
                : NextResult == ResponseState.Fail ? new Hashtable { ["error_code"] = -1, ["error_msg"] = "share failed" } : new Hashtable();
            shareHandler?.Invoke(id, NextResult, platform, data);
            return id;
        }
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            var sb = new StringBuilder();
            Encode(json, sb);
            return sb.ToString();
        }

        static void Encode(object value, StringBuilder sb)
        {
            switch (value)
            {
                case null: sb.Append("null"); break;
                case string s:
                    sb.Append('"');
                    foreach (var c in s)
                        sb.Append(c switch { '"' => "\\\"", '\\' => "\\\\", '\n' => "\\n", '\r' => "\\r", '\t' => "\\t", _ => c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString() });
                    sb.Append('"'); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case IDictionary d:
                    sb.Append('{');
                    var first = true;
                    foreach (var k in d.Keys.Cast<object>().OrderBy(x => x.ToString(), StringComparer.Ordinal)) // keys sorted: a repeatable text
                    { if (!first) sb.Append(','); first = false; Encode(k.ToString(), sb); sb.Append(':'); Encode(d[k], sb); }
                    sb.Append('}'); break;
                case IEnumerable list:
                    sb.Append('[');
                    var firstItem = true;
                    foreach (var item in list) { if (!firstItem) sb.Append(','); firstItem = false; Encode(item, sb); }
                    sb.Append(']'); break;
                case IFormattable f when value.GetType().IsPrimitive || value is decimal: sb.Append(f.ToString(null, CultureInfo.InvariantCulture)); break;
                default: Encode(value.ToString(), sb); break;
            }
        }
    }
}
