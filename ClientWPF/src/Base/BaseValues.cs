/*
 * Holds app-wide static state: the current circle host, topic, thread and chat, lazily created
 * data stores and images, working folders, badges, visibility flags and brushes. Most getters
 * build their value on first read and cache it; folder getters create their directory on each read
 * when it is missing. SetCurrentHost is the switch point between circles: it persists the choice,
 * moves sync priority, clears the cached own profile and updates the settings store.
 */
using ClientWPF.DataStore;
using ClientWPF.Models;
using Jdenticon;
using log4net;
using MessagesPCL;
using static MessagesPCL.SyncRelated;
using Microsoft.Web.WebView2.Core;
using PAClientShared;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Image = System.Drawing.Image;

namespace ClientWPF.Base
{
	public static class BaseValues
	{
		private static CircleDataStore _circleDataStore;
		private static TopicDataStore _topicDataStore;
		private static DeviceDataStore _deviceDataStore;
		private static ThreadDataStore _threadDataStore;
		private static SettingsDataStore settingsDataStore;
		private static CoreWebView2Environment _coreWebView2Environment;

		/// <summary>
		/// Created once on first read and reused; unlike the topic and device stores, it is not
		/// tied to a host.
		/// </summary>
		public static CircleDataStore CircleDataStore
		{
			get
			{
				if (_circleDataStore == null)
				{
					_circleDataStore = new CircleDataStore();
				}

				return _circleDataStore;
			}
		}

		public static TopicDataStore TopicDataStore
		{
			get
			{
				if (_topicDataStore == null)
				{
					_topicDataStore = new TopicDataStore(BaseCircle.GetCircleFromAppHost(CurrentHost));
				}

				// Each read re-targets the store at CurrentHost; the async call is started and not
				// awaited. The circle passed to the constructor comes from the host that was
				// current at the first read.
				_topicDataStore.SetCurrentHostAsync(CurrentHost);

				return _topicDataStore;
			}
		}

		public static DeviceDataStore DeviceDataStore
		{
			get
			{
				if (_deviceDataStore == null)
				{
					_deviceDataStore = new DeviceDataStore(BaseCircle.GetCircleFromAppHost(CurrentHost));
				}

				// Re-targets the store at CurrentHost on every read.
				_deviceDataStore.SetCurrentHost(CurrentHost);

				return _deviceDataStore;
			}
		}

		public static ThreadDataStore ThreadDataStore
		{
			get
			{
				if (_threadDataStore == null)
				{
					_threadDataStore = new ThreadDataStore();
				}

				return _threadDataStore;
			}
		}
		/// <summary>
		/// SetCurrentHost reads this getter, so the store exists before its first host is set.
		/// </summary>
		public static SettingsDataStore SettingsDataStore
		{
			get
			{
				if (settingsDataStore == null)
				{
					settingsDataStore = new SettingsDataStore();
				}

				return settingsDataStore;
			}
		}

		/// <summary>
		/// Created once with the default runtime location (null) and WebView2TemporaryFolder as its
		/// user data folder; later calls return the same environment.
		/// </summary>
		public static async Task<CoreWebView2Environment> GetCoreWebView2Environment()
		{
			if (_coreWebView2Environment == null)
			{
				_coreWebView2Environment = await CoreWebView2Environment.CreateAsync(null, WebView2TemporaryFolder);
			}

			return _coreWebView2Environment;
		}

		public static BaseReloadView BaseReload { get; set; }

		public static string ImageTemporaryFolder
		{
			get
			{
				string pathString = TemporaryFolder + "img\\";
				if (!Directory.Exists(pathString))
				{
					Directory.CreateDirectory(pathString);
				}

				return pathString;
			}
		}

		public static string UploadTemporaryFolder
		{
			get
			{
				string pathString = TemporaryFolder + "upload\\";
				if (!Directory.Exists(pathString))
				{
					Directory.CreateDirectory(pathString);
				}

				return pathString;
			}
		}

		/// <summary>
		/// Root of the temp subfolders: BaseFolder followed by \temp\, with the img, upload and
		/// webview2 folders beneath it.
		/// </summary>
		private static string TemporaryFolder
		{
			get
			{
				string pathString = PrivAppConfig.BaseFolder + "\\temp\\";
				if (!Directory.Exists(pathString))
				{
					Directory.CreateDirectory(pathString);
				}

				return pathString;
			}
		}

