/*
 * Boots the WPF client as a single-instance Prism application. Main lets only the first process
 * build and run the app, and the constructor sets the data folder and device profile before
 * anything else runs. The Startup handler passes launch arguments to deep-link processing, and
 * arguments forwarded from later launches are published as an event. Prism calls RegisterTypes
 * before CreateShell, so the navigation and dialog registrations and the event aggregator stored
 * in BaseNotifications exist before the shell loads settings, prepares files, starts the local
 * server and the platform handler, and resolves MainWindow.
 */
using ClientWPF.Base;
using ClientWPF.ViewModels;
using ClientWPF.ViewModels.Circle;
using ClientWPF.ViewModels.Dashboard;
using ClientWPF.ViewModels.Feed;
using ClientWPF.ViewModels.Files;
using ClientWPF.ViewModels.Licenses;
using ClientWPF.ViewModels.Lounge;
using ClientWPF.ViewModels.Members;
using ClientWPF.ViewModels.Message;
using ClientWPF.ViewModels.Profiles;
using ClientWPF.ViewModels.Search;
using ClientWPF.ViewModels.Settings;
using ClientWPF.ViewModels.Thread;
using ClientWPF.ViewModels.Topic;
using ClientWPF.Views;
using ClientWPF.Views.Circle;
using ClientWPF.Views.Commons;
using ClientWPF.Views.Dashboard;
using ClientWPF.Views.Feed;
using ClientWPF.Views.Files;
using ClientWPF.Views.Licenses;
using ClientWPF.Views.Lounge;
using ClientWPF.Views.Members;
using ClientWPF.Views.Message;
using ClientWPF.Views.Profiles;
using ClientWPF.Views.Search;
using ClientWPF.Views.Settings;
using ClientWPF.Views.Thread;
using ClientWPF.Views.Topic;
using PAClientShared;
using CircleSettings = ClientWPF.Views.Circle.CircleSettings;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows;
using System.Windows.Media;

