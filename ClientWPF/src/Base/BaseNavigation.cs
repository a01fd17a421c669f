/*
 * Drives Prism region navigation for the main window. NavigateThreadTabsRegions first shows the
 * circles view in "MainRegion" and, once that request reports back, waits briefly and then loads
 * the requested view into "DashboardRegion" on the UI dispatcher. NavigateMainRegionHtml swaps
 * "MainRegion" to the HTML circles view with caller-supplied parameters. The nested classes hold
 * the string view names passed to navigation and dialog calls. A static flag makes the circle host
 * list travel as navigation parameters only on the first thread-tabs navigation.
 */
using Prism.Regions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ClientWPF.Base
{
    public static class BaseNavigation
    {
        /// <summary>
        /// Set to true by the first NavigateThreadTabsRegions call and never reset, so every later
        /// call navigates "MainRegion" with null parameters.
        /// </summary>
        private static bool _loadedMainRegion;
        public static void NavigateThreadTabsRegions(
            IRegionManager regionManager, string threadRegion, NavigationParameters paramsTabs)
        {
            // Stays null on every call after the first, so the host list is sent at most once per
            // process.
            NavigationParameters paramsMain = null;
            if (_loadedMainRegion == false)
            {
                paramsMain = new NavigationParameters();
                // ToList builds the list of each view entry's Host right now, so later changes to
                // the store do not change what the target view receives.
                paramsMain.Add("ListCircle", BaseValues.CircleDataStore.AllListLicenseCirclesForView.Select(c => c.Host).ToList());
                _loadedMainRegion = true;
            }

            // The dashboard request is made inside the completion callback, so it always follows
            // the main-region request. The result is not inspected, so the dashboard navigation is
            // attempted whether or not the main navigation succeeded.
            regionManager.RequestNavigate("MainRegion", MainRegions.MainCirclesViewView, result =>
            {
                // The delay's continuation runs on a thread-pool thread. The region manager drives
                // WPF views, so the call is marshalled back to the UI thread with
                // Dispatcher.Invoke.
                Task.Delay(150).ContinueWith(t =>
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        regionManager.RequestNavigate("DashboardRegion", threadRegion, paramsTabs);
                    }));
                });
            }, paramsMain);

        }

        /// <summary>
        /// Unlike the thread-tabs path, the parameters are passed through unchanged on every call,
        /// with no first-call flag.
        /// </summary>
        public static void NavigateMainRegionHtml(IRegionManager regionManager, NavigationParameters paramsMain)
        {
            regionManager.RequestNavigate("MainRegion", MainRegions.MainCirclesHtmlView, paramsMain);
        }

        /// <summary>
        /// These values are the view names handed to RequestNavigate, so they must match the names
        /// the views are registered under.
        /// </summary>
        public class MainRegions
        {
            public const string MainCirclesViewView = "MainCirclesView";
            public const string MainCirclesHtmlView = "MainCirclesHtml";
        }

        public class Regions
        {
            public const string OnboardingWebView = "OnboardingWeb";
            public const string ChatView = "Chat";
            public const string SearchView = "Search";
            public const string ThreadTabsHtmlView = "ThreadTabsHtml";
            public const string FileGridView = "FileGrid";
            public const string DashboardView = "Dashboard";
            public const string CircleSettingsView = "CircleSettings";
        }

        public class ThreadTabsRegions
        {
            public const string LoungeListMessageHtmlView = "LoungeListMessageHtml";
            public const string ThreadHtmlView = "ThreadHtml";
            public const string ThreadListHtmlView = "ThreadListHtml";
            public const string FileListHtmlView = "FileListHtml";
            public const string MemberListHtmlView = "MemberListHtml";
        }

        /// <summary>
        /// Dialog names for the dialog service. NewCircle and JoinCircle equal the literals
        /// BaseCircle.CircleOpenView passes to ShowDialog.
        /// </summary>
        public static class Dialogs
        {
            public const string LicenseView = "License";
            public const string MemberRemoveFromCircleView = "MemberRemoveFromCircle";
            public const string MemberRemoveFromTopicView = "MemberRemoveFromTopic";
            public const string ShowMemberDetails = "MemberDetails";
            public const string CircleShowMemberDetails = "CircleMemberDetails";
            public const string WebView = "WebView";
            public const string NewChat = "NewChat";
            public const string EditChat = "EditChat";
            public const string AddNewParticipant = "AddNewParticipant";
            public const string CircleInviteNewMember = "CircleInviteNewMember";
            public const string CircleInviteResult = "CircleInviteResult";
            public const string CircleCreateInviteMessages = "CircleCreateInviteMessages";

            public const string MyDevices = "MyDevices";

            public const string NotificationSettings = "NotificationSettings";
            public const string Profiles = "Profiles";

            public const string ChatListMessageHtml = "ChatListMessageHtml";
            public const string NewThread = "NewThread";
            public const string ThreadListMessageHtml = "ThreadListMessageHtml";
            public const string NewTopic = "NewTopic";
            public const string JoinATopic = "JoinATopic";
            public const string ManageTopics = "ManageTopics";
            public const string EditTopic = "EditTopic";

            /// <summary>
            /// Same string as ThreadTabsRegions.LoungeListMessageHtmlView, so both constants name
            /// one registration.
            /// </summary>
            public const string LoungeListMessageHtml = "LoungeListMessageHtml";
            public const string NewCircle = "NewCircle";
            public const string NewCircleTrial = "NewCircleTrial";
            public const string NewCirclePermanentIHave = "NewCirclePermanentIHave";
            public const string JoinCircle = "JoinCircle";

            public const string FilesEditor = "FilesEditor";
            public const string ListOfFilesDragged = "FilesDraggedList";
            public const string FileDraggedEdit = "FileDraggedEdit";

            public const string FileLoadingView = "FileLoading";
            public const string FileListRevisionView = "FileListRevision";
            public const string FileCommentsView = "FileComments";
            public const string FilePropertiesView = "FileProperties";
        }
    }
}
