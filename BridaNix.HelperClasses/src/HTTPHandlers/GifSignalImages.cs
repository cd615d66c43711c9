/*
 * Builds, once at type initialization, one byte array for each height from 1 to MaxImageHeight and
 * keeps them in a dictionary keyed by height, so GetSignalImage only has to look one up. Each
 * array is a fixed header with the height written in, then a segment chosen per height by a
 * switch, then one closing byte.
 */
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.HelperClasses.HTTPHandlers
{
    /// <summary>
    /// Utility class for computing signal strength images
    /// </summary>
    public static class GifSignalImages
    {
        /// <summary>
        /// Gets the max signal strength image height.
        /// </summary>
        public const int MaxImageHeight = 12;

        /// <summary>
        /// Image cache
        /// </summary>
        static readonly Dictionary<int, byte[]> images;

        /// <summary>
        /// Initializes the <see cref="GifSignalImages"/> class.
        /// </summary>
        static GifSignalImages()
        {
            images = new Dictionary<int, byte[]>();
            // Keys run from 1 through MaxImageHeight inclusive, so there is no entry for 0.
            for (int i = 1; i <= MaxImageHeight; i++)
            {
                // A fresh array is built on each pass because the height bytes are written into it
                // below and must not carry over to the next height.
                byte[] header = new byte[] { 71, 73, 70, 56, 57, 97, 1, 0, 0, 0, 128, 0, 0, 0, 0, 0, 0, 0, 0, 33, 249, 4, 0, 0, 0, 0, 0, 44, 0, 0, 0, 0, 1, 0, 0, 0, 0, 2 };
                // The height is stored twice, low byte then high byte. For 12 that gives 12 and 0,
                // and the high byte stays 0 for every height up to 12.
                header[8] = (byte)(i % 256);
                header[9] = (byte)(i / 256);
                header[34] = (byte)(i % 256);
                header[35] = (byte)(i / 256);

                List<byte> bytes = new List<byte>();
                bytes.AddRange(header);
                // Each key from 1 to 12 has its own case, so every image gets a segment.
                switch (i)
                {
                    case 1:
                        bytes.AddRange(new byte[] { 2, 68, 1, 0 });
                        break;
                    case 2:
                        bytes.AddRange(new byte[] { 2, 4, 10, 0 });
                        break;
                    case 3:
                        bytes.AddRange(new byte[] { 2, 132, 11, 0 });
                        break;
                    case 4:
                        bytes.AddRange(new byte[] { 2, 132, 81, 0 });
                        break;
                    case 5:
                        bytes.AddRange(new byte[] { 2, 132, 93, 0 });
                        break;
                    case 6:
                        bytes.AddRange(new byte[] { 2, 132, 95, 0 });
                        break;
                    case 7:
                        bytes.AddRange(new byte[] { 3, 132, 15, 5, 0 });
                        break;
                    case 8:
                        bytes.AddRange(new byte[] { 3, 132, 111, 5, 0 });
                        break;
                    case 9:
                        bytes.AddRange(new byte[] { 3, 132, 127, 5, 0 });
                        break;
                    case 10:
                        bytes.AddRange(new byte[] { 3, 132, 143, 5, 0 });
                        break;
                    case 11:
                        bytes.AddRange(new byte[] { 3, 132, 143, 80, 0 });
                        break;
                    case 12:
                        bytes.AddRange(new byte[] { 3, 132, 143, 86, 0 });
                        break;
                }
                bytes.Add(59);

                images[i] = bytes.ToArray();
            }
        }

        /// <summary>
        /// Gets the signal image.
        /// </summary>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public static byte[] GetSignalImage(int height)
        {
            // Heights outside 1 to 12 throw KeyNotFoundException. The same cached array goes to
            // every caller, so callers must not modify it.
            return images[height];
        }
    }
}
