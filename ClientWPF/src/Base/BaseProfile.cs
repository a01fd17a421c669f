/*
 * Resolves circle members' profiles and avatar images and fills the shared member cache in
 * CircleMember. LoadCircleMembers builds one Profile per active member from the host's peer cache
 * and indexes it under the master ID and each device ID. The lookup methods read that cache first,
 * and some of them fall back to the peer cache. Avatars come from a stored thumbnail, else a
 * downloaded initials image, else the default user image.
 */
using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Image = System.Drawing.Image;
using Color = System.Windows.Media.Color;
using Jdenticon;
using System.Net;
using ClientWPF.DataStore;

namespace ClientWPF.Base
{
	public static class BaseProfile
	{
		#region Load Thumbnails
		private static IPALog m_log;
		
		/// <summary>
		/// Created on first read and shared with CircleMember, which also logs through this
		/// property.
		/// </summary>
		public static IPALog log
		{
			get
			{
				if (m_log == null)
				{
					m_log = Logging.GetClassLogger("");
				}
				return m_log;
			}
		}
		
		
		#region Generate Identicons
		/// <summary>
		/// Returns null when the name yields no initials; otherwise it Base64-encodes the PNG from
		/// GenerateIcon.
		/// </summary>
		public static string GetBase64GenerateIdentIcon(string name)
		{
			if (GetAbbreviation(name).Length < 1) return null;

			return Convert.ToBase64String(GenerateIcon(name));
		}

		/// <summary>
		/// Renders a 200-pixel PNG identicon from the SHA1 hash of the name; any failure is logged
		/// and gives null.
		/// </summary>
		private static byte[] GenerateIcon(string name)
		{
			try
			{
				var icon = Identicon.FromValue(name, 200, "SHA1");
				var ms = new MemoryStream();
				icon.SaveAsPng(ms);
				ms.Seek(0, SeekOrigin.Begin);

				return ms.ToArray();
			}
			catch (Exception e)
			{
				EH.StdLog("Loading default user image should never happen", log, 70000, e, true, 5);
			}

			return null;
		}

		public static Image GetGenerateIdentIcon(string name)
		{
			return GetGenerateIdentIcon(name, Color.FromRgb(37, 112, 214), Color.FromRgb(255, 255, 255));
		}

		/// <summary>
		/// Returns the downloaded initials avatar, or the default user image when the download
		/// fails or any step throws.
		/// </summary>
		public static Image GetGenerateIdentIcon(string name, Color backgroundColor, Color foregroundColor)
		{
			try
			{
				string initials = GetAbbreviation(name);

				// With no initials, the name itself is decoded as Base64 image data; a failed
				// decode lands in the catch, which returns the default image.
				if (initials.Length < 1)
				{
					UserInterfaceShared.GenerateIdenticon();

					return Image.FromStream(new MemoryStream(Convert.FromBase64String(name)));
				}

				// Each channel becomes two uppercase hex digits, so the default background 37,
				// 112, 214 is sent as 2570D6.
				string strColorBc = backgroundColor.R.ToString("X2") + backgroundColor.G.ToString("X2") + backgroundColor.B.ToString("X2");
				string strColorFc = foregroundColor.R.ToString("X2") + foregroundColor.G.ToString("X2") + foregroundColor.B.ToString("X2");

				MemoryStream ms = new MemoryStream();
				// Preset so the method still returns the default image if the continuation leaves
				// img unassigned.
				Image img = BaseValues.UserImageDefault;

				// The download and decode run on the thread pool and are waited for, so the caller
				// gets the downloaded image, or the default image when the download fails. The
				// decode is kept off the caller's scheduler, which may be the blocked UI thread.
				Task.Run(() =>
				{
					WebClient webClient = new WebClient();

					try
					{
						// Any failure here sets ms to null, and the continuation treats that null
						// as the only sign of failure.
						byte[] data = webClient.DownloadData("https://ui-avatars.com/api/?background=" + strColorBc + "&color=" + strColorFc + "&length=2&size=75&rounded=true&name=" + initials);
						ms = new MemoryStream(data);
					}
					catch (Exception)
					{
						ms = null;
					}
					finally
					{
						webClient.Dispose();
					}
				}).ContinueWith(t =>
				{
					if (ms == null)
					{
						img = BaseValues.UserImageDefault;
						return;
					}
					// The stream stays open because a GDI+ Image decoded from a stream needs that
					// stream for the image's lifetime.
					img = Image.FromStream(ms);


				}, TaskScheduler.Default).Wait();

				return img;
			}
			catch (Exception e)
			{
				EH.StdLogException(log, e, string.Format("GetGenerateIdentIcon-> Name:{0} - BackgroudColor:{1} - ForeGroundColor:{2}", name, backgroundColor, foregroundColor));
			}

			return BaseValues.UserImageDefault;
		}
		
