using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// A window that shows an ImageX: fitted as AutoResize says, or at ZoomFactor, drawn with
	/// smoothing and antialiasing when they are on. Its ContextMenu is an
	/// ImagXpressDefaultContextMenu unless the application sets another.
	/// </summary>
	public class ImageXView : Control
	{
		private ImageX image;
		private AutoResizeType autoResize = AutoResizeType.CropImage;
		private double zoomFactor = 1;
		private bool dithered = true;
		private bool antialias = true;
		private bool smoothing = true;

		public ImageXView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			ContextMenu = new ImagXpressDefaultContextMenu();
		}

		public ImageX Image
		{
			get { return image; }
			set { image = value; Invalidate(); }
		}

		public AutoResizeType AutoResize
		{
			get { return autoResize; }
			set { autoResize = value; Invalidate(); }
		}

		/// <summary>
		/// The scale the picture is drawn at: set for CropImage, worked out from the window for
		/// the fitted modes.
		/// </summary>
		public double ZoomFactor
		{
			get
			{
				if (image == null || image.Width == 0 || image.Height == 0) return zoomFactor;
				double x = (double)ClientSize.Width / image.Width, y = (double)ClientSize.Height / image.Height;
				switch (autoResize)
				{
					case AutoResizeType.BestFit: return Math.Min(x, y);
					case AutoResizeType.FitWidth: return x;
					case AutoResizeType.FitHeight: return y;
					default: return zoomFactor;
				}
			}
			set
			{
				zoomFactor = value;
				Invalidate();
			}
		}

		public bool Dithered
		{
			get { return dithered; }
			set { dithered = value; Invalidate(); }
		}

		public bool Antialias
		{
			get { return antialias; }
			set { antialias = value; Invalidate(); }
		}

		public bool Smoothing
		{
			get { return smoothing; }
			set { smoothing = value; Invalidate(); }
		}

		/// <summary>
		/// Shows the picture's width, height, bits per pixel and resolution in a dialog.
		/// </summary>
		public void ShowImageInfo()
		{
			if (image == null) return;
			using (Form info = new Form())
			{
				info.Text = "Image Info";
				info.FormBorderStyle = FormBorderStyle.FixedDialog;
				info.StartPosition = FormStartPosition.CenterParent;
				info.ClientSize = new Size(240, 90);
				Label text = new Label();
				text.SetBounds(12, 12, 216, 66);
				text.Text = string.Format(CultureInfo.CurrentCulture, "Width: {0}\nHeight: {1}\nBits per pixel: {2}\nResolution: {3} x {4} dpi",
					image.Width, image.Height, image.BitsPerPixel, image.HorizontalResolution, image.VerticalResolution);
				info.Controls.Add(text);
				info.ShowDialog(this);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (image == null) return;
			e.Graphics.InterpolationMode = smoothing ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
			e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
			e.Graphics.SmoothingMode = antialias ? SmoothingMode.AntiAlias : SmoothingMode.None;
			Size size = autoResize == AutoResizeType.ResizeImage ? ClientSize
				: new Size((int)Math.Round(image.Width * ZoomFactor), (int)Math.Round(image.Height * ZoomFactor));
			e.Graphics.DrawImage(image.Bitmap, new Rectangle(Point.Empty, size));
			base.OnPaint(e);
		}
	}
}
