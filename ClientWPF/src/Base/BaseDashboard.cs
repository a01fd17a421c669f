/*
 * Lists the known hosts and saves edits to the host held in the static SelectedHost, which callers
 * must set before saving. After each save, circles are reloaded from configuration.
 */
using PAClientShared;
using System.Collections.Generic;

namespace ClientWPF.Base
{
    public class BaseDashboard
    {
        public static PrivAppHost SelectedHost;

        public BaseDashboard()
        {
        }

        public static List<PrivAppHost> ListHosts()
        {
            BaseValues.SetListHosts();
            return BaseValues.ListHosts;
        }

        public static void SaveChangesToCurrentHost(string name, string description, string imageB64 = null)
        {
            Dictionary<string, string> imageUrlDescriptor = null;
            // The image entry is sent only when an image is given; otherwise the descriptor stays
            // null.
            if (imageB64 != null)
            {
                imageUrlDescriptor = new Dictionary<string, string>()
                {
                    { "imageB64", imageB64 }
                };
            }
            SelectedHost.UpdateCircle(SelectedHost.AppID, name, description, imageUrlDescriptor);
            ClientShared.Instance.LoadCirclesFromConfiguration(true);
        }
    }
}
