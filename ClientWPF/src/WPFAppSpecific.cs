/*
 * Supplies the fixed application folder name for this desktop client.
 */
using MessagesPCL;
using PAClientShared;

namespace ClientWPF
{
    public class WPFAppSpecific : IApplicationSpecific
    {
        public string GetAppFolder()
        {
            return "privappnew";
        }
    }
}