		public static string WebView2TemporaryFolder
		{
			get
			{
				string pathString = TemporaryFolder + "webview2\\";
				if (!Directory.Exists(pathString))
				{
					Directory.CreateDirectory(pathString);
				}

				return pathString;
			}
		}

		public static string ResourcesAppDataFolder
		{
			get
			{
				// Lives under the app data BaseFolder, unlike ResourcesFolder, which sits beside
				// the executable.
				string pathString = Path.Combine(PrivAppConfig.BaseFolder, "resources");
				if (!Directory.Exists(pathString))
				{
					Directory.CreateDirectory(pathString);
				}

				return pathString;
			}
		}

		public static string ResourcesFolder
		{
			get
			{
				// Needs ExecutablePath to be set first, because Path.Combine throws on null.
				string pathString = Path.Combine(ExecutablePath, "Resources");
				if (!Directory.Exists(pathString))
				{
					Directory.CreateDirectory(pathString);
				}

				return pathString;
			}
		}

		public static string ExecutablePath { get; set; }

		private static string _fileNameUserImageDefault;

		public static string UserImageDefaultFileName
		{
			get
			{
				if (string.IsNullOrEmpty(_fileNameUserImageDefault))
				{
					_fileNameUserImageDefault = Assembly.GetExecutingAssembly().CodeBase.Replace("Circle.exe", "Images/default_user_active.png").Replace("file:///", "");
				}

				return _fileNameUserImageDefault;
			}
		}
		private static Image _userImageDefault;

		/// <summary>
		/// One cached Image shared by all callers, so callers must not dispose it.
		/// </summary>
		public static Image UserImageDefault
		{
			get
			{

				if (_userImageDefault == null)
				{
					_userImageDefault = Image.FromFile(UserImageDefaultFileName);
				}

				return _userImageDefault;
			}
		}


		private static string _userImageDefaultBase64;

		public static string UserImageDefaultBase64
		{
			get
			{
				if (string.IsNullOrEmpty(_userImageDefaultBase64))
				{
					// Loads a separate copy and disposes it, which leaves the shared
					// UserImageDefault untouched.
					using (Image image = Image.FromFile(UserImageDefaultFileName))
					{
						_userImageDefaultBase64 = BaseUtils.ImageToBase64(image);
					}
				}

				return _userImageDefaultBase64;
			}
		}

		/// <summary>
		/// Public so BaseProfile.LoadCircleMembers can clear it; clearing it forces MyProfile to
		/// reload from CurrentHost.
		/// </summary>
		public static Profile myProfile;

		public static Profile MyProfile
		{
			get
			{
				if (myProfile == null)
				{
					myProfile = BaseProfile.LoadProfile(CurrentHost.MasterProfile());
				}

				return myProfile;
			}
		}

		public static Profile Profile { get; set; } = new Profile();
		public static TopicModel CurrentTopic { get; set; } = new TopicModel(true);

		public static PVThreads Threads { get; set; }

		/// <summary>
		/// Builds a new PVThread on every read. For the AllTopics, Starred and InBox topic types,
		/// the current thread's channel ID replaces the topic ID.
		/// </summary>
		public static PVThread Thread
		{
			get
			{
				string topicID = CurrentTopic?.Topic.TopicID;

				if (CurrentTopic.Topic.Type == eNums.TypeTopic.AllTopics || CurrentTopic.Topic.Type == eNums.TypeTopic.Starred || CurrentTopic.Topic.Type == eNums.TypeTopic.InBox)
				{
					topicID = CurrentThread?.Thread?.ChannelID;
				}

				return new PVThread(CurrentHost, topicID, CurrentThread?.GetMessageWithUserID(CurrentThread.Thread));
			}
		}

		private static string _versionNumber;
		public static string VersionNumber
		{
			get
			{
				if (_versionNumber == null)
				{
					// Read once from the file version of the running assembly and cached.
					var fv = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
					_versionNumber = fv.FileVersion;
				}

				return _versionNumber;
			}
		}

