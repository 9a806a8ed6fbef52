/*
 * Sends the first argument to the matching example's Run, passes it the remaining arguments and
 * returns its exit code. A missing or unknown name prints the usage and returns 2.
 */
using System;
using System.Linq;

/// <summary>One short example per part, chosen by the first argument.</summary>
static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		string part = args.Length > 0 ? args[0] : "";
		string[] rest = args.Length > 0 ? new ArraySegment<string>(args, 1, args.Length - 1).ToArray() : args;
		switch (part)
		{
			case "thumbnails": return ThumbnailsExample.Run(rest);
			case "micr": return MicrExample.Run(rest);
			case "image": return ImageExample.Run(rest);
			case "notate": return NotateExample.Run(rest);
		}
		Console.Error.WriteLine("usage: Examples image FILE | micr GLYPHDIR FILE | notate | thumbnails DIR");
		return 2;
	}
}