		/// <summary>
		/// Builds up to three uppercase initials. Two or more words give the first letters of the
		/// first two words ("john smith" to "JS"). A single word keeps its two or three capitals
		/// after its first letter is capitalised ("macBook" to "MB"); otherwise it gives its first
		/// three letters ("alice" to "ALI", "bo" to "BO"). Null input throws on Trim, is logged,
		/// and gives an empty string.
		/// </summary>
		private static string GetAbbreviation(string data)
		{
			try
			{
				if (string.IsNullOrEmpty(data.Trim())) return "";

				var name = data.Trim();

				if (name.Contains(' '))
				{
					var split = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					return string.Format("{0}{1}", split[0].ToUpper()[0], split[1].ToUpper()[0]);
				}

				var inits = name;
				inits = name.ToUpper()[0] + inits.Substring(1);
				var uppers = string.Concat(inits.Where(c => char.IsUpper(c)));

				// Four or more capitals fall through, so "ABCD" becomes "ABC" through the
				// Substring below.
				if (uppers.Length > 1 && uppers.Length <= 3) return uppers.ToUpper();
				if (name.Length <= 3) return name.ToUpper();

				return name.Substring(0, 3).ToUpper();
			}
			catch (Exception e)
			{
				EH.StdLogException(log, e, "GetAbbreviation->" + data);
			}

			return "";
		}
		#endregion
		
		#region Get Thumbnails
		public static string GetUserName(string userId)
		{
			var name = "";

			if (CircleMember.ProfileMembersDictionary.ContainsKey(userId))
			{
				name = CircleMember.ProfileMembersDictionary[userId].Name;
			}

			return name;
		}

		/// <summary>
		/// True for my master profile ID or any of my device IDs; reading MyProfile loads it from
		/// the current host if it is not cached yet.
		/// </summary>
		public static bool IsThisOneOfMyDevices(string deviceID)
		{
			return deviceID == BaseValues.MyProfile.ProfileId || BaseValues.MyProfile.DeviceIDsDict.ContainsKey(deviceID);
		}

		/// <summary>
		/// Falls back from the cached thumbnail to an avatar generated from the member's name, then
		/// to the default image, which an unknown ID also gets.
		/// </summary>
		public static string ThumbnailBase64(string userId)
		{
			var img = "";
			if (CircleMember.ProfileMembersDictionary.ContainsKey(userId))
			{
				var profile = CircleMember.ProfileMembersDictionary[userId];
				img = profile.ThumbnailString;

				if (img.IsNullEmpty())
				{
					img = BaseUtils.ImageToBase64(GetGenerateIdentIcon(profile.Name));
				}
			}
			
			if (img.IsNullEmpty())
			{
				img = BaseValues.UserImageDefaultBase64;
			}

			return img;
		}

		public static string GetUserImage(string userId)
		{
			string userImage = null;

			if (CircleMember.ProfileMembersDictionary.ContainsKey(userId))
			{
				userImage = CircleMember.ProfileMembersDictionary[userId].ThumbnailString;
			}

			return userImage;
		}

		public static string GetUserImage(string userId, PrivAppHost host)
		{
			string userImage = null;

			if (CircleMember.ProfileMembersDictionary.ContainsKey(userId))
			{
				userImage = CircleMember.ProfileMembersDictionary[userId].ThumbnailString;
			}

			// Only a null thumbnail, not an empty one, triggers the peer cache lookup.
			if (userImage == null && host != null)
			{
				userImage = host.PeerCache.GetMasterProfileByID(userId)?.MasterProfileImageThumbnailBase64;
			}

			return userImage;
		}
		#endregion
		#endregion

