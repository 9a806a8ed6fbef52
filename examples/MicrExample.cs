using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Drarivan.MicrXpressSdk;

/// <summary>
/// `micr GLYPHDIR FILE`: teaches the glyph pictures in GLYPHDIR, one per character, each named by
/// its character ("7.png") or symbol (transit.png, amount.png, onus.png, dash.png); then prints
/// the text, confidence and MICR fields read from FILE.
/// </summary>
static class MicrExample
{
	static readonly Dictionary<string, char> Symbols = new Dictionary<string, char>
	{
		{ "transit", Parser.Transit }, { "amount", Parser.Amount }, { "onus", Parser.OnUs }, { "dash", Parser.Dash }
	};

	public static int Run(string[] args)
	{
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: Examples micr GLYPHDIR FILE");
			return 2;
		}
		using (MicrXpress micr = new MicrXpress())
		{
			foreach (string file in Directory.GetFiles(args[0]))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				char character;
				if (!Symbols.TryGetValue(name.ToLowerInvariant(), out character))
				{
					if (name.Length != 1) continue;
					character = name[0];
				}
				using (Bitmap glyph = Load(file))
				{
					IntPtr dib = Dib(glyph);
					micr.Reader.TrainCharacter(dib, character, 0);
					Marshal.FreeHGlobal(dib);
				}
			}
			using (Bitmap picture = Load(args[1]))
			{
				TextBlockResult block = micr.Reader.AnalyzeField(picture);
				Console.WriteLine("text: " + block.Text.Replace("\r\n", " / "));
				Console.WriteLine("confidence: " + block.Confidence);
				for (int i = 0; i < block.NumberTextLines; i++)
				{
					TextLineResult line = block.TextLine(i);
					if (!line.TryParse(new Parser()))
					{
						Console.WriteLine("line {0}: no MICR fields", i);
						continue;
					}
					foreach (MicrFieldTypes type in Enum.GetValues(typeof(MicrFieldTypes)))
						if (type != MicrFieldTypes.None && (line.FieldTypes & type) != 0)
							Console.WriteLine("line {0} {1}: {2} ({3})", i, type, line.GetField(type).Text, line.GetField(type).Confidence);
				}
			}
		}
		return 0;
	}

	/// <summary>A picture file as 24 bpp, a format the reader takes.</summary>
	static Bitmap Load(string file)
	{
		using (Image image = Image.FromFile(file))
		{
			Bitmap b = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				g.DrawImage(image, 0, 0, image.Width, image.Height);
			}
			return b;
		}
	}

	/// <summary>A 24 bpp picture as a packed DIB, the image handle the reader is taught from.</summary>
	static IntPtr Dib(Bitmap b)
	{
		int stride = (b.Width * 3 + 3) & ~3;
		IntPtr dib = Marshal.AllocHGlobal(40 + stride * b.Height);
		Marshal.Copy(new[] { 40, b.Width, b.Height, 1 | (24 << 16), 0, stride * b.Height, 0, 0, 0, 0 }, 0, dib, 10);
		BitmapData data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
		byte[] row = new byte[stride];
		for (int y = 0; y < b.Height; y++)
		{
			Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, b.Width * 3);
			Marshal.Copy(row, 0, dib + 40 + (b.Height - 1 - y) * stride, stride);
		}
		b.UnlockBits(data);
		return dib;
	}
}
