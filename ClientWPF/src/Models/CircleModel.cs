using PAClientShared;
using System;
using System.Text;

namespace ClientWPF.Models
{
    /// <summary>
    /// One circle for lists and links; MD5String is the hex MD5 of its AppID, the circle's name in
    /// shared links.
    /// </summary>
    public class CircleModel : BaseModel
    {
        public PrivAppHost Host { get; }
        public string Name => Host.Settings.DisplayName;
        public byte[] Image => Convert.FromBase64String(BaseCircle.GetImageCircle(Host));

        public string MD5String => Encoding.UTF8.GetBytes(Host.AppID).GetMD5HashFromByteArray();

        public CircleModel(PrivAppHost host)
        {
            Host = host;
        }
    }
}