		public static string FilePathOpenWebView { get; set; }

		/// <summary>
		/// Needs CurrentHost to be set.
		/// </summary>
		public static string CircleName => CurrentHost.Settings.DisplayName;

		public static PrivAppHost CurrentHost { get; set; }

		public static ThreadModel CurrentThread { get; set; }

		public static List<PrivAppHost> ListHosts { get; set; }

		public static Chat CurrentChat { get; set; }

		public static void SetCurrentChat(Chat h)
		{
			CurrentChat = h;
		}

		/// <summary>
		/// Ignores null and a reselection of the current circle. Otherwise it drops the previous
		/// host to background sync, saves the choice, clears the cached own profile, points the
		/// settings store at the new host, and sets foreground priority now and again about 50 ms
		/// later.
		/// </summary>
		public static void SetCurrentHost(PrivAppHost h)
		{
			if (h == null)
			{
				return;
			}

			if (CurrentHost?.AppID != null)
			{
				if (h.AppID == CurrentHost.AppID)
				{
					return;
				}

				var fendadorHostFromAppID = BaseCircle.GetPrivappHostFromAppID(CurrentHost.AppID);

				// The outgoing host is looked up again by its AppID; if no host matches, the
				// priority change is skipped.
				fendadorHostFromAppID?.SetSyncPriority(SyncPriority.Background);
			}

			PrivAppConfig.SaveSelectedCircle(h.AppID);
			CurrentHost = h;
			myProfile = null;

			SettingsDataStore.SetCurrentHost(h);

			CurrentHost.SetSyncPriority(SyncPriority.Foreground);
			Task.Delay(50).ContinueWith((Task x) => h.SetSyncPriority(SyncPriority.Foreground));
		}

		public static void SetCurrentTopic(TopicModel topic)
		{
			CurrentTopic = topic;
		}

		public static void SetCurrentThread(ThreadModel threadModel)
		{
			CurrentThread = threadModel;
		}

		public static void SetListHosts()
		{
			// Replaces the host list from ClientShared and passes it to the circle store.
			ListHosts = ClientShared.Instance.GetPrivAppHosts();
			CircleDataStore.SetListCircles(ListHosts);
		}

		public static int FilesBadge { get; set; }

		public static int ThreadBadge { get; set; }

		public static int MembersBadge { get; set; }

		public static bool IsChatVisible { get; set; }

		public static bool IsMembersVisible { get; set; }

		public static bool IsFilesVisible { get; set; }

		public static bool IsThreadVisible { get; set; }

		public static bool IsPopulateFeedList { get; set; }

		/// <summary>
		/// Each read makes a new brush, so a caller can change or freeze its brush without
		/// affecting the others.
		/// </summary>
		public static SolidColorBrush ColorDefault => new SolidColorBrush(Color.FromRgb(0x3e, 0xba, 0xb6));
		public static SolidColorBrush InBoxCellLighterGreen => new SolidColorBrush(Color.FromRgb(0xdf, 0xf4, 0xf2));
		public static SolidColorBrush CellSelected => new SolidColorBrush(Color.FromRgb(0xcf, 0xcd, 0xd5));
		public static SolidColorBrush ColorRed => new SolidColorBrush(Colors.Red);

		public static System.Drawing.Color YellowStar => System.Drawing.ColorTranslator.FromHtml("#FFE338");

		/// <summary>
		/// Reads MyProfile, so it needs CurrentHost set when the profile is not yet cached.
		/// </summary>
		public static bool IsOwner => MyProfile.AmICircleOwner;

		public static string TempTopicIDToPushChat { get; set; }
		public static bool IsStarredFilterThreadChecked { get; set; }

		public static bool IsMentionsFilterChecked { get; set; }

		public static bool IsChangingCircles { get; set; } = false;

		public static string UrlUsedToOpen { get; internal set; }

		public static bool IsShowingOnboarding { get; internal set; }

		public static string TempVideoUrlUsedToOpen { get; set; }

		public static bool IsJoiningTopics { get; internal set; } = false;

		public static bool IsFileList { get; set; } = true;

		public static bool HasCreateInviteOpen { get; internal set; } = false;
	}
}
