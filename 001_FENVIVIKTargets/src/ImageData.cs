/*
 * Wraps a bitmap to expose its size and the color of single pixels for reading.
 */
using System;
using System.Drawing;

namespace FENVIVIK.Targets {
	[Serializable()]
	public class ImageData : MarshalByRefObject {
		private Bitmap bmpImage;
		public ImageData(Bitmap bmpImage) {
			this.bmpImage = bmpImage;
		}
		public int Width {
			get { return bmpImage.Width; }
		}
		public int Height {
			get { return bmpImage.Height; }
		}
		/// <summary>
		/// Each read calls GetPixel, so coordinates outside the bitmap throw.
		/// </summary>
		public Color this[int intX, int intY] {
			get { return bmpImage.GetPixel(intX, intY); }
		}
	}
}
