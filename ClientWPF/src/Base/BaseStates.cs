/*
 * Keeps user interface preferences in one shared object backed by CircleSettings.json under the
 * app's AppSpace folder. Instance loads the file on first use, or starts with defaults, and then
 * hooks PropertyChanged so that each changed property rewrites the whole file through Save.
 */
using Newtonsoft.Json;
using PAClientShared;
using Prism.Mvvm;
using System.Collections.Generic;
using System.IO;

namespace ClientWPF.Base
{
	public class BaseStates : BindableBase
	{
		private static BaseStates _instance;
		private bool _isThreadCellCompacted;
		private bool _isNotification;
		private bool _inviteMemberNotShowAgain;
		private bool manageTopicsNotShowAgain;
		private string userLicenseCode;
		private bool isAdvancedModeEnabled;
		private string recentEmojisBt;
		private IDictionary<string, bool> firstOpenToCircleDic;

		private static string _fileName = PrivAppConfig.BaseFolder + "\\AppSpace\\CircleSettings.json";


		public static BaseStates Instance
		{
			get
			{
				if (_instance == null)
				{
					if (!Directory.Exists(PrivAppConfig.BaseFolder + "\\AppSpace\\"))
					{
						Directory.CreateDirectory(PrivAppConfig.BaseFolder + "\\AppSpace\\");
					}

					// A missing file gives defaults: IsTopicsVisible true, the other flags false,
					// and the strings and FirstOpenToCircleDic null.
					if (File.Exists(_fileName))
					{
						string json = File.ReadAllText(_fileName);
						_instance = JsonConvert.DeserializeObject<BaseStates>(json);
					}
					else
					{
						_instance = new BaseStates();
					}

					// Attached after deserialization, so values set while the file is read do not
					// trigger saves.
					_instance.PropertyChanged += (a, b) => { _instance.Save(); };
				}

				return _instance;
			}
		}

		public bool IsThreadCellCompacted
		{
			get => _isThreadCellCompacted;
			set => SetProperty(ref _isThreadCellCompacted, value);
		}

		public bool IsTopicsVisible
		{
			get => isTopicsVisible;
			set => SetProperty(ref isTopicsVisible, value);
		}

		public bool IsNotification
		{
			get => _isNotification;
			set => SetProperty(ref _isNotification, value);
		}

		public bool InviteMemberNotShowAgain
		{
			get => _inviteMemberNotShowAgain;
			set => SetProperty(ref _inviteMemberNotShowAgain, value);
		}

		public bool ManageTopicsNotShowAgain
		{
			get => manageTopicsNotShowAgain;
			set => SetProperty(ref manageTopicsNotShowAgain, value);
		}

		public string UserLicenseCode
		{
			get => userLicenseCode;
			set => SetProperty(ref userLicenseCode, value);
		}

		public bool IsAdvancedModeEnabled
		{
			get => isAdvancedModeEnabled;
			set => SetProperty(ref isAdvancedModeEnabled, value);
		}

		public string RecentEmojisBt
		{
			get => recentEmojisBt;
			set => SetProperty(ref recentEmojisBt, value);
		}

		/// <summary>
		/// Declared with its default here; a value in the file replaces it on load.
		/// </summary>
		private bool isTopicsVisible = true;

		public IDictionary<string, bool> FirstOpenToCircleDic
		{
			get => firstOpenToCircleDic;
			set => SetProperty(ref firstOpenToCircleDic, value);
		}

		/// <summary>
		/// Returns true if the circle was seen before; otherwise it records the ID and returns
		/// false, so only the first call per app ID gets false. A null dictionary is treated as
		/// empty.
		/// </summary>
		public bool CheckForCircleAlreadyOpenned(string appID)
		{
			var dic = FirstOpenToCircleDic ?? new Dictionary<string, bool>();

			if (dic.ContainsKey(appID))
			{
				return true;
			}

			dic.Add(appID, true);
			// A new dictionary counts as a change for SetProperty, so the save runs.
			FirstOpenToCircleDic = new Dictionary<string, bool>(dic);

			return false;

		}

		/// <summary>
		/// Returns true and saves only when the ID was recorded; after that, the next
		/// CheckForCircleAlreadyOpenned for the ID returns false again.
		/// </summary>
		public bool RemoveFromCircleAlreadyOpenned(string appID)
		{
			var dic = FirstOpenToCircleDic ?? new Dictionary<string, bool>();

			if (dic.ContainsKey(appID))
			{
				dic.Remove(appID);
				FirstOpenToCircleDic = new Dictionary<string, bool>(dic);

				return true;
			}

			return false;
		}
		/// <summary>
		/// Serializes every public property, not only the changed one, and overwrites the file.
		/// </summary>
		public void Save()
		{
			string json = JsonConvert.SerializeObject(this, Formatting.Indented);
			File.WriteAllText(_fileName, json);
		}
	}
}
