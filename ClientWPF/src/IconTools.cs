/*
 * Gets the shell's icon for a file extension without touching any file. SHGetFileInfo is called
 * with the use-file-attributes flag and a normal-file attribute, so the extension is enough to
 * pick the icon. The native handle is copied into a managed Icon and then destroyed, so the caller
 * owns only the managed object.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ClientWPF
{
    /// <summary>
    /// The shell's icon for a file type, looked up by extension alone.
    /// </summary>
    public static class IconTools
    {
        /// <summary>
        /// Laid out to match the native SHFILEINFO structure; the fixed string lengths must match
        /// for the call to fill it correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
        }

        /// <summary>
        /// Tells SHGetFileInfo to use the given attributes instead of looking at a real file at the
        /// path.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string path, uint attributes, ref SHFILEINFO info, uint size, uint flags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Null when the shell has no icon for it.
        /// </summary>
        public static Icon GetIconForExtension(string extension, ShellIconSize size)
        {
            var info = new SHFILEINFO();
            // The size value is ORed into the flags, so ShellIconSize's values act as shell flags.
            SHGetFileInfo(extension, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), (uint)size | SHGFI_USEFILEATTRIBUTES);
            // The returned pointer is not checked; a zero handle is what signals that no icon was
            // found.
            if (info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            // Icon.FromHandle does not own the handle, so it is cloned into an icon that keeps
            // working after the native handle is destroyed.
            var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
