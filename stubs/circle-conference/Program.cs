// Stands in for the external conference player circle-conference.exe: a window showing the room it would join.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CircleConference
{
    static class Program
    {
        /// <summary>
        /// Circle starts it with no arguments and hands "&amp;room=…&amp;audio_only=0|1&amp;username=…" on the clipboard.
        /// </summary>
        [STAThread]
        static void Main()
        {
            var p = new Dictionary<string, string>();
            foreach (string part in Clipboard.GetText().Split('&'))
            {
                string[] kv = part.Split(new[] { '=' }, 2);
                if (kv.Length == 2) p[kv[0]] = Uri.UnescapeDataString(kv[1]);
            }
            string text = p.TryGetValue("room", out string room) && room.Length > 0
                ? $"Joining room {room}\nas {(p.TryGetValue("username", out string name) ? name : "")}\n{(p.TryGetValue("audio_only", out string audio) && audio == "1" ? "audio only" : "audio and video")}"
                : "No conference room was handed over.";
            new Application().Run(new Window
            {
                Title = "Circle conference", Width = 360, SizeToContent = SizeToContent.Height,
                Content = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(16) }
            });
        }
    }
}