namespace ClientWPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication, ISingleInstanceApp
    {
        /// <summary>
        /// Every read builds a new WpfLogImplementation and asks it for a logger named "App";
        /// nothing is cached, so each use of App.log creates a fresh logger.
        /// </summary>
        public static PAClientShared.IPALog log
        {
            get
            {
                return new WpfLogImplementation().GetLogger("App");
            }
        }

        /// <summary>
        /// Every launch passes this same key to SingleInstance, so a second launch finds the claim
        /// of the first and does not start its own UI.
        /// </summary>
        private const string Unique = "__circle_by_fendador_wpf__";

        public App()
        {
            // Set before the Startup event, whose deep links are kept in the data folder.
            PrivAppConfig.BaseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), new WPFAppSpecific().GetAppFolder());
            // Runs when Main constructs the app, so BaseFolder and DeviceProfileID are set before
            // InitializeComponent and Run.
            PrivAppConfig.DeviceProfileID = BaseUtils.GetDeviceProfileID();
        }

        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment; creating windows on any other
        /// kind of thread throws.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Only the first instance builds and runs the app; otherwise Main returns at once and
            // this process shows nothing.
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                App app = new App();

                app.InitializeComponent();
                // Run blocks until the application shuts down, so Cleanup releases the
                // single-instance registration only after the UI has closed.
                app.Run();


                SingleInstance<App>.Cleanup();
            }

        }

        /// <summary>
        /// Each command-line argument goes to BaseDeepLink.ProcessUrl in order, with null as the
        /// second argument. With a null Args array the null-conditional gives null, and null &gt; 0
        /// is false, so null and empty input both skip the loop.
        /// </summary>
        private void PrismApplication_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args?.Length > 0)
            {
                foreach (var item in e.Args)
                {
                    BaseDeepLink.ProcessUrl(item, null);
                }
            }
        }

        /// <summary>
        /// Receives the arguments of a later launch through ISingleInstanceApp. A non-empty list is
        /// copied to an array and published through BaseNotifications, whose event aggregator is
        /// assigned at the end of RegisterTypes. A null or empty list publishes nothing, and the
        /// method returns true in every case.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            if (args != null && args.Count > 0)
            {
                BaseNotifications.PublishReceivedAppLoadArgs(args.ToArray());
            }

            return true;
        }

        /// <summary>
        /// Prism calls this to build the main window. The steps run in a fixed order: the platform
        /// object and AppLogger are assigned first, then the working directory, then settings, file
        /// preparation, the local server and the platform handler.
        /// </summary>
        protected override Window CreateShell()
        {

            PAClientShared.ClientShared.Instance.ApplicationSpecific = new WPFAppSpecific();

            Logging.AppLogger = log;
            // This is the folder of the running assembly. Making it the current directory means
            // relative paths used afterward resolve against the install folder, not the folder the
            // app was launched from.
            BaseValues.ExecutablePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Directory.SetCurrentDirectory(BaseValues.ExecutablePath);

            // Settings are read only after the constructor has set BaseFolder and DeviceProfileID.
            PrivAppConfig.Settings = BasePersistedJson.LoadJsonObject<PAClientShared.ClientSettings>();

            BaseUtils.ClearFilesTemp();
            BaseUtils.CopyResourcesToAppData();
            Fonts.GetFontFamilies(new Uri("pack://application:,,,/Assets/Fonts/"));

            BaseUtils.StartServerLocal();

            // The handler is stored on ClientShared before InitPlatformSpecificHandler receives
            // this app, so ClientShared already holds it while it initializes.
            ClientShared.Instance.PlatformSpecificHandler = new PlatformSpecificHandler();
            ClientShared.Instance.PlatformSpecificHandler.InitPlatformSpecificHandler(this);

            App.log.Info("*** FinishedLaunching exit");

            // Resolving through the container lets MainWindow receive registered dependencies in
            // its constructor; RegisterTypes has already run by this point.
            return Container.Resolve<MainWindow>();
        }

        /// <summary>
        /// RegisterForNavigation(type, name) registers a view under the given name. The generic
        /// forms register it under the view's type name and pair it with its view model.
        /// RegisterDialog makes a view openable by name through Prism's dialog service.
        /// </summary>
        protected override void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation(typeof(FileGrid), "FileGrid");
            containerRegistry.RegisterForNavigation(typeof(Launch), "Launch");
            // LoungeListMessageHtml is also registered further down as a dialog, so it can be
            // reached either way.
            containerRegistry.RegisterForNavigation(typeof(LoungeListMessageHtml), "LoungeListMessageHtml");
            containerRegistry.RegisterForNavigation(typeof(ThreadHtml), "ThreadHtml");
            containerRegistry.RegisterForNavigation(typeof(ThreadListHtml), "ThreadListHtml");
            containerRegistry.RegisterForNavigation(typeof(FileListHtml), "FileListHtml");
            containerRegistry.RegisterForNavigation(typeof(MemberListHtml), "MemberListHtml");
            // ThreadListHtml is registered a second time under the name ThreadTabsHtml, so
            // navigating to either name shows the same view type.
            containerRegistry.RegisterForNavigation(typeof(ThreadListHtml), "ThreadTabsHtml");

            containerRegistry.RegisterForNavigation<MainCirclesView, MainCirclesViewModel>();
            containerRegistry.RegisterForNavigation<MainCirclesHtml, MainCirclesHtmlViewModel>();

            containerRegistry.RegisterForNavigation<OnboardingWeb, OnboardingWebViewModel>();
            containerRegistry.RegisterForNavigation<CreateOrJoinCircle, CreateOrJoinCircleViewModel>();

            containerRegistry.RegisterForNavigation<Chat, ChatViewModel>();
            containerRegistry.RegisterForNavigation<Search, SearchViewModel>();
            containerRegistry.RegisterForNavigation<Feed, FeedViewModel>();
            containerRegistry.RegisterForNavigation<CirclesDashboard, CirclesDashboardViewModel>();

            containerRegistry.RegisterDialog<MemberDetails, MemberDetailsViewModel>();
            containerRegistry.RegisterDialog<CircleMemberDetails, CircleMemberDetailsViewModel>();
            containerRegistry.RegisterDialog<CircleInviteNewMember, CircleInviteNewMemberViewModel>();
            containerRegistry.RegisterDialog<CircleInviteResult, CircleInviteResultViewModel>();
            containerRegistry.RegisterDialog<CircleCreateInviteMessages, CircleCreateInviteMessagesViewModel>();
            containerRegistry.RegisterDialog<NotificationSettings, NotificationSettingsViewModel>();

            containerRegistry.RegisterDialog<WebView, WebViewViewModel>();


            containerRegistry.RegisterDialog<MyDevices, MyDevicesViewModel>();

            containerRegistry.RegisterDialog<Dashboard, DashboardViewModel>();

            //Rem: Profile part ======================================
            containerRegistry.RegisterDialog<Profiles, ProfilesViewModel>();

            //Rem: Chat Part ======================================
            containerRegistry.RegisterDialog<NewChat, NewChatViewModel>();
            containerRegistry.RegisterDialog<EditChat, EditChatViewModel>();
            containerRegistry.RegisterDialog<AddNewParticipant, AddNewParticipantViewModel>();
            containerRegistry.RegisterDialog<ChatListMessageHtml, ChatListMessageHtmlViewModel>();


            //Rem: Lounge Part ======================================
            containerRegistry.RegisterDialog<LoungeListMessageHtml, LoungeListMessageHtmlViewModel>();



            ////Rem: Thread Part ======================================
            containerRegistry.RegisterDialog<NewThread, NewThreadViewModel>();

            ////Rem: Topic part =========================================
            containerRegistry.RegisterDialog<NewTopic, NewTopicViewModel>();
            containerRegistry.RegisterDialog<JoinATopic, JoinATopicViewModel>();
            containerRegistry.RegisterDialog<ManageTopics, ManageTopicsViewModel>();
            containerRegistry.RegisterDialog<EditTopic, EditTopicViewModel>();

            ////Rem: Circle part =========================================
            containerRegistry.RegisterDialog<NewCircle, NewCircleViewModel>();
            containerRegistry.RegisterDialog<NewCircleTrial, NewCircleTrialViewModel>();
            containerRegistry.RegisterDialog<NewCirclePermanentIHave, NewCirclePermanentIHaveViewModel>();
            containerRegistry.RegisterDialog<CircleSettings, CircleSettingsViewModel>();
            containerRegistry.RegisterDialog<JoinCircle, JoinCircleViewModel>();

            ////////Rem: Thread Part =========================================
            containerRegistry.RegisterDialog<ThreadListMessageHtml, ThreadListMessageHtmlViewModel>();

            ////////Rem: Files Part =========================================
            containerRegistry.RegisterDialog<FilesEditor, FilesEditorViewModel>();
            containerRegistry.RegisterDialog<FilesDraggedList, FilesDraggedListViewModel>();
            containerRegistry.RegisterDialog<FileDraggedEdit, FileDraggedEditViewModel>();
            containerRegistry.RegisterDialog<FileLoading, FileLoadingViewModel>();
            containerRegistry.RegisterDialog<FileListRevision, FileListRevisionViewModel>();
            containerRegistry.RegisterDialog<FileComments, FileCommentsViewModel>();
            containerRegistry.RegisterDialog<License, LicenseViewModel>();


            containerRegistry.RegisterDialog<MemberRemoveFromTopic, MemberRemoveFromTopicViewModel>();
            containerRegistry.RegisterDialog<MemberRemoveFromCircle, MemberRemoveFromCircleViewModel>();
            containerRegistry.RegisterDialog<FileProperties, FilePropertiesViewModel>();
            // Runs after all registrations. The aggregator is resolved from the underlying Unity
            // container and kept in a static so that code outside the container, such as
            // SignalExternalCommandLineArgs, can reach it.
            BaseNotifications.EventAggregator = Prism.Unity.UnityContainerHelper.TryResolve<Prism.Events.IEventAggregator>(containerRegistry.GetContainer());
        }
    }
}
