using System;
using System.Text;
using System.IO;
using System.Drawing;

namespace DORRERIA.Web.Utils
{
    /// <summary>
    /// Converts an image into coloured HTML text.
    /// </summary>
    public class Image2Html
    {
        private Image2Html() {}

        /// <summary>
        /// Method to load an Image,digitalize it and convert the digitalized image to a html page!!.
        /// </summary>
        /// <param name="img">
        /// The bitmap to convert.
        /// </param>
        /// <param name="scale">
        /// Value in pixel .like 2,4,6
        /// </param>
        public static string ConvertImage(Bitmap img, int scale)
        {
            Bitmap bmp=img;
            MemoryStream ms=new MemoryStream();
            StreamWriter sw=new StreamWriter(ms);

            // Negative spacing and a 2px line height pack the characters close together so the
            // text reads as an image.
            sw.WriteLine("<style>pre.sgdsdg{letter-spacing:-4px;word-spacing:-4px;line-height:2px;margin-top:0px;margin-bottom:0px;}</style>");
            sw.WriteLine("<pre class=\"sgdsdg\"><b><font size='1pt'>");
 
            string prev = "";

            // Samples every scale-th pixel in each direction, so a 100x100 image at scale 4 gives
            // 25 rows of 25 characters. A scale of zero or less never ends the loop.
            for (int y = 0; y < bmp.Height; y += scale)
            {
                string prev2 = "";
                for (int x = 0; x < bmp.Width; x += scale)
                {
                        // Color.Name for a non-named colour is eight hex digits AARRGGBB; dropping
                        // the first two leaves RRGGBB for the font colour.
                        prev = bmp.GetPixel(x, y).Name.Substring(2);
                    // A new font tag is opened only when the colour changes, so runs of the same
                    // colour share one tag.
                    if (String.Compare(prev,prev2)!=0)
                    {
                        if(prev2.Length>0)
                            sw.Write("</font>");
                        sw.Write("<font color='#" + prev + "'>");
                        prev2 = prev;
                    }

                    // Casting to byte keeps the blue channel; shifting by 7 leaves its top bit, so
                    // each pixel prints "0" or "1".
                    sw.Write((byte)bmp.GetPixel(x,y).ToArgb()>>7);  
                }

                // Each row opens with a new font tag, so this closes the last one in the row.
                sw.Write("</font>");
                sw.WriteLine();
            }

            sw.Write("</font></b></pre>");
            sw.Close();
            sw=null;
            byte[] buffer=ms.ToArray();
            // The writer uses UTF-8 by default; the output is plain ASCII, so decoding it as ASCII
            // gives the same text.
            return System.Text.ASCIIEncoding.ASCII.GetString(buffer);
        }
    }
}