		#region Load and Save Profiles
		/// <summary>
		/// Keeps the order of listFollowers and drops IDs that are missing from the cache.
		/// </summary>
		public static List<Profile> LoadProfiles(List<string> listFollowers)
		{
			var result = new List<Profile>();

			try
			{
				if (listFollowers != null && listFollowers.Count > 0)
				{
					foreach (var item in listFollowers)
					{
						if (CircleMember.ProfileMembersDictionary.ContainsKey(item))
						{
							var profileModel = CircleMember.ProfileMembersDictionary[item];
							result.Add(profileModel);
						}
					}
				}
			}
			catch (Exception e)
			{
				BaseUtils.LogException(e);
			}
			
			return result;
		}

		/// <summary>
		/// Tries the member cache, then the peer cache by master ID, then by device ID, and returns
		/// null if none match; the peer cache steps need BaseValues.CurrentHost.
		/// </summary>
		public static Profile LoadProfileFromID(string userID)
		{
			Profile result = null;

			if (CircleMember.ProfileMembersDictionary.ContainsKey(userID))
			{
				return CircleMember.ProfileMembersDictionary[userID];
			}

			var masterProfile = BaseValues.CurrentHost.PeerCache.GetMasterProfileByID(userID);

			if (masterProfile != null)
			{
				return LoadProfile(masterProfile);
			}

			var masterDevice = BaseValues.CurrentHost.PeerCache.GetMasterProfileForDeviceID(userID);

			if (masterDevice != null)
			{
				result = LoadProfile(masterDevice);
			}

			return result;
		}

		/// <summary>
		/// If the Profile constructor throws, the error is logged and the model's Profile is
		/// returned without the new value.
		/// </summary>
		public static Profile LoadProfile(MasterProfileSettings profile)
		{
			var profileModel = new ProfileModel();

			try
			{
				profileModel.Profile = new Profile(profile);
			}
			catch (Exception e)
			{
				EH.StdLogException(log, e);
			}

			return profileModel.Profile;
		}

		/// <summary>
		/// Sends the five profile fields to the host only when one of them differs from the host's
		/// master profile, and waits for the write. It then replaces BaseValues.Profile and reloads
		/// the member cache in either case.
		/// </summary>
		public static void SaveProfile(Profile profile)
		{
			bool bUpdateMasterProfile = false;
			try
			{
				MasterProfileSettings pp = BaseValues.CurrentHost.MasterProfile();
				if (bUpdateMasterProfile ||
					pp.MasterProfileDisplayName != profile.Name ||
					pp.MasterProfileUserName != profile.Username ||
					pp.MasterProfileEmail != profile.Email ||
					pp.MasterProfilePhone != profile.Phone ||
					pp.MasterProfileImageThumbnailBase64 != profile.ThumbnailString)
				{
					var kvPairs = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
					kvPairs["builtin-fullname"] = profile.Name;
					kvPairs["builtin-username"] = profile.Username;
					kvPairs["builtin-email"] = profile.Email;
					kvPairs["builtin-phone"] = profile.Phone;
					kvPairs["UserProfileImgCropped"] = profile.ThumbnailString;

					dtoResult dto = new dtoResult();
					var t = Task.Factory.StartNew(() =>
					{
						dto = UserInterfaceShared.SetCurrentUserProfileProperties(BaseValues.CurrentHost, kvPairs);
					});

					t.Wait();
				}

				BaseValues.Profile = profile;
				LoadCircleMembers();
			}
			catch (Exception e)
			{
				EH.StdLogException(log, e);
			}
		}

