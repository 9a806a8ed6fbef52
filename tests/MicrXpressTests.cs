/*
 * Glyphs makes test material for the MICR reader. Shapes holds a 5 x 7 pattern for each digit and
 * for the four parser symbols, and Draw renders strings of them at fixed pixel spacing. Dib and
 * Indexed turn a rendering into the other picture forms the reader takes, and Taught trains a
 * MicrXpress on all fourteen shapes. MicrXpressTests reads drawn lines back and checks their text,
 * confidences and areas, the reader settings, training and Parser's split of a line into fields.
 * The expected rectangles and texts all follow from Draw's geometry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Drarivan.MicrXpressSdk;
using Xunit;

/// <summary>Glyphs of 5 x 7 cells drawn 3 pixels a cell, and the pictures made of them.</summary>
public static class Glyphs
{
	public const string Symbols = "\u2446\u2447\u2448\u2449";
	public static readonly Dictionary<char, string[]> Shapes = new Dictionary<char, string[]>
	{
		{ '0', new[] { ".###.", "#...#", "#..##", "#.#.#", "##..#", "#...#", ".###." } },
		{ '1', new[] { "..#..", ".##..", "..#..", "..#..", "..#..", "..#..", ".###." } },
		{ '2', new[] { ".###.", "#...#", "....#", "...#.", "..#..", ".#...", "#####" } },
		{ '3', new[] { "#####", "...#.", "..#..", "...#.", "....#", "#...#", ".###." } },
		{ '4', new[] { "...#.", "..##.", ".#.#.", "#..#.", "#####", "...#.", "...#." } },
		{ '5', new[] { "#####", "#....", "####.", "....#", "....#", "#...#", ".###." } },
		{ '6', new[] { "..##.", ".#...", "#....", "####.", "#...#", "#...#", ".###." } },
		{ '7', new[] { "#####", "....#", "...#.", "..#..", ".#...", ".#...", ".#..." } },
		{ '8', new[] { ".###.", "#...#", "#...#", ".###.", "#...#", "#...#", ".###." } },
		{ '9', new[] { ".###.", "#...#", "#...#", ".####", "....#", "...#.", ".##.." } },
		{ Parser.Transit, new[] { "#..##", "#..##", "#####", "#....", "#####", "#..##", "#..##" } },
		{ Parser.Amount, new[] { "##.##", "#####", "..#..", "..#..", "..#..", "#####", "##.##" } },
		{ Parser.OnUs, new[] { "#####", "#.#.#", "#####", ".....", "#####", "#.#.#", "#####" } },
		{ Parser.Dash, new[] { ".....", ".....", "#####", "#####", "#####", ".....", "....." } },
	};

	/// <summary>Black text on white, 24 bpp, a line per string; a space leaves a wide gap.</summary>
	public static Bitmap Draw(params string[] lines)
	{
		// The picture is 980 pixels wide and 20 plus 36 per line high. A glyph covers 15 x 21
		// pixels, and the next one begins 21 pixels on (30 after a space), so the first glyph of
		// line l has its corner at (10, 10 + 36 l).
		Bitmap b = new Bitmap(20 + 24 * 40, 20 + 36 * lines.Length, PixelFormat.Format24bppRgb);
		using (Graphics g = Graphics.FromImage(b))
		{
			g.Clear(Color.White);
			for (int l = 0; l < lines.Length; l++)
			{
				int x = 10;
				foreach (char c in lines[l])
				{
					if (c != ' ')
					{
						string[] rows = Shapes[c];
						for (int r = 0; r < 7; r++)
							for (int k = 0; k < 5; k++)
								if (rows[r][k] == '#') g.FillRectangle(Brushes.Black, x + 3 * k, 10 + 36 * l + 3 * r, 3, 3);
					}
					x += c == ' ' ? 30 : 21;
				}
			}
		}
		return b;
	}

	/// <summary>The picture as a packed DIB: header, palette, bottom-up rows of 24 bpp.</summary>
	public static IntPtr Dib(Bitmap b)
	{
		// Each row is padded to a multiple of 4 bytes: a 5-pixel-wide picture needs 15 bytes and
		// gets 16, while Draw's 980-wide picture needs 2940, already a multiple of 4.
		int stride = (b.Width * 3 + 3) & ~3;
		IntPtr dib = Marshal.AllocHGlobal(40 + stride * b.Height);
		// Ten ints make the 40-byte header. They give its size, the width, a positive height (so
		// rows are stored bottom-up), 1 plane in the low half and 24 bits in the high half of the
		// fourth int, no compression, the image size, and zeros.
		int[] header = { 40, b.Width, b.Height, 1 | (24 << 16), 0, stride * b.Height, 0, 0, 0, 0 };
		Marshal.Copy(header, 0, dib, 10);
		byte[] rows = new byte[stride * b.Height];
		for (int y = 0; y < b.Height; y++)
			for (int x = 0; x < b.Width; x++)
			{
				Color c = b.GetPixel(x, y);
				// Picture row y goes to DIB row Height-1-y in blue, green, red byte order, and the
				// padding bytes stay zero.
				int at = (b.Height - 1 - y) * stride + x * 3;
				rows[at] = c.B; rows[at + 1] = c.G; rows[at + 2] = c.R;
			}
		Marshal.Copy(rows, 0, dib + 40, rows.Length);
		return dib;
	}

	/// <summary>The picture as an indexed bitmap; `negative` puts the light colour first.</summary>
	public static Bitmap Indexed(Bitmap source, PixelFormat format, bool negative)
	{
		Bitmap b = new Bitmap(source.Width, source.Height, format);
		ColorPalette palette = b.Palette;
		for (int i = 0; i < palette.Entries.Length; i++) palette.Entries[i] = Color.Gray;
		palette.Entries[0] = negative ? Color.White : Color.Black;
		palette.Entries[1] = negative ? Color.Black : Color.White;
		b.Palette = palette;
		BitmapData data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.WriteOnly, format);
		byte[] bits = new byte[data.Stride * b.Height];
		for (int y = 0; y < b.Height; y++)
			for (int x = 0; x < b.Width; x++)
			{
				// A pixel counts as dark when its red is below 128. Without negative, dark pixels
				// get index 0 (black) and light ones 1 (white). Negative swaps both the palette
				// and the indexes, so the picture looks the same and only the index order changes.
				int index = (source.GetPixel(x, y).R < 128) == negative ? 1 : 0;
				if (format == PixelFormat.Format8bppIndexed) bits[y * data.Stride + x] = (byte)index;
				else if (index == 1) bits[y * data.Stride + x / 8] |= (byte)(0x80 >> (x % 8));
			}
		Marshal.Copy(bits, 0, data.Scan0, bits.Length);
		b.UnlockBits(data);
		return b;
	}

	/// <summary>A MicrXpress taught every glyph.</summary>
	public static MicrXpress Taught()
	{
		MicrXpress micr = new MicrXpress();
		foreach (char c in Shapes.Keys)
		{
			using (Bitmap b = Draw(c.ToString()))
			{
				IntPtr dib = Dib(b);
				micr.Reader.TrainCharacter(dib, c, 0);
				Marshal.FreeHGlobal(dib);
			}
		}
		return micr;
	}
}

public class MicrXpressTests
{
	/// <summary>
	/// With spaces not detected this reads as 38 characters. Characters 0-5 are 1234 between its
	/// symbols, 6-16 the transit field and its symbols, 17-25 5678, a symbol and 0042, and 26-37
	/// the amount between its symbols.
	/// </summary>
	const string Cheque = "\u24481234\u2448 \u2446123456789\u2446 5678\u24480042 \u24470000001500\u2447";

	[Fact]
	public void CreatesAndDisposesAMicrXpressWithItsReader()
	{
		string extracted = Path.Combine(Path.GetTempPath(), "{5B1E4A2C-0002-4D7A-9C3E-8F2D6A1B7C40}", "Drarivan.MICRXpress1.Common.1.0.19.0.ssm");
		Container container = new Container();
		MicrXpress micr = new MicrXpress(container);
		Assert.NotNull(micr.Reader);
		// Construction extracts the common file, and disposing the container clears Reader and
		// removes the file.
		Assert.True(File.Exists(extracted));
		container.Dispose();
		Assert.Null(micr.Reader);
		Assert.False(File.Exists(extracted));
	}

	[Fact]
	public void ReadsEveryPictureForm()
	{
		using (MicrXpress micr = Glyphs.Taught())
		using (Bitmap line = Glyphs.Draw("0123456789" + Glyphs.Symbols))
		{
			TextBlockResult block = micr.Reader.AnalyzeField(line);
			Assert.Equal("0123456789" + Glyphs.Symbols, block.Text);
			Assert.Equal(100, block.Confidence);
			Assert.Equal(1, block.NumberTextLines);
			TextLineResult text = block.TextLine(0);
			// The first glyph's area is exactly its drawn cells, 15 x 21 at (10,10). The block
			// spans 14 glyphs: 13 advances of 21 plus the last 15 make 288.
			Assert.Equal(new Rectangle(10, 10, 15, 21), text.Character(0).Area);
			Assert.Equal(new Rectangle(10, 10, 13 * 21 + 15, 21), block.Area);
			// The 8 bpp and 1 bpp forms in both palette orders, and the DIB, all read as the same
			// text; 32 bpp ARGB throws BitDepthException.
			foreach (PixelFormat format in new[] { PixelFormat.Format8bppIndexed, PixelFormat.Format1bppIndexed })
				foreach (bool negative in new[] { false, true })
					using (Bitmap indexed = Glyphs.Indexed(line, format, negative))
						Assert.Equal(block.Text, micr.Reader.AnalyzeField(indexed).Text);
			IntPtr dib = Glyphs.Dib(line);
			Assert.Equal(block.Text, micr.Reader.AnalyzeField(dib).Text);
			Marshal.FreeHGlobal(dib);
			using (Bitmap argb = new Bitmap(10, 10, PixelFormat.Format32bppArgb))
				Assert.Throws<BitDepthException>(() => micr.Reader.AnalyzeField(argb));
			using (Bitmap blank = Glyphs.Draw(""))
			{
				TextBlockResult empty = micr.Reader.AnalyzeField(blank);
				Assert.Equal(0, empty.NumberTextLines);
				Assert.Equal("", empty.Text);
			}
		}
	}

	[Fact]
	public void SettingsChangeWhatIsFound()
	{
		using (MicrXpress micr = Glyphs.Taught())
		using (Bitmap two = Glyphs.Draw("12 34", "56"))
		{
			Reader reader = micr.Reader;
			// By default spaces are dropped and lines are joined with CRLF.
			Assert.Equal("1234\r\n56", reader.AnalyzeField(two).Text);
			reader.Segmentation.DetectSpaces = true;
			Assert.Equal("12 34\r\n56", reader.AnalyzeField(two).Text);
			reader.Segmentation.MultipleTextLines = false;
			Assert.Equal("56", reader.AnalyzeField(two).Text);
			reader.Segmentation = new Segmentation();
			Assert.True(reader.Segmentation.MultipleTextLines);
			// The area (0,0,60,40) holds the 1 at x 10-24 and the 2 at x 31-45. It leaves out the
			// 3 at x 82 and the second line, which starts at y 46.
			reader.Area = new Rectangle(0, 0, 60, 40);
			Assert.Equal(new Rectangle(0, 0, 60, 40), reader.Area);
			Assert.Equal("12", reader.AnalyzeField(two).Text);
			reader.Area = Rectangle.Empty;
			reader.Segmentation.MaximumBlobSize = 40;
			Assert.Equal("", reader.AnalyzeField(two).Text);
			reader.Segmentation.MaximumBlobSize = 0;
			// The lines are 21 pixels tall, below the minimum of 30, so no line is found.
			reader.Segmentation.MinimumTextLineHeight = 30;
			Assert.Equal(0, reader.AnalyzeField(two).NumberTextLines);
			reader.Segmentation.MinimumTextLineHeight = 10;
			Assert.Equal(10, reader.Segmentation.MinimumTextLineHeight);
			Assert.Throws<ArgumentException>(() => reader.Area = new Rectangle(-1, 0, 5, 5));
			Assert.Throws<ArgumentOutOfRangeException>(() => reader.MinimumCharacterConfidence = 101);
			Assert.Throws<ArgumentOutOfRangeException>(() => reader.RejectionCharacter = '\0');
		}
	}

	[Fact]
	public void RejectsWhatItWasNotTaughtOrIsUnsureOf()
	{
		using (MicrXpress micr = new MicrXpress())
		using (Bitmap line = Glyphs.Draw("18"))
		{
			Reader reader = micr.Reader;
			reader.RejectionCharacter = '*';
			Assert.Equal('*', reader.RejectionCharacter);
			Assert.Equal("**", reader.AnalyzeField(line).Text);
			using (Bitmap eight = Glyphs.Draw("8"))
			{
				IntPtr dib = Glyphs.Dib(eight);
				reader.TrainCharacter(dib, '8', 0);
				Marshal.FreeHGlobal(dib);
			}
			TextLineResult text = reader.AnalyzeField(line).TextLine(0);
			// With only 8 taught, the 1 is matched at a confidence between 1 and 99, below the
			// minimum in force, so it is rejected; a minimum of 0 accepts it as 8.
			Assert.Equal("*8", text.Text);
			Assert.InRange(text.Character(0).Confidence, 1, 99);
			reader.MinimumCharacterConfidence = 0;
			Assert.Equal(0, reader.MinimumCharacterConfidence);
			Assert.Equal("88", reader.AnalyzeField(line).Text);
		}
	}

	[Fact]
	public void TrainsAndAnalyzesOneCharacter()
	{
		using (MicrXpress micr = Glyphs.Taught())
		using (Bitmap seven = Glyphs.Draw("7"))
		using (Bitmap mono = Glyphs.Indexed(seven, PixelFormat.Format1bppIndexed, true))
		{
			CharacterResult fromBitmap = micr.Reader.AnalyzeCharacter(mono);
			Assert.Equal("7", fromBitmap.Text);
			Assert.Equal(100, fromBitmap.Confidence);
			// A negative 1 bpp picture of one glyph reads at full confidence at its drawn area.
			// For single characters the 24 bpp Bitmap form is refused, while the DIB of the same
			// picture is accepted.
			Assert.Equal(new Rectangle(10, 10, 15, 21), fromBitmap.Area);
			IntPtr dib = Glyphs.Dib(seven);
			// Training the same DIB as T with 1 as the third argument makes it read as T; 5 there
			// raises ExternalException.
			micr.Reader.TrainCharacter(dib, 'T', 1);
			Assert.Equal("T", micr.Reader.AnalyzeCharacter(dib).Text);
			Assert.Throws<ExternalException>(() => micr.Reader.TrainCharacter(dib, 'T', 5));
			Marshal.FreeHGlobal(dib);
			Assert.Throws<BitDepthException>(() => micr.Reader.AnalyzeCharacter(seven));
		}
	}

	[Fact]
	public void ParsesTheFieldsOfALine()
	{
		using (MicrXpress micr = Glyphs.Taught())
		using (Bitmap cheque = Glyphs.Draw(Cheque))
		{
			TextBlockResult block = micr.Reader.AnalyzeField(cheque);
			TextLineResult line = block.TextLine(0);
			// Fields exist only after Parse, so GetField throws before it.
			Assert.Throws<InvalidOperationException>(() => line.GetField(MicrFieldTypes.Transit));
			line.Parse(new Parser());
			Assert.Equal(MicrFieldTypes.AuxiliaryOnUs | MicrFieldTypes.Transit | MicrFieldTypes.Account | MicrFieldTypes.CheckNumber | MicrFieldTypes.Amount, line.FieldTypes);
			Assert.Equal("1234", line.GetField(MicrFieldTypes.AuxiliaryOnUs).Text);
			Assert.Equal("123456789", line.GetField(MicrFieldTypes.Transit).Text);
			Assert.Equal("5678", line.GetField(MicrFieldTypes.Account).Text);
			Assert.Equal("0042", line.GetField(MicrFieldTypes.CheckNumber).Text);
			MicrFieldResult amount = line.GetField(MicrFieldTypes.Amount);
			Assert.Equal("0000001500", amount.Text);
			Assert.Equal(100, amount.Confidence);
			// Character 27 is the first 0 of the amount, so the amount's area begins after its
			// opening symbol.
			Assert.Equal(line.Character(27).Area.X, amount.Area.X);
			Assert.Throws<InvalidEnumArgumentException>(() => line.GetField(MicrFieldTypes.Amount | MicrFieldTypes.Account));
			// Removing the opening symbol clears the parsed fields, and the rest no longer parses.
			line.DeleteCharacter(0);
			Assert.Equal(MicrFieldTypes.None, line.FieldTypes);
			Assert.False(line.TryParse(new Parser()));
			// Deleting five more removes 1234 and its closing symbol, so the line now starts with
			// the transit field and parses without the auxiliary field, which GetField then
			// reports as out of range.
			for (int i = 0; i < 5; i++) line.DeleteCharacter(0);
			Assert.True(line.TryParse(new Parser()));
			Assert.False(line.FieldTypes.HasFlag(MicrFieldTypes.AuxiliaryOnUs));
			Assert.Throws<ArgumentOutOfRangeException>(() => line.GetField(MicrFieldTypes.AuxiliaryOnUs));
			block.DeleteTextLine(0);
			Assert.Equal(0, block.NumberTextLines);
		}
	}

	[Fact]
	public void ALineWithoutItsSymbolsDoesNotParse()
	{
		Parser parser = new Parser();
		// With false as the second argument a failed parse returns null; the one-argument form
		// threw FormatException for two transit symbols with nothing between them.
		Assert.Null(parser.ParseTextLine("123456789", false));
		Assert.Null(parser.ParseTextLine("\u244612345\u2446 1\u24482 \u2447123", false));
		Assert.Null(parser.ParseTextLine("\u244612345\u2446 1?3\u24482", false));
		Assert.Throws<FormatException>(() => parser.ParseTextLine("\u2446\u2446"));
		MicrFieldCollection fields = parser.ParseTextLine("\u2446123\u2446 45\u24496\u2448");
		Assert.Equal(MicrFieldTypes.Transit | MicrFieldTypes.Account, fields.FieldTypes);
	}
}
