using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace ClientWPF.ViewModels.Message
{
    /// <summary>
    /// The plain pages of the WebView2 views. A click on an element with data-a
    /// comes back as (action, data-id, text of the data-in box, or the checked values).
    /// </summary>
    public static class MessagePage
    {
        public static void Show(WebView2 browser, string body, string script = "")
        {
            string html = "<!DOCTYPE html><html><head><meta charset='utf-8'>"
                + "<style>body{font-family:Segoe UI,sans-serif;font-size:13px}.row{border-bottom:1px solid #ddd;padding:6px}.muted{color:#888}[data-a]{cursor:pointer}textarea{width:100%}</style></head><body>"
                + body + "<script>document.addEventListener('click',function(e){var t=e.target.closest('[data-a]');if(!t)return;var i=t.dataset.in;"
                + "var text=i=='checked'?Array.from(document.querySelectorAll('input:checked')).map(function(c){return c.value}).join(','):i?document.getElementById(i).value:'';"
                + "window.chrome.webview.postMessage({a:t.dataset.a,id:t.dataset.id||'',text:text});});" + script + "</script></body></html>";
            Application.Current.Dispatcher.Invoke(() => browser?.NavigateToString(html));
        }

        public static void OnClick(WebView2 browser, Action<string, string, string> handler)
        {
            browser.WebMessageReceived += (s, e) =>
            {
                var m = JsonConvert.DeserializeObject<Dictionary<string, string>>(e.WebMessageAsJson);
                handler(m["a"], m["id"], m["text"]);
            };
        }

        public static string Text(string s) => WebUtility.HtmlEncode(s ?? "");

        /// <summary>
        /// Typed text as message markup; blank text gives "".
        /// </summary>
        public static string Markup(string text) => string.IsNullOrWhiteSpace(text) ? "" : "<p>" + Text(text.Trim()).Replace("\n", "<br>") + "</p>";

        public static string Plain(string markup) => WebUtility.HtmlDecode(Regex.Replace((markup ?? "").Replace("<br>", "\n").Replace("</p><p>", "\n"), "<.*?>", "")).Trim();

        public static string Button(string action, string id, string label, string input = null) =>
            $"<button data-a='{action}' data-id='{Text(id)}'{(input == null ? "" : $" data-in='{input}'")}>{Text(label)}</button>";

        public static string Box(string id, string value = "") => $"<textarea id='{id}' rows='2'>{Text(value)}</textarea>";

        /// <summary>
        /// One row per post, oldest first as given; extra adds what a row of the caller's view has
        /// after the post (its tags, its edit box).
        /// </summary>
        public static string Posts(IEnumerable<ThreadDetailsModel> posts, Func<ThreadDetail, int, string> extra = null)
        {
            var html = new StringBuilder();
            int i = 0;
            foreach (var p in posts)
            {
                var d = p.ThreadDetail;
                html.Append($"<div class='row'><b>{Text(p.UserName)}</b> <span class='muted'>{d.MsgTime.ToLocalTime():g}</span><div>{d.MarkupText}</div>{extra?.Invoke(d, i++)}</div>");
            }
            return html.ToString();
        }

        /// <summary>
        /// The edit box and buttons of a post of this user's, else nothing.
        /// </summary>
        public static string EditBox(ThreadDetail d, int i, bool removable) => !BaseProfile.IsThisOneOfMyDevices(d.UserID) ? ""
            : Box("e" + i, Plain(d.MarkupText)) + Button("edit", d.MsgID, "Save", "e" + i) + (removable ? Button("remove", d.MsgID, "Remove") : "");
    }
}