		/// <summary>
		/// Any exception is logged, and the remaining notifications are not published.
		/// </summary>
		public static void LoadCircleMembers()
		{
			try
			{
				BaseNotifications.PublishLoadingMembers();

				var followers = BaseValues.CurrentHost.GetActiveCircleMembersMasterProfileIDs();

				var listCirclePVMember = new List<Profile>();

				foreach (var item in followers)
				{
					var profile = BaseValues.CurrentHost.PeerCache.GetMasterProfileByID(item);

					if (profile != null)
					{
						var pMember = LoadProfile(profile);

						if (string.IsNullOrEmpty(profile.MasterProfileImageThumbnailBase64))
						{
							pMember.ThumbnailString = BaseUtils.ImageToBase64(GetGenerateIdentIcon(profile.MasterProfileDisplayName));
						}
						else
						{
							pMember.ThumbnailString = profile.MasterProfileImageThumbnailBase64;
						}

						foreach (DeviceProfileInfo item1 in profile.MasterProfileDeviceProfiles)
						{
							// Each device ID maps to the same Profile object as the master ID, so
							// device-ID lookups find the member; this method overwrites keys and
							// does not remove any.
							CircleMember.ProfileMembersDictionary[item1.DeviceProfileID] = pMember;
						}

						CircleMember.ProfileMembersDictionary[item] = pMember;
						listCirclePVMember.Add(pMember);
					}
				}

				// Ordinal order sorts by character code, so "Zoe" comes before "adam".
				listCirclePVMember.Sort((cm1, cm2) => string.Compare(cm1.Name, cm2.Name, StringComparison.Ordinal));
				CircleMember.ProfilesMembersList = listCirclePVMember;

				// Clearing the field makes BaseValues.MyProfile reload from the host on its next
				// read.
				BaseValues.myProfile = null;
				BaseValues.Profile = LoadProfile(BaseValues.CurrentHost.MasterProfile());

				BaseUtils.UpdateImageProfileTemp(CircleMember.ProfilesMembersList);
				BaseNotifications.PublishUpdateMembersBadge(CircleMember.ProfilesMembersList.Count);
				BaseNotifications.PublishLoadedMembers();
			}
			catch (Exception e)
			{
				EH.StdLogException(log, e);
			}
		}

		/// <summary>
		/// Non-owners may leave. An owner is refused with an alert only when the circle has more
		/// than one member and no owner exists outside my own devices.
		/// </summary>
		public static bool CanOwnerLeaveCircle(MemberModel member)
		{
			if (member.Profile.RoleType == BaseRoles.RoleType.Owner)
			{
				var anyOtherOwner = CircleMember.ProfilesMembersList.Any(p => p.RoleType == BaseRoles.RoleType.Owner && !IsThisOneOfMyDevices(p.ProfileId));
				if (CircleMember.ProfilesMembersList.Count > 1 && !anyOtherOwner)
				{
					BaseUtils.ShowAlert("Please choose another Circle Owner before leaving this Circle.", "Circle Members");
					return false;
				}
			}
			return true;
		}
		#endregion
	}

	public class CircleMember
	{
		public static Dictionary<string, Profile> ProfileMembersDictionary { get; set; } = new Dictionary<string, Profile>();
		public static List<Profile> ProfilesMembersList { get; set; } = new List<Profile>();
		/// <summary>
		/// It should be invoked every time you need to load a new topic members list.
		/// </summary>
		/// <param name="TopicID">Topic id</param>
		/// <returns>Return a list of members from that specific Topic</returns>
		public static List<Profile> LoadTopicMembersByTopicID(string TopicID)
		{
			var profiles = new List<Profile>();

			if (string.IsNullOrWhiteSpace(TopicID)) return profiles;

			try
			{
				if (BaseValues.CurrentHost != null)
				{
					var topic = BaseValues.CurrentHost.GetMergedTopicByID(TopicID);

					if (topic != null)
					{
						var followers = BaseValues.CurrentHost.GetMemberMasterProfileIDs(topic.PublicSettings);

						foreach (var item in followers)
						{
							var profile = BaseValues.CurrentHost.PeerCache.GetMasterProfileByID(item);

							if (profile != null)
							{
								// Builds fresh Profile objects outside the shared cache and,
								// unlike LoadCircleMembers, sorts them with culture-aware
								// CompareTo.
								var pMember = new Profile(profile);

								if (string.IsNullOrEmpty(profile.MasterProfileImageThumbnailBase64))
								{
									pMember.ThumbnailString = BaseUtils.ImageToBase64(BaseProfile.GetGenerateIdentIcon(profile.MasterProfileDisplayName));
								}
								else
								{
									pMember.ThumbnailString = profile.MasterProfileImageThumbnailBase64;
								}


								profiles.Add(pMember);
							}
						}

						profiles.Sort((cm1, cm2) => cm1.Name.CompareTo(cm2.Name));
					}
				}
				else
				{
					BaseProfile.log.WarnFormat("{0} App.CurrentHost was null", EH.MethodName("LoadTopicMembersByTopicID"));
				}
			}
			catch (Exception e)
			{
				EH.StdLogException(BaseProfile.log, e);
			}

			return profiles;
		}

		public CircleMember()
		{

		}

	}
}
