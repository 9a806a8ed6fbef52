using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// A picture the imaging engine has loaded. Its ImagXpress keeps it and disposes it with
	/// itself; ProgressEvent and ImageStatusEvent report its loading.
	/// </summary>
	public class ImageX : IDisposable
	{
		private readonly ImagXpress imagXpress;
		private IntPtr image;
		private Bitmap bitmap;
		private int width, height, bitsPerPixel;
		private double xResolution, yResolution;

		private ImageX(ImagXpress imagXpress)
		{
			this.imagXpress = imagXpress;
		}

		/// <summary>
		/// Loads a picture file.
		/// </summary>
		public static ImageX FromFile(ImagXpress imagXpress, string fileName)
		{
			if (imagXpress == null) throw new ArgumentNullException("imagXpress");
			if (fileName == null) throw new ArgumentNullException("fileName");
			ImageX picture = new ImageX(imagXpress);
			WorkerImports.EventCallback callback = picture.OnEngineEvent;
			Result result = WorkerImports.IX_LoadFile(imagXpress.Worker, fileName, callback, out picture.image);
			GC.KeepAlive(callback);
			if (result != 0)
			{
				ErrorHandler.HandleError(imagXpress, result);
			}
			imagXpress.Add(picture);
			return picture;
		}

		private void OnEngineEvent(int type, IntPtr info)
		{
			if (type == 0)
			{
				imagXpress.FireProgressEvent(this, (ProgressEventInfo)Marshal.PtrToStructure(info, typeof(ProgressEventInfo)));
			}
			else
			{
				ImageStatusEventInfo status = (ImageStatusEventInfo)Marshal.PtrToStructure(info, typeof(ImageStatusEventInfo));
				// Complete comes from inside IX_LoadFile, once the engine has handed out the picture.
				if (status.status == ImageStatus.Complete)
				{
					WorkerImports.IX_GetImageInfo(image, out width, out height, out bitsPerPixel, out xResolution, out yResolution);
				}
				imagXpress.FireImageStatusEvent(this, status);
			}
		}

		public int Width { get { return width; } }
		public int Height { get { return height; } }
		public int BitsPerPixel { get { return bitsPerPixel; } }
		public double HorizontalResolution { get { return xResolution; } }
		public double VerticalResolution { get { return yResolution; } }

		/// <summary>
		/// The pixels as a Bitmap, for drawing; the picture owns it.
		/// </summary>
		internal Bitmap Bitmap
		{
			get
			{
				if (bitmap == null)
				{
					IntPtr pixels;
					int stride;
					Result result = WorkerImports.IX_GetImageData(image, out pixels, out stride);
					if (result != 0)
					{
						ErrorHandler.HandleError(this, result);
					}
					using (Bitmap view = new Bitmap(width, height, stride, PixelFormat.Format32bppArgb, pixels))
					{
						bitmap = new Bitmap(view);
					}
				}
				return bitmap;
			}
		}

		public void Dispose()
		{
			if (image != IntPtr.Zero)
			{
				WorkerImports.IX_FreeImage(image);
				image = IntPtr.Zero;
				imagXpress.Remove(this);
			}
			if (bitmap != null)
			{
				bitmap.Dispose();
				bitmap = null;
			}
		}
	}
}
