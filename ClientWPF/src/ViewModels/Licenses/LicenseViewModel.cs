using ClientWPF.Base;
using MessagesPCL;
using Microsoft.Web.WebView2.Wpf;
using PAClientShared;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Licenses
{
    /// <summary>
    /// The licence page: a licence code, the token offered with the customer code, checked by the
    /// service; a valid one closes the dialog with it. While Block is set, closing the window
    /// closes the app.
    /// </summary>
    public class LicenseViewModel : DialogViewModel
    {
        /// <summary>
        /// The view cancels its window's closing while this is false and Block is set.
        /// </summary>
        public bool canclose;

        public bool Block { get; set; }

        readonly IEventAggregator _eventAggregator;
        string _code;

        public LicenseViewModel(IEventAggregator eventAggregator)
        {
            Title = "License";
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<CloseLicenseCheckWindowEvent>().Subscribe(CloseLicenseCheckWindow);
            _eventAggregator.GetEvent<CloseAppEvent>().Subscribe(CloseApp);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            Block = parameters.GetValue<bool>("Block");
            _code = parameters.GetValue<string>("userCode") ?? BaseStates.Instance.UserLicenseCode;
        }

        public override void OnDialogClosed()
        {
            _eventAggregator.GetEvent<CloseLicenseCheckWindowEvent>().Unsubscribe(CloseLicenseCheckWindow);
            _eventAggregator.GetEvent<CloseAppEvent>().Unsubscribe(CloseApp);
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            OnClick(webBrowser, Check);
            ShowPage(string.Empty);
        }

        void ShowPage(string message)
        {
            Show(_webBrowser, $@"<h3>Licence</h3><p>Enter your licence code.</p><p><input id='code' size='40' value='{Text(_code)}'> {Button("check", "", "Check", "code")}</p>
<p style='color:#c00'>{Text(message)}</p><p><a href='{BaseConstants.WebSitePurchaseLicense}'>Purchase a licence</a></p>");
        }

        async void Check(string action, string id, string text)
        {
            _code = text.Trim();
            if (_code.Length == 0)
            {
                ShowPage("Enter a licence code.");
                return;
            }
            dtoResult result;
            try
            {
                result = await Task.Run(() => BaseLicense.CheckLicense(PrivAppConfig.Settings.CodesAndTokens.FirstOrDefault()?.String1 ?? "PRV1", _code));
            }
            catch (Exception ex)
            {
                result = new dtoResult { MessageText = "The licence could not be checked: " + ex.Message };
            }
            if (!result.Result)
            {
                ShowPage(result.MessageText);
                return;
            }
            canclose = true;
            CloseDialog(ButtonResult.OK, new DialogParameters { { "userCode", _code } });
        }

        /// <summary>
        /// Run by the view instead of a blocked window's closing, so it closes later: with the app
        /// while Block is set.
        /// </summary>
        public void Close()
        {
            canclose = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Block) BaseNotifications.PublishCloseApp();
                else CloseDialog();
            }));
        }

        void CloseLicenseCheckWindow()
        {
            Block = false;
            Close();
        }

        void CloseApp()
        {
            canclose = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() => Application.Current.Shutdown()));
        }

        public void ListViewItem_MouseLeave()
        {
        }
    }
}
