/*
 * Loads the picture named by the single argument into a view docked to a shown form and prints
 * each progress and status event the engine raises. It then prints the picture's size, depth and
 * resolution, and the zoom that best fit chose. A wrong argument count prints the usage and
 * returns 2.
 */
using System;
using System.Windows.Forms;
using Drarivan.ImagXpressSdk;

/// <summary>`image FILE`: loads FILE into an ImageXView on a form, printing the loading's progress
/// and status events and then the picture's information.</summary>
static class ImageExample
{
	public static int Run(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: Examples image FILE");
			return 2;
		}
		using (ImagXpress imagXpress = new ImagXpress())
		using (Form form = new Form())
		{
			ImageXView view = new ImageXView();
			view.Dock = DockStyle.Fill;
			view.AutoResize = AutoResizeType.BestFit;
			form.Controls.Add(view);
			form.Show();
			imagXpress.ProgressPercent = 25;
			imagXpress.ProgressEvent += (s, e) => Console.WriteLine("progress {0}%{1}", e.PercentDone, e.IsComplete ? " complete" : "");
			imagXpress.ImageStatusEvent += (s, e) => Console.WriteLine("status {0} {1}", e.Status, e.Error);
			view.Image = ImageX.FromFile(imagXpress, args[0]);
			// Handles pending window messages before the picture and its zoom are read back.
			Application.DoEvents();
			ImageX image = view.Image;
			Console.WriteLine("{0} x {1}, {2} bits per pixel, {3} x {4} dpi, shown at zoom {5:0.##}",
				image.Width, image.Height, image.BitsPerPixel, image.HorizontalResolution, image.VerticalResolution, view.ZoomFactor);
		}
		return 0;
	}
}
