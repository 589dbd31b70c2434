using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace MarkSpace
{
	/// <summary>
	/// Puts a watermark picture onto an image. The picture is loaded at construction, no larger than
	/// maxWidth x maxHeight; Mark draws it at most ratio of the source's width wide.
	/// </summary>
	public class WaterMark
	{
		public Image WaterImage;
		private float ratio;

		public WaterMark(string waterImagePath, float ratio, int maxWidth, int maxHeight)
		{
			this.ratio = ratio;
			using (Image picture = Image.FromFile(waterImagePath))
			{
				float scale = Math.Min(1f, Math.Min((float)maxWidth / picture.Width, (float)maxHeight / picture.Height));
				WaterImage = new Bitmap(picture, Math.Max(1, (int)(picture.Width * scale)), Math.Max(1, (int)(picture.Height * scale)));
			}
		}

		/// <summary>
		/// A copy of source with waterImage drawn at (x, y) with the given opacity (0 to 1).
		/// </summary>
		public Image Mark(Image source, Image waterImage, int x, int y, float opacity)
		{
			Bitmap result = new Bitmap(source);
			float scale = Math.Min(1f, source.Width * ratio / waterImage.Width);
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix33 = opacity;
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(matrix);
			using (Graphics g = Graphics.FromImage(result))
				g.DrawImage(waterImage, new Rectangle(x, y, (int)(waterImage.Width * scale), (int)(waterImage.Height * scale)), 0, 0, waterImage.Width, waterImage.Height, GraphicsUnit.Pixel, attributes);
			return result;
		}
	}
}
