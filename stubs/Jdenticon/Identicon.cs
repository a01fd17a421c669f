// Stand-in for Jdenticon: a symmetric 5x5 pattern in a colour taken from the hash of the value, saved as PNG.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Jdenticon
{
    public class Identicon
    {
        private readonly byte[] _hash;
        private readonly int _size;

        private Identicon(byte[] hash, int size) { _hash = hash; _size = size; }

        public static Identicon FromValue(object value, int size, string hashAlgorithmName = "SHA1")
        {
            using (var algorithm = HashAlgorithm.Create(hashAlgorithmName))
                return new Identicon(algorithm.ComputeHash(Encoding.UTF8.GetBytes(value?.ToString() ?? "")), size);
        }

        /// <summary>Cells of the left three columns are set by the hash's bits and mirrored to the right.</summary>
        public void SaveAsPng(Stream stream)
        {
            int hue = (_hash[0] << 8 | _hash[1]) % 360, bits = BitConverter.ToInt32(_hash, 2);
            int Channel(int n)
            {
                double k = (n + hue / 30.0) % 12;
                return (int)(255 * (0.5 - 0.25 * Math.Max(-1, Math.Min(Math.Min(k - 3, 9 - k), 1))));
            }
            int cell = _size * 8 / 50, pad = (_size - 5 * cell) / 2;
            using (var bitmap = new Bitmap(_size, _size))
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(Color.FromArgb(Channel(0), Channel(8), Channel(4))))
            {
                for (int y = 0; y < 5; y++)
                    for (int x = 0; x < 3; x++)
                        if ((bits >> (y * 3 + x) & 1) == 1)
                        {
                            g.FillRectangle(brush, pad + x * cell, pad + y * cell, cell, cell);
                            g.FillRectangle(brush, pad + (4 - x) * cell, pad + y * cell, cell, cell);
                        }
                bitmap.Save(stream, ImageFormat.Png);
            }
        }
    }
}
