// Stand-in for the HtmlCaptcha library's CaptchaImage: a random five-character text drawn on a
// noisy 150x50 bitmap.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

namespace HtmlCaptcha
{
	public class CaptchaImage
	{
		private const string Letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		private Bitmap image;

		public CaptchaImage()
		{
			byte[] bytes = new byte[5];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(bytes);
			char[] text = new char[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
				text[i] = Letters[bytes[i] % Letters.Length];
			Text = new string(text);
		}

		/// <summary>The text the image shows.</summary>
		public string Text { get; private set; }

		/// <summary>The image, drawn on first use.</summary>
		public Bitmap Image
		{
			get { return image ?? (image = Draw()); }
		}

		private Bitmap Draw()
		{
			Bitmap bitmap = new Bitmap(150, 50);
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Font font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.Clear(Color.White);
				Random random = new Random();
				using (Pen pen = new Pen(Color.LightGray))
					for (int i = 0; i < 12; i++)
						g.DrawLine(pen, random.Next(150), random.Next(50), random.Next(150), random.Next(50));
				for (int i = 0; i < Text.Length; i++)
					g.DrawString(Text[i].ToString(), font, Brushes.DarkSlateBlue, 8 + i * 27, 6 + random.Next(8));
			}
			return bitmap;
		}
	}
}
