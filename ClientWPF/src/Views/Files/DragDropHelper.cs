/*
 * Declarations for using the shell's drag-image helper from .NET: a COM class to create the
 * helper, the drop-target interface it implements, and the point structure that interface takes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// The shell's drag-image helper (CLSID_DragDropHelper) and its IDropTargetHelper interface.
    /// </summary>
    [ComImport, Guid("4657278A-411B-11D2-839A-00C04FD918D0")]
    public class DragDropHelper
    {
    }

    [ComImport, Guid("4657278B-411B-11D2-839A-00C04FD918D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDropTargetHelper
    {
        void DragEnter(IntPtr hwndTarget, IDataObject dataObject, ref Win32Point pt, int effect);
        void DragLeave();
        void DragOver(ref Win32Point pt, int effect);
        void Drop(IDataObject dataObject, ref Win32Point pt, int effect);
        void Show(bool show);
    }

    /// <summary>
    /// Sequential layout keeps x then y as two 32-bit ints, the POINT shape the native calls
    /// expect.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Point
    {
        public int x;
        public int y;
    }
}
