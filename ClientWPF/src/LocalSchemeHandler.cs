/*
 * Holds the web-root and images folder names, derives the local images root from the configured
 * base folder, and reports whether the running executable's path contains one fixed build folder.
 */
using System;
using System.IO;
using PAClientShared;

namespace ClientWPF
{
    public class LocalSchemeHandler
    {
        public const string WEBROOT_SUBFOLDER = "webroot";
        public const string IMAGES_SUBFOLDER = "images";

        public static string ImageBasePath()
        {
            return Path.Combine(PrivAppConfig.BaseFolder, IMAGES_SUBFOLDER);
        }

        public static bool IsDeveloper()
        {
            return Paths.GetEXEPath().Contains("C:\\Desenvolvimento\\circle\\code\\ClientWPF\\ClientWPF\\obj\\x86\\Debug");
        }

        public LocalSchemeHandler()
        {

        }
    }
}
