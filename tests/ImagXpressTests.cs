/*
 * Runs xUnit facts on the ImagXpress workspace, on loading, on views and on the default context
 * menu, all on real WinForms forms. Picture writes a solid red PNG to the temp folder, and each
 * test deletes it at the end. Menus and dialogs are worked from Application.Idle handlers, which
 * WithMenu and Dialogs.WhenOpen register before the menu or dialog opens. The menu test reads the
 * check marks in the zoom submenu only after ZoomPopup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Drarivan.ImagXpressSdk;
using Xunit;

/// <summary>Closes the dialog a test opens.</summary>
public static class Dialogs
{
	/// <summary>Runs `action` while a dialog whose title starts with `title` is open, then closes it.</summary>
	public static void WhenOpen(string title, Action<Form> action)
	{
		EventHandler idle = null;
		idle = (s, e) =>
		{
			// On each idle pass this looks for the first open form whose title starts with the
			// given title; until one is found, the handler stays attached and tries again.
			Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text.StartsWith(title));
			if (form == null) return;
			// Detaching before the action runs keeps it to a single run.
			Application.Idle -= idle;
			action(form);
			form.Close();
		};
		// The dialog is found from inside the call that opens it, so WhenOpen must be called
		// before that call.
		Application.Idle += idle;
	}
}

public class ImagXpressTests
{
	/// <summary>
	/// The tests expect this file to exist while any ImagXpress is alive and to be gone once the
	/// last one is disposed.
	/// </summary>
	static readonly string Extracted = Path.Combine(Path.GetTempPath(), "{8D4C2E71-0001-4B9A-A6F3-2C5E9B0D1A77}", "Drarivan.ImagXpress10.Common.10.0.21.0.ssm");

	static string Picture(int width, int height)
	{
		// A fresh GUID in the name gives each call its own file.
		string path = Path.Combine(Path.GetTempPath(), "ix" + Guid.NewGuid().ToString("N") + ".png");
		using (Bitmap b = new Bitmap(width, height))
		{
			using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Red);
			b.Save(path, ImageFormat.Png);
		}
		return path;
	}

	/// <summary>Shows the view's menu as a right click does and runs `action` while it is open.</summary>
	static void WithMenu(ImageXView view, Action<ContextMenu> action)
	{
		ContextMenu menu = view.ContextMenu;
		EventHandler idle = null;
		idle = (s, e) =>
		{
			// The handler removes itself before acting so that it runs once, then closes the menu
			// through the non-public Hide.
			Application.Idle -= idle;
			action(menu);
			typeof(ContextMenu).GetMethod("Hide", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, null);
		};
		Application.Idle += idle;
		menu.Show(view, new Point(1, 1));
	}

	/// <summary>A 200 x 200 view on the form, shown.</summary>
	static ImageXView ShownView(Form form)
	{
		ImageXView view = new ImageXView();
		view.Size = new Size(200, 200);
		form.Controls.Add(view);
		form.Show();
		Application.DoEvents();
		return view;
	}

	static MenuItem Item(ContextMenu menu, string text)
	{
		// Searches the top-level items and then the submenu of the first item; First throws if no
		// item has exactly that text.
		return menu.MenuItems.Cast<MenuItem>().Concat(menu.MenuItems[0].MenuItems.Cast<MenuItem>()).First(i => i.Text == text);
	}

	static void ZoomPopup(ContextMenu menu)
	{
		// Raises the first item's Popup through its non-public OnPopup, as opening the submenu
		// would, before the test reads its check marks.
		typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu.MenuItems[0], new object[] { EventArgs.Empty });
	}

	[Fact]
	public void CreatesAndReleasesTheWorkspace()
	{
		Container container = new Container();
		ImagXpress inContainer = new ImagXpress(container);
		ImagXpress alone = new ImagXpress();
		// Constructing either instance extracts the file. Disposing the container disposes only
		// inContainer, so the file survives until alone, the last live instance, is disposed.
		Assert.True(File.Exists(Extracted));
		Assert.NotNull(alone.Licensing);
		Assert.Same(inContainer, container.Components[0]);
		container.Dispose();
		Assert.True(File.Exists(Extracted));
		alone.Dispose();
		Assert.False(File.Exists(Extracted));
		Assert.False(alone.Debug);
	}

	[Fact]
	public void DebugSettingsAreKeptByTheEngine()
	{
		using (ImagXpress ix = new ImagXpress())
		{
			ix.Debug = true;
			ix.DebugLogFile = "/tmp/ix.log";
			ix.DebugErrorLevel = DebugErrorLevel.Detailed;
			Assert.True(ix.Debug);
			Assert.Equal("/tmp/ix.log", ix.DebugLogFile);
			Assert.Equal(DebugErrorLevel.Detailed, ix.DebugErrorLevel);
			// An undefined enum value is rejected and the earlier level is kept.
			Assert.Throws<InvalidEnumArgumentException>(() => ix.DebugErrorLevel = (DebugErrorLevel)99);
			Assert.Equal(DebugErrorLevel.Detailed, ix.DebugErrorLevel);
		}
	}

	[Fact]
	public void ProgressPercentIsKeptWithinItsRange()
	{
		using (ImagXpress ix = new ImagXpress())
		{
			// The default is 10; both 0 and 101 are rejected, and 100 stays in place.
			Assert.Equal(10, ix.ProgressPercent);
			ix.ProgressPercent = 100;
			Assert.Equal(100, ix.ProgressPercent);
			Assert.Throws<ArgumentOutOfRangeException>(() => ix.ProgressPercent = 0);
			Assert.Throws<ArgumentOutOfRangeException>(() => ix.ProgressPercent = 101);
			Assert.Equal(100, ix.ProgressPercent);
		}
	}

	[Fact]
	public void LoadingRaisesProgressAndStatus()
	{
		string file = Picture(8, 40);
		using (ImagXpress ix = new ImagXpress())
		{
			List<string> events = new List<string>();
			// The progress handler is attached only for the second load, so the first load records
			// status events alone.
			ImagXpress.ProgressEventHandler progress = (s, e) => events.Add(e.PercentDone + (e.IsComplete ? " done" : "") + (e.Image != null ? "" : " no image"));
			ix.ImageStatusEvent += (s, e) => events.Add(e.Status + " " + e.Error + (e.Status == ImageStatus.Complete ? " " + e.Image.Width + "x" + e.Image.Height : ""));
			ImageX.FromFile(ix, file);
			Assert.Equal(new[] { "Loading Success", "Complete Success 8x40" }, events.ToArray());
			events.Clear();
			ix.ProgressPercent = 30;
			ix.ProgressEvent += progress;
			ImageX picture = ImageX.FromFile(ix, file);
			// With ProgressPercent at 30, events come at 30, 60 and 90 and then at 100 flagged
			// complete, between the Loading and Complete statuses.
			Assert.Equal(new[] { "Loading Success", "30", "60", "90", "100 done", "Complete Success 8x40" }, events.ToArray());
			events.Clear();
			ix.ProgressEvent -= progress;
			// Three arbitrary bytes give a Loading status and then an Error status, and the load
			// throws.
			File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
			Assert.Throws<ImagXpressException>(() => ImageX.FromFile(ix, file));
			Assert.Equal(new[] { "Loading Success", "Error ErrorUnsupportedFormat" }, events.ToArray());
			ix.Dispose();
			Assert.Throws<ImagXpressException>(() => ImageX.FromFile(ix, file));
		}
		File.Delete(file);
	}

	[Fact]
	public void ShowsALoadedPictureInAView()
	{
		string file = Picture(100, 50);
		using (ImagXpress ix = new ImagXpress())
		using (Form form = new Form())
		{
			ImageXView view = ShownView(form);
			ImageX picture = ImageX.FromFile(ix, file);
			Assert.Equal(new[] { 100, 50, 32 }, new[] { picture.Width, picture.Height, picture.BitsPerPixel });
			view.Image = picture;
			view.ZoomFactor = 0.5;
			using (Bitmap shown = new Bitmap(200, 200))
			{
				view.DrawToBitmap(shown, new Rectangle(0, 0, 200, 200));
				// At zoom 0.5 the 100 x 50 picture covers 50 x 25 pixels from the corner, so
				// (40,20) is red and (60,20) is not.
				Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(40, 20).ToArgb());
				Assert.NotEqual(Color.Red.ToArgb(), shown.GetPixel(60, 20).ToArgb());
				view.AutoResize = AutoResizeType.BestFit;
				// Best fit in the 200 x 200 view takes the smaller of 200/100 and 200/50, a zoom
				// of 2. The picture then fills 200 x 100, so (190,90) is red and (190,110) is not.
				Assert.Equal(2.0, view.ZoomFactor);
				view.DrawToBitmap(shown, new Rectangle(0, 0, 200, 200));
				Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(190, 90).ToArgb());
				Assert.NotEqual(Color.Red.ToArgb(), shown.GetPixel(190, 110).ToArgb());
			}
			Assert.IsType<ImagXpressDefaultContextMenu>(view.ContextMenu);
		}
		File.Delete(file);
	}

	[Fact]
	public void TheDefaultMenuZoomsFitsAndToggles()
	{
		string file = Picture(100, 50);
		using (ImagXpress ix = new ImagXpress())
		using (Form form = new Form())
		{
			ImageXView view = ShownView(form);
			view.Image = ImageX.FromFile(ix, file);
			view.AutoResize = AutoResizeType.FitHeight;
			WithMenu(view, menu =>
			{
				Item(menu, "200%").PerformClick();
				// Picking a zoom percentage switches AutoResize from FitHeight to CropImage.
				Assert.Equal(AutoResizeType.CropImage, view.AutoResize);
				Assert.Equal(2.0, view.ZoomFactor);
				ZoomPopup(menu);
				Assert.True(Item(menu, "200%").Checked);
				Item(menu, "25%").PerformClick();
				Assert.Equal(0.25, view.ZoomFactor);
				Item(menu, "Fit To Width").PerformClick();
				ZoomPopup(menu);
				Assert.Equal(AutoResizeType.FitWidth, view.AutoResize);
				Assert.True(Item(menu, "Fit To Width").Checked);
				Assert.False(Item(menu, "25%").Checked);
				Item(menu, "Best Fit").PerformClick();
				Assert.Equal(AutoResizeType.BestFit, view.AutoResize);
				// Dither starts checked, and clicking the three toggles clears all three view
				// flags.
				Assert.True(Item(menu, "Dither").Checked);
				foreach (string toggle in new[] { "Dither", "Antialias", "Smooth" }) Item(menu, toggle).PerformClick();
				Assert.False(view.Dithered || view.Antialias || view.Smoothing);
			});
			// A menu opened afterwards shows Smooth unchecked, matching the view's state.
			WithMenu(view, menu => Assert.False(Item(menu, "Smooth").Checked));
		}
		File.Delete(file);
	}

	[Fact]
	public void ImageInfoFollowsTheViewsPicture()
	{
		string file = Picture(100, 50);
		using (ImagXpress ix = new ImagXpress())
		using (Form form = new Form())
		{
			ImageXView view = ShownView(form);
			// Image Info is disabled while the view has no picture.
			WithMenu(view, menu => Assert.False(Item(menu, "Image Info").Enabled));
			view.Image = ImageX.FromFile(ix, file);
			string info = null;
			WithMenu(view, menu =>
			{
				Assert.True(Item(menu, "Image Info").Enabled);
				// Registered inside the menu action so it catches the dialog that the next click
				// opens, copying the first control's text before it closes the dialog.
				Dialogs.WhenOpen("Image Info", dialog => info = dialog.Controls[0].Text);
				Item(menu, "Image Info").PerformClick();
			});
			Assert.StartsWith("Width: 100\nHeight: 50\nBits per pixel: 32\nResolution: ", info);
		}
		File.Delete(file);
	}

	[Fact]
	public void AboutBoxShowsItsDialog()
	{
		using (ImagXpress ix = new ImagXpress())
		{
			string title = null;
			Dialogs.WhenOpen("About", dialog => title = dialog.Text);
			ix.AboutBox();
			Assert.Equal("About Drarivan.ImagXpress10.Net", title);
		}
	}
}
