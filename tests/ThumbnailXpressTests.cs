/*
 * Tests for the thumbnail control, covering items, filters, selection, per-item properties,
 * loading states, settings, layout queries and licensing. ThumbnailHost puts the control on a
 * shown form and creates a unique temporary folder. Its helpers write the pictures a test needs
 * into that folder: solid red bitmaps, a handmade two-page TIFF and a file of eight junk bytes.
 * Names reads back the item file names in collection order, which is how most tests check
 * ordering. Disposing the host disposes the control, then the form, and finally deletes the folder
 * with its contents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Drarivan.ThumbnailXpressSdk;
using Xunit;

/// <summary>A ThumbnailXpress on a shown form, and a folder of pictures made for the test.</summary>
public sealed class ThumbnailHost : IDisposable
{
	public readonly Form Form = new Form();
	public readonly ThumbnailXpress Control = new ThumbnailXpress();
	/// <summary>
	/// A fresh GUID folder under the temp path gives each host its own files, so concurrent hosts
	/// do not collide.
	/// </summary>
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "tn" + Guid.NewGuid().ToString("N"));

	public ThumbnailHost()
	{
		Directory.CreateDirectory(Dir);
		Form.Controls.Add(Control);
		Form.Show();
		// Processes pending window messages so the control is fully created and shown before a
		// test adds items.
		Application.DoEvents();
	}

	/// <summary>
	/// Writes a width by height bitmap filled with red in the given format and returns its full
	/// path; thumbnail tests check that colour in the scaled result.
	/// </summary>
	public string Picture(string name, int width, int height, ImageFormat format)
	{
		string path = Path.Combine(Dir, name);
		using (Bitmap b = new Bitmap(width, height))
		{
			using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Red);
			b.Save(path, format);
		}
		return path;
	}

	/// <summary>An uncompressed grey TIFF of two pages, 40 x 20 and 20 x 40.</summary>
	public string TwoPageTiff(string name)
	{
		string path = Path.Combine(Dir, name);
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			// Little-endian TIFF header: byte order "II", then 42, followed by the offset 8 of the
			// first directory.
			w.Write(0x002A4949);
			w.Write(8);
			int[][] pages = { new[] { 40, 20 }, new[] { 20, 40 } };
			for (int p = 0; p < 2; p++)
			{
				// Pixel data sits right after the directory: its 2-byte count, nine 12-byte
				// entries and a 4-byte next offset. For page 1 the data offset is 8 + 2 + 108 + 4
				// = 122.
				int width = pages[p][0], height = pages[p][1], data = (int)w.BaseStream.Position + 2 + 9 * 12 + 4;
				w.Write((short)9);
				// Standard tags for width, height, 8 bits per sample, no compression,
				// black-is-zero, strip offset, one sample per pixel, rows per strip and strip byte
				// count.
				foreach (int[] tag in new[] { new[] { 256, width }, new[] { 257, height }, new[] { 258, 8 }, new[] { 259, 1 }, new[] { 262, 1 },
					new[] { 273, data }, new[] { 277, 1 }, new[] { 278, height }, new[] { 279, width * height } })
				{
					w.Write((short)tag[0]);
					// Each entry is type SHORT with count 1; the value is written as a 4-byte
					// little-endian int, so the short value sits in the entry's first two bytes.
					w.Write((short)3);
					w.Write(1);
					w.Write(tag[1]);
				}
				// Page 1 links to the next directory, placed after its 800 data bytes at 122 + 800
				// = 922. Page 2 ends the chain with 0.
				w.Write(p == 0 ? data + width * height : 0);
				// All-zero pixels, which makes both pages black.
				w.Write(new byte[width * height]);
			}
		}
		return path;
	}

	public string Broken(string name)
	{
		string path = Path.Combine(Dir, name);
		// Eight bytes with no valid image header, used to produce a Corrupt item and an Error
		// event.
		File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
		return path;
	}

	public List<string> Names()
	{
		List<string> names = new List<string>();
		for (int i = 0; i < Control.Items.Count; i++) names.Add(Path.GetFileName(Control.Items[i].Filename));
		return names;
	}

	public void Dispose()
	{
		Control.Dispose();
		Form.Dispose();
		Directory.Delete(Dir, true);
	}
}

public class ThumbnailXpressTests
{
	[Fact]
	public void ControlStartsOnTheEngineAndIsDisposed()
	{
		// Module expected to exist while a control lives and to be removed after the control is
		// disposed.
		string extracted = Path.Combine(Path.GetTempPath(), "{362145B0-A004-4818-AA71-CD13E9D56060}", "Drarivan.ThumbnailXpress3.Common.3.0.20.0.ssm");
		ThumbnailHost host = new ThumbnailHost();
		Assert.True(File.Exists(extracted));
		Assert.Equal(0, host.Control.Items.Count);
		// Disposed directly rather than with using, so the file check can run after disposal.
		host.Dispose();
		Assert.False(File.Exists(extracted));
	}

	[Fact]
	public void AddsAFilesPages()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			string tiff = host.TwoPageTiff("two.tif");
			// With page -1 and true, each page becomes its own item with 1-based page numbers, so
			// the call returns 2.
			Assert.Equal(2, host.Control.Items.AddItemsFromFile(tiff, -1, true));
			Assert.Equal(1, host.Control.Items[0].Page);
			Assert.Equal(2, host.Control.Items[1].Page);
			// With page 0 and false, the whole file becomes one multipage item, and it is inserted
			// at index 0.
			Assert.Equal(1, host.Control.Items.AddItemsFromFile(tiff, 0, false));
			ThumbnailItem whole = host.Control.Items[0];
			Assert.Equal(2, whole.PageCount);
			Assert.True(whole.MultiPage);
			Assert.Equal(ThumbnailType.Tiff, whole.Type);
			// A file that does not exist fails with ThumbnailXpressException.
			Assert.Throws<ThumbnailXpressException>(() => host.Control.Items.AddItemsFromFile(Path.Combine(host.Dir, "none.png"), -1, false));
		}
	}

	[Fact]
	public void AddsADirectoryThroughEachFilterSetting()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			host.Picture("a.png", 10, 10, ImageFormat.Png);
			host.Picture("B.PNG", 60, 60, ImageFormat.Png);
			host.Picture("c.bmp", 10, 10, ImageFormat.Bmp);
			host.Picture(".hidden.png", 10, 10, ImageFormat.Png);
			Directory.CreateDirectory(Path.Combine(host.Dir, "sub"));
			Directory.CreateDirectory(Path.Combine(host.Dir, "pics"));
			File.SetLastWriteTime(Path.Combine(host.Dir, "c.bmp"), new DateTime(2001, 1, 1));
			// Clears and reloads the folder on each call, so every assertion sees only the filters
			// in effect at that moment.
			Func<string[]> list = () =>
			{
				tx.Items.Clear();
				tx.Items.AddItemsFromDirectory(host.Dir, -1);
				return host.Names().ToArray();
			};
			// Without filters, hidden files and directories are left out, and names sort
			// ordinally, so "B.PNG" comes before "a.png".
			Assert.Equal(new[] { "B.PNG", "a.png", "c.bmp" }, list());
			tx.Items.Clear();
			// A wildcard in the last path part limits the listing to matching files.
			tx.Items.AddItemsFromDirectory(Path.Combine(host.Dir, "a*"), -1);
			Assert.Equal(new[] { "a.png" }, host.Names().ToArray());

			Filter f = tx.CreateFilter("png");
			f.FilenamePattern = "*.png";
			tx.Filters.Add(f);
			// The pattern matches case-insensitively at first, so "B.PNG" passes and "c.bmp" does
			// not.
			Assert.Equal(new[] { "B.PNG", "a.png" }, list());
			f.CaseSensitive = true;
			Assert.Equal(new[] { "a.png" }, list());
			f.IncludeHidden = true;
			Assert.Equal(new[] { ".hidden.png", "a.png" }, list());
			f.IncludeParentDirectory = true;
			// The parent entry "..", when included, comes first and has type ParentDirectory.
			Assert.Equal(new[] { "..", ".hidden.png", "a.png" }, list());
			Assert.Equal(ThumbnailType.ParentDirectory, tx.Items[0].Type);
			f.IncludeParentDirectory = false;
			f.IncludeSubDirectory = true;
			// Subdirectories are listed without being matched against the pattern until
			// MatchAppliesToDirectory is set.
			Assert.Equal(new[] { ".hidden.png", "a.png", "pics", "sub" }, list());
			f.MatchAppliesToDirectory = true;
			f.FilenamePattern = "p*";
			// With the pattern "p*" applied to directories as well, only "pics" matches: no file
			// starts with p, and neither does "sub".
			Assert.Equal(new[] { "pics" }, list());
			f.Enabled = false;
			// A disabled filter is ignored, giving the unfiltered listing again.
			Assert.Equal(new[] { "B.PNG", "a.png", "c.bmp" }, list());

			tx.Filters.Clear();
			Filter size = tx.CreateFilter("size");
			size.Type = FilterType.FileSize;
			size.Comparison = FilterComparison.GreaterThan;
			// Only files strictly larger than a.png pass. The 60 by 60 PNG and the uncompressed
			// BMP are both larger.
			size.FileSize = (int)new FileInfo(Path.Combine(host.Dir, "a.png")).Length;
			tx.Filters.Add(size);
			Assert.Equal(new[] { "B.PNG", "c.bmp" }, list());
			Assert.Equal(FilterComparison.GreaterThan, size.Comparison);

			tx.Filters.Clear();
			Filter date = tx.CreateFilter("date");
			date.Type = FilterType.FileDate;
			// c.bmp's write time was set to 2001 above, so only it is older than 2010.
			date.Comparison = FilterComparison.LessThan;
			date.FileDate = new DateTime(2010, 1, 1);
			tx.Filters.Add(date);
			Assert.Equal(new[] { "c.bmp" }, list());
			Assert.Equal(new DateTime(2010, 1, 1), date.FileDate);
		}
	}

	[Fact]
	public void FiltersAreKeptByNameAndIndex()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			FilterCollection filters = host.Control.Filters;
			// An empty name is replaced when the filter is added; the first such filter becomes
			// "Filter1".
			Filter unnamed = host.Control.CreateFilter("");
			unnamed.FilenamePattern = "GIF";
			filters.Add(unnamed);
			Assert.Equal("Filter1", unnamed.FilterName);
			Filter named = host.Control.CreateFilter("big");
			// A created filter belongs to no collection until it is added or inserted.
			Assert.Equal(-1, filters.IndexOf(named));
			Assert.False(filters.Contains(named));
			filters.Insert(0, named);
			Assert.Equal(0, filters.IndexOf(named));
			List<string> pairs = new List<string>();
			FilterCollectionEnumerator outer = filters.GetEnumerator();
			// Two passes over the same enumerator show that after Unlock it starts again from the
			// start. Each pass yields the same four pairs, checked below.
			for (int pass = 0; pass < 2; pass++)
			{
				// Enumerators must be locked before MoveNext; while one is locked the collection
				// refuses Clear.
				outer.Lock();
				while (outer.MoveNext())
				{
					FilterCollectionEnumerator inner = filters.GetEnumerator();
					inner.Lock();
					while (inner.MoveNext()) pairs.Add(outer.Current.FilterName + "/" + inner.Current.FilterName);
					inner.Unlock();
					Assert.Throws<InvalidOperationException>(() => filters.Clear());
				}
				outer.Unlock();
			}
			Assert.Equal(new[] { "big/big", "big/Filter1", "Filter1/big", "Filter1/Filter1" }, pairs.Skip(4).ToArray());
			Assert.Equal(pairs.Take(4), pairs.Skip(4));
			// A second filter with an existing name is rejected.
			Assert.Throws<ThumbnailXpressException>(() => filters.Add(host.Control.CreateFilter("big")));
			named.FilterName = "huge";
			// Renaming a filter that is already in the collection is seen through the collection's
			// indexer.
			Assert.Equal("huge", filters[0].FilterName);
			filters.Remove(named);
			Assert.Equal(1, filters.Count);
			filters.RemoveAt(0);
			Assert.Equal(0, filters.Count);
		}
	}

	[Fact]
	public void AddsPreparedAndStreamItems()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			string png = host.Picture("a.png", 100, 50, ImageFormat.Png);
			// Explicit adds keep call order; Insert at 0 puts b.bmp first.
			tx.Items.Add(tx.CreateThumbnailItem(png, 1, ThumbnailType.Unknown));
			tx.Items.Insert(0, tx.CreateThumbnailItem(host.Picture("b.bmp", 8, 8, ImageFormat.Bmp), 1, ThumbnailType.Unknown));
			Assert.Equal(new[] { "b.bmp", "a.png" }, host.Names().ToArray());
			// Adding a corrupt file with the second argument true makes the add fail at once.
			Assert.Throws<ThumbnailXpressException>(() => tx.Items.Add(tx.CreateThumbnailItem(host.Broken("x.png"), 1, ThumbnailType.Unknown), true));

			int asked = 0;
			// Raised when the control needs an item's data and does not already have it; the
			// handler supplies the PNG again.
			tx.LoadFromStream += (s, e) => { asked++; using (FileStream fs = File.OpenRead(png)) e.Item.FromStream(fs); };
			ThumbnailItem streamed = tx.CreateThumbnailItem("memory", 1, ThumbnailType.Unknown);
			streamed.UserTag = "tag";
			using (FileStream fs = File.OpenRead(png)) streamed.FromStream(fs);
			// The stream was given up front, so adding the item does not raise LoadFromStream.
			tx.Items.AddItemFromStream(streamed);
			Assert.Equal(0, asked);
			Assert.Equal(ThumbnailStatus.Complete, tx.Items[2].Status);
			Assert.Equal("tag", tx.Items[2].UserTag);
			// After the cache is cleared, reading the bitmap has to reload the item, which raises
			// LoadFromStream once. The 100 by 50 picture comes back as 80 by 40, keeping its 2:1
			// ratio.
			tx.ThumbnailCache.CacheClear();
			Assert.Equal(new Size(80, 40), tx.Items[2].Bitmap.Size);
			Assert.Equal(1, asked);

			ThumbnailItem late = tx.CreateThumbnailItem("memory2", 1, ThumbnailType.Unknown);
			late.UserTag = 2;
			// Inserting an item without stream data raises LoadFromStream at once, and the type is
			// found from the supplied PNG.
			tx.Items.InsertItemFromStream(0, late);
			Assert.Equal(2, asked);
			Assert.Equal(ThumbnailType.Png, tx.Items[0].Type);

			using (ThumbnailHost second = new ThumbnailHost())
			{
				ThumbnailXpress other = second.Control;
				for (int i = 0; i < 3; i++) other.Items.AddItemsFromFile(png, -1, false);
				ThumbnailItem own = other.CreateThumbnailItem("memory3", 1, ThumbnailType.Unknown);
				own.UserTag = "own";
				using (FileStream fs = File.OpenRead(png)) own.FromStream(fs);
				other.Items.AddItemFromStream(own);
				other.Items.AddItemsFromFile(png, -1, false);
				// UserTag belongs to each item. Items added from files have null, and the stream
				// item keeps its own tag among them.
				Assert.Equal(new object[] { null, null, null, "own", null }, Enumerable.Range(0, 5).Select(i => other.Items[i].UserTag).ToArray());
				other.Items.Clear();
				// Clearing the second control leaves the first control's items and tags untouched;
				// items there are now late, b, a and streamed.
				Assert.Equal(new object[] { 2, null, null, "tag" }, Enumerable.Range(0, 4).Select(i => tx.Items[i].UserTag).ToArray());
			}
			Assert.Equal("tag", tx.Items[3].UserTag);
		}
	}

	[Fact]
	public void QueriesRemovesAndIteratesItems()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailItemCollection items = host.Control.Items;
			foreach (string n in new[] { "a", "b", "c" }) items.AddItemsFromFile(host.Picture(n + ".png", 4, 4, ImageFormat.Png), -1, false);
			ThumbnailItem b = items[1];
			Assert.Equal(3, items.Count);
			Assert.True(items.Contains(b));
			Assert.Equal(1, items.IndexOf(b));
			items.Remove(b);
			Assert.False(items.Contains(b));
			Assert.Equal(-1, items.IndexOf(b));
			// After b is removed, index 0 is a.png, so only c.png remains.
			items.RemoveAt(0);
			Assert.Equal(new[] { "c.png" }, host.Names().ToArray());
			items[0].UserTag = "kept";
			ThumbnailItem[] copy = new ThumbnailItem[1];
			items.CopyTo(copy, 0);
			Assert.Equal("kept", copy[0].UserTag);
			// Refresh keeps the item count unchanged.
			items.Refresh();
			Assert.Equal(1, items.Count);

			ThumbnailItemCollectionEnumerator en = items.GetEnumerator();
			// An enumerator refuses MoveNext until it is locked, and while it is locked the
			// collection refuses removal.
			Assert.Throws<InvalidOperationException>(() => en.MoveNext());
			en.Lock();
			Assert.Throws<InvalidOperationException>(() => items.RemoveAt(0));
			Assert.True(en.MoveNext());
			Assert.Equal("c.png", Path.GetFileName(en.Current.Filename));
			Assert.False(en.MoveNext());
			en.Unlock();
			// Locking again restarts the enumerator, so MoveNext succeeds on the one item once
			// more.
			en.Lock();
			Assert.True(en.MoveNext());
			int seen = 0;
			// A foreach loop still works while another enumerator holds the lock.
			foreach (ThumbnailItem item in items) seen++;
			Assert.Equal(1, seen);
			en.Unlock();
			items.Clear();
			Assert.Equal(0, items.Count);
		}
	}

	[Fact]
	public void SelectsItems()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			int changes = 0;
			tx.SelectedIndexChanged += (s, e) => changes++;
			for (int i = 0; i < 3; i++) tx.Items.AddItemsFromFile(host.Picture(i + ".png", 4, 4, ImageFormat.Png), -1, false);
			tx.SelectionMode = SelectionMode.MultiExtended;
			Assert.Equal(SelectionMode.MultiExtended, tx.SelectionMode);
			SelectedThumbnailItemCollection sel = tx.SelectedItems;
			sel.Add(tx.Items[2]);
			sel.Insert(0, tx.Items[0]);
			Assert.Equal(2, sel.Count);
			Assert.True(sel.Contains(tx.Items[2]));
			Assert.False(sel.Contains(tx.Items[1]));
			Assert.Equal(-1, sel.IndexOf(tx.Items[1]));
			Assert.Equal(0, sel.IndexOf(tx.Items[0]));
			sel.Remove(tx.Items[0]);
			Assert.Equal("2.png", Path.GetFileName(sel[0].Filename));
			sel.RemoveAt(0);
			sel.Add(tx.Items[1]);
			tx.SelectionMode = SelectionMode.One;
			// In single-selection mode, adding one item leaves only that item selected.
			sel.Add(tx.Items[0]);
			Assert.Equal(1, sel.Count);
			sel.Clear();
			Assert.Equal(0, sel.Count);
			// The expected seven matches the seven calls made on sel, from the first Add to Clear.
			Assert.Equal(7, changes);
		}
	}

	[Fact]
	public void ItemPropertiesAreKeptByTheEngine()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			// The file is added as one item, so setting its Page to 2 is valid, while page 3 is
			// rejected below.
			tx.Items.AddItemsFromFile(host.TwoPageTiff("two.tif"), -1, false);
			ThumbnailItem item = tx.Items[0];
			item.Descriptor = "first";
			item.PdfPassword = "secret";
			item.Page = 2;
			item.UserTag = 7;
			// Reading the item again returns the same stored values, so the control keeps them
			// rather than the wrapper object.
			ThumbnailItem again = tx.Items[0];
			Assert.Equal("first", again.Descriptor);
			Assert.Equal("secret", again.PdfPassword);
			Assert.Equal(2, again.Page);
			Assert.Equal(7, again.UserTag);
			// Page 2 is 20 by 40, and its thumbnail is 40 by 80, with the same 1:2 ratio.
			Assert.Equal(new Size(40, 80), again.Bitmap.Size);
			Assert.Throws<ThumbnailXpressException>(() => item.Page = 3);
			string png = host.Picture("p.png", 10, 10, ImageFormat.Png);
			// Changing Filename reloads the item, so its type and multipage flag follow the new
			// PNG.
			item.Filename = png;
			Assert.Equal(png, tx.Items[0].Filename);
			Assert.Equal(ThumbnailType.Png, tx.Items[0].Type);
			Assert.False(tx.Items[0].MultiPage);
		}
	}

	[Fact]
	public void ThumbnailsFitTheCellAndBrokenFilesAreCorrupt()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			List<Drarivan.ThumbnailXpressSdk.ErrorEventArgs> errors = new List<Drarivan.ThumbnailXpressSdk.ErrorEventArgs>();
			List<int> complete = new List<int>();
			tx.Error += (s, e) => errors.Add(e);
			tx.ItemComplete += (s, e) => complete.Add(e.ItemIndex);
			tx.CellWidth = 60;
			tx.CellHeight = 60;
			// A 100 by 50 picture in a 60 by 60 cell scales by 0.6 to 60 by 30; its centre pixel
			// (30, 15) stays red.
			tx.Items.AddItemsFromFile(host.Picture("wide.png", 100, 50, ImageFormat.Png), -1, false);
			tx.Items.AddItemsFromFile(host.Broken("broken.png"), -1, false);
			// Only the good item raises ItemComplete; the broken one raises Error instead.
			Assert.Equal(new[] { 0 }, complete.ToArray());
			ThumbnailItem good = tx.Items[0];
			Assert.Equal(ThumbnailStatus.Complete, good.Status);
			using (Bitmap b = good.Bitmap)
			{
				Assert.Equal(new Size(60, 30), b.Size);
				Assert.Equal(Color.Red.ToArgb(), b.GetPixel(30, 15).ToArgb());
			}
			IntPtr dib = good.Hdib;
			// The DIB starts with a BITMAPINFOHEADER, whose width is at byte 4 and height at byte
			// 8. The caller frees the returned memory.
			Assert.Equal(60, System.Runtime.InteropServices.Marshal.ReadInt32(dib, 4));
			Assert.Equal(30, System.Runtime.InteropServices.Marshal.ReadInt32(dib, 8));
			System.Runtime.InteropServices.Marshal.FreeHGlobal(dib);
			IntPtr h = good.Hbitmap;
			Assert.NotEqual(IntPtr.Zero, h);
			// The HBITMAP handed out is released through the item's own DisposeHbitmap.
			good.DisposeHbitmap(h);

			ThumbnailItem bad = tx.Items[1];
			Assert.Equal(ThumbnailStatus.Corrupt, bad.Status);
			Assert.NotEqual(0, bad.ErrorNumber);
			Assert.NotEqual("", bad.ErrorDescription);
			Assert.Single(errors);
			Assert.Equal(1, errors[0].ItemIndex);
			Assert.Equal(bad.ErrorNumber, errors[0].Number);
			// A corrupt item has no bitmap, and reading it throws.
			Assert.Throws<ThumbnailXpressException>(() => bad.Bitmap);
		}
	}

	[Fact]
	public void UpdatesWaitAndCanBeCanceled()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			List<int> complete = new List<int>();
			tx.ItemComplete += (s, e) => complete.Add(e.ItemIndex);
			// Between BeginUpdate and EndUpdate, added items stay Pending.
			tx.BeginUpdate();
			tx.Items.AddItemsFromFile(host.Picture("a.png", 4, 4, ImageFormat.Png), -1, false);
			tx.Items.AddItemsFromFile(host.Picture("b.png", 4, 4, ImageFormat.Png), -1, false);
			Assert.Equal(ThumbnailStatus.Pending, tx.Items[0].Status);
			tx.Cancel();
			// After Cancel, ending the update completes nothing and the items are marked Canceled.
			tx.EndUpdate();
			Assert.Empty(complete);
			Assert.Equal(ThumbnailStatus.Canceled, tx.Items[1].Status);
			tx.ResetCanceledItem(tx.Items[1]);
			Assert.Equal(new[] { 1 }, complete.ToArray());
			// Only item 0 is still canceled, so resetting all of them completes just index 0.
			tx.ResetAllCanceledItems();
			Assert.Equal(new[] { 1, 0 }, complete.ToArray());
		}
	}

	[Fact]
	public void SettingsAreKeptAndAnsweredBack()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			tx.SelectBackColor = Color.Blue;
			tx.TextBackColor = Color.Green;
			tx.CellSpacingColor = Color.Yellow;
			tx.CellBorderColor = Color.Black;
			tx.BackColor = Color.White;
			tx.ForeColor = Color.Red;
			tx.Font = new Font(FontFamily.GenericSansSerif, 12);
			tx.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			tx.CellWidth = 50; tx.CellHeight = 40; tx.CellHorizontalSpacing = 3; tx.CellVerticalSpacing = 4; tx.CellBorderWidth = 2;
			tx.LeftMargin = 6; tx.TopMargin = 7; tx.RightMargin = 8; tx.BottomMargin = 9;
			tx.DescriptorAlignment = DescriptorAlignments.AlignRight;
			tx.DescriptorDisplayMethod = DescriptorDisplayMethods.Descriptor;
			tx.ErrorAction = ErrorAction.Nothing;
			tx.ShowImagePlaceholders = false; tx.ShowHourglass = false; tx.PreserveBlack = true; tx.CameraRaw = true;
			tx.MaximumThumbnailBitDepth = 8; tx.ScrollDirection = ScrollDirection.Horizontal;
			tx.MaximumThreadCount = 2; tx.ThreadHungThreshold = 500; tx.ThreadStartThreshold = 50;
			tx.FtpUserName = "user"; tx.FtpPassword = "pw"; tx.ProxyServer = "proxy:8080"; tx.PdfPassword = "pdf";
			tx.DblClickDirectoryDrillDown = false; tx.IntraComponentThumbnailDragDropEnabled = true; tx.InterComponentThumbnailDragDropEnabled = true;
			tx.EnableAsDragSourceForExternalDragDrop = true; tx.EnableAsDropTargetForExternalDragDrop = true;
			tx.Debug = true; tx.DebugLogFile = "/tmp/tn.log"; tx.DebugErrorLevel = DebugErrorLevel.Detailed; tx.ThumbnailCache.CacheMemoryLimit = 4096;

			Assert.Equal(Color.Blue.ToArgb(), tx.SelectBackColor.ToArgb());
			Assert.Equal(Color.Green.ToArgb(), tx.TextBackColor.ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), tx.CellSpacingColor.ToArgb());
			Assert.Equal(Color.Black.ToArgb(), tx.CellBorderColor.ToArgb());
			Assert.Equal(System.Windows.Forms.BorderStyle.Fixed3D, tx.BorderStyle);
			Assert.Equal(new[] { 50, 40, 3, 4, 2, 6, 7, 8, 9 }, new[] { tx.CellWidth, tx.CellHeight, tx.CellHorizontalSpacing, tx.CellVerticalSpacing, tx.CellBorderWidth, tx.LeftMargin, tx.TopMargin, tx.RightMargin, tx.BottomMargin });
			Assert.Equal(DescriptorAlignments.AlignRight, tx.DescriptorAlignment);
			Assert.Equal(DescriptorDisplayMethods.Descriptor, tx.DescriptorDisplayMethod);
			Assert.Equal(ErrorAction.Nothing, tx.ErrorAction);
			Assert.Equal(new[] { false, false, true, true }, new[] { tx.ShowImagePlaceholders, tx.ShowHourglass, tx.PreserveBlack, tx.CameraRaw });
			Assert.Equal(8, tx.MaximumThumbnailBitDepth);
			Assert.Equal(ScrollDirection.Horizontal, tx.ScrollDirection);
			Assert.Equal(new[] { 2, 500, 50, 4096 }, new[] { tx.MaximumThreadCount, tx.ThreadHungThreshold, tx.ThreadStartThreshold, tx.ThumbnailCache.CacheMemoryLimit });
			Assert.Equal(new[] { "user", "pw", "proxy:8080", "pdf", "/tmp/tn.log" }, new[] { tx.FtpUserName, tx.FtpPassword, tx.ProxyServer, tx.PdfPassword, tx.DebugLogFile });
			// AllowDrop reads true after external drop targeting is turned on.
			Assert.Equal(new[] { false, true, true, true, true, true, true }, new[] { tx.DblClickDirectoryDrillDown, tx.IntraComponentThumbnailDragDropEnabled, tx.InterComponentThumbnailDragDropEnabled, tx.EnableAsDragSourceForExternalDragDrop, tx.EnableAsDropTargetForExternalDragDrop, tx.AllowDrop, tx.Debug });
			Assert.Equal(DebugErrorLevel.Detailed, tx.DebugErrorLevel);

			// Invalid values for width, bit depth and alignment are rejected, and CellWidth keeps
			// its previous value of 50.
			Assert.Throws<ThumbnailXpressException>(() => tx.CellWidth = 0);
			Assert.Throws<ThumbnailXpressException>(() => tx.MaximumThumbnailBitDepth = 7);
			Assert.Throws<ThumbnailXpressException>(() => tx.DescriptorAlignment = (DescriptorAlignments)9);
			Assert.Equal(50, tx.CellWidth);
		}
	}

	[Fact]
	public void ViewQueriesFollowTheCellLayout()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			ThumbnailXpress tx = host.Control;
			tx.CellWidth = 40; tx.CellHeight = 40; tx.CellBorderWidth = 0; tx.CellHorizontalSpacing = 5; tx.CellVerticalSpacing = 5;
			tx.LeftMargin = 10; tx.TopMargin = 10; tx.RightMargin = 10; tx.BottomMargin = 10;
			// The display area is the client area minus the margins; these numbers imply a 200 by
			// 200 client.
			Assert.Equal(Rectangle.FromLTRB(10, 10, 190, 190), tx.DisplayRectangle);
			// With no items there is no top visible item.
			Assert.Equal(-1, tx.TopVisibleItem == null ? -1 : 0);
			string png = host.Picture("a.png", 4, 4, ImageFormat.Png);
			for (int i = 0; i < 30; i++) tx.Items.AddItemsFromFile(png, -1, false);
			// Within 180 pixels, 4 cells of 40 with 3 gaps of 5 take 175 pixels, and a fifth cell
			// would need 220; the same holds for rows.
			Assert.Equal(4, tx.VisibleColumnCount);
			Assert.Equal(4, tx.VisibleRowCount);
			// Item 5 is at row 1, column 1, so each coordinate is 10 + 1 × (40 + 5) = 55.
			Assert.Equal(new Rectangle(55, 55, 40, 40), tx.GetItemRectangle(5));
			Assert.Equal(5, tx.Items.IndexOf(tx.GetItemFromPoint(new Point(60, 60))));
			// x = 52 falls in the gap between columns, from 50 to 55, so no item is hit.
			Assert.Null(tx.GetItemFromPoint(new Point(52, 60)));
			tx.EnsureVisible(29);
			// Item 29 is in row 7. Showing it with 4 visible rows puts row 4 at the top, which
			// starts at item 16.
			Assert.Equal(16, tx.Items.IndexOf(tx.TopVisibleItem));
			tx.ScrollItems(ScrollItemsType.ItemIndex, 0);
			Assert.Equal(0, tx.Items.IndexOf(tx.TopVisibleItem));
			// Scrolling by one page moves 4 × 4 = 16 items.
			tx.ScrollItems(ScrollItemsType.Page, 1);
			Assert.Equal(16, tx.Items.IndexOf(tx.TopVisibleItem));
			tx.ShowScrollBar(false);
		}
	}

	[Fact]
	public void LicensingRefusesEveryUnlock()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			Licensing lic = host.Control.Licensing;
			// Every unlock call returns false, except the PDF runtime unlock, which throws.
			Assert.False(lic.UnlockRuntime(1, 2, 3, 4));
			Assert.False(lic.UnlockWeb("key"));
			Assert.False(lic.UnlockIXRuntime(1, 2, 3, 4));
			Assert.Throws<ThumbnailXpressException>(() => lic.UnlockPdfXpressRuntime(1, 2, 3, 4));
			Assert.Equal(EvaluationMode.TrialDialog, lic.EvaluationMode);
			lic.EvaluationMode = EvaluationMode.Timeout;
			Assert.Equal(EvaluationMode.Timeout, lic.EvaluationMode);
			lic.IXLicenseEdition = IXLicenseEdition.Photo;
			Assert.Equal(IXLicenseEdition.Photo, lic.IXLicenseEdition);
		}
	}

	[Fact]
	public void AboutBoxShowsItsDialog()
	{
		using (ThumbnailHost host = new ThumbnailHost())
		{
			string title = null;
			// The callback records the caption of the dialog AboutBox opens, so the title can be
			// checked after the call returns.
			Dialogs.WhenOpen("About", dialog => title = dialog.Text);
			host.Control.AboutBox();
			Assert.Equal("About Drarivan.ThumbnailXpressSdk", title);
		}
	}
}
