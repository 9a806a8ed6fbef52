/*
 * Fills a thumbnail control docked on a shown form with the items of the directory given as the
 * one argument. It prints each item's file, page, type, status and thumbnail size. A wrong
 * argument count prints the usage and returns 2.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Drarivan.ThumbnailXpressSdk;

/// <summary>`thumbnails DIR`: a ThumbnailXpress filled from DIR; prints each item.</summary>
static class ThumbnailsExample
{
	public static int Run(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: Examples thumbnails DIR");
			return 2;
		}
		using (Form form = new Form())
		using (ThumbnailXpress thumbnails = new ThumbnailXpress())
		{
			thumbnails.Dock = DockStyle.Fill;
			form.Controls.Add(thumbnails);
			form.Show();
			Application.DoEvents();
			thumbnails.Items.AddItemsFromDirectory(args[0], -1);
			for (int i = 0; i < thumbnails.Items.Count; i++)
			{
				ThumbnailItem item = thumbnails.Items[i];
				// An item whose status is not Complete prints as 0x0.
				Size size = Size.Empty;
				if (item.Status == ThumbnailStatus.Complete)
				{
					using (Bitmap bitmap = item.Bitmap) size = bitmap.Size;
				}
				Console.WriteLine("{0} page {1} {2} {3} {4}x{5}", item.Filename, item.Page, item.Type, item.Status, size.Width, size.Height);
			}
		}
		return 0;
	}
}
