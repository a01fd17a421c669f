// Stand-in for Notifications.Wpf: a small borderless pop-up window at the bottom right of the screen that closes by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Notifications.Wpf
{
    public enum NotificationType { Information }

    public class NotificationManager
    {
        private readonly List<object> _open = new List<object>();

        /// <summary>Shows the content's text on the UI thread, above any pop-ups still open; a click calls
        /// onClick and closes it, and it closes by itself after expirationTime (5 seconds by default).
        /// areaName is not read: every pop-up has a window of its own.</summary>
        public void Show(object content, string areaName = "", TimeSpan? expirationTime = null, Action onClick = null)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var area = SystemParameters.WorkArea;
                var window = new Window
                {
                    Content = new TextBlock { Text = Convert.ToString(content), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12) },
                    Width = 320, SizeToContent = SizeToContent.Height, WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize,
                    Topmost = true, ShowInTaskbar = false, ShowActivated = false, WindowStartupLocation = WindowStartupLocation.Manual,
                };
                var below = _open.Sum(w => ((Window)w).ActualHeight + 8);
                window.Left = area.Right - window.Width - 8;
                window.Loaded += (s, e) => window.Top = area.Bottom - below - window.ActualHeight - 8;
                var timer = new DispatcherTimer { Interval = expirationTime ?? TimeSpan.FromSeconds(5) };
                timer.Tick += (s, e) => window.Close();
                window.MouseLeftButtonUp += (s, e) => { onClick?.Invoke(); window.Close(); };
                window.Closed += (s, e) => { timer.Stop(); _open.Remove(window); };
                _open.Add(window);
                window.Show();
                timer.Start();
            }));
        }
    }
}
