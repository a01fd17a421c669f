using System;
using System.IO;

namespace ClientWPF.Base
{
    /// <summary>
    /// Member thumbnails as PNG files in the temporary image folder, for pages to link to.
    /// </summary>
    public static class BaseImages
    {
        /// <summary>
        /// The file URL of the profile's avatar, written from the Base64 thumbnail when absent.
        /// </summary>
        public static string GetAvatarPath(string thumbnailBase64, string profileId)
        {
            string path = AvatarFile(profileId);
            if (!File.Exists(path))
            {
                SaveAvatar(thumbnailBase64, profileId);
            }
            return new Uri(path).AbsoluteUri;
        }

        public static void SaveAvatar(string thumbnailBase64, string profileId)
        {
            File.WriteAllBytes(AvatarFile(profileId), Convert.FromBase64String(thumbnailBase64 ?? string.Empty));
        }

        private static string AvatarFile(string profileId)
        {
            return Path.Combine(BaseValues.ImageTemporaryFolder, profileId + ".png");
        }
    }
}
