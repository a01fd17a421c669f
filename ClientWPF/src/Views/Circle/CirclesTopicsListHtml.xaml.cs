/*
 * Code-behind that prepares the sidebar WebView2 control with a shared environment and then hands
 * the control to the view model.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using ClientWPF.ViewModels.Circle;
using log4net;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Lógica de interacción para CirclesTopicsListHtml.xaml
    /// </summary>
    public partial class CirclesTopicsListHtml : UserControl
    {
        private CirclesTopicsListHtmlViewModel _viewModel;
        public CirclesTopicsListHtml()
        {
            this.InitializeComponent();
            _viewModel = DataContext as CirclesTopicsListHtmlViewModel;
            // Started without awaiting, since a constructor cannot await, so the browser finishes
            // setting up after the constructor returns.
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            await WebBrowserSideBar.EnsureCoreWebView2Async(await BaseValues.GetCoreWebView2Environment());
            // Runs only once the CoreWebView2 is ready, so the view model always receives an
            // initialized browser.
            _viewModel.InitializeWebBrowser(WebBrowserSideBar);
        }
    }
}
