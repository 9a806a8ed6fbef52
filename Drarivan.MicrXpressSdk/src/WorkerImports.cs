/*
 * Declares the native MICR engine's entry points and the palette entry type passed to it.
 * LoadWorkerDllFromResource must run before any import, because each DllImport resolves by
 * WorkerName.workerDLL. MicrXpress calls it, then WorkerCreate, and its Dispose calls
 * WorkerDestroy before UnloadWorkerDll. The worker keeps a selection: the select calls pick a text
 * line or a character, and the Get calls that follow read the selected one, as
 * CharacterResult.FillResult does. A nonzero return goes to ErrorHandler.HandleError, which throws
 * an ExternalException carrying that number.
 */
using System;
using System.Runtime.InteropServices;
using Drarivan.Common;
using Drarivan.Loader.Net;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// A palette entry as the engine reads it (Win32 RGBQUAD).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct RGBQUAD
	{
		/// <summary>
		/// The sequential layout with blue first matches the Win32 RGBQUAD byte order; reordering
		/// these fields would swap the colour channels the engine reads.
		/// </summary>
		public byte rgbBlue;
		public byte rgbGreen;
		public byte rgbRed;
		public byte rgbReserved;
	}

	/// <summary>
	/// P/Invoke surface of the native MICR engine, and the loading of the engine from this
	/// assembly's resources. Every Worker call takes the worker handle made by WorkerCreate and
	/// returns 0 on success or an error number.
	/// </summary>
	internal static class WorkerImports
	{
		/// <summary>
		/// Passed to WorkerLoader.Load together with the engine file name and the resource name.
		/// </summary>
		private const string strMicrGuid = "{5B1E4A2C-0002-4D7A-9C3E-8F2D6A1B7C40}";

		/// <summary>
		/// In a 64-bit process IntPtr.Size is 8, so the resource read is "Drarivan.MicrXpressSdk."
		/// followed by WorkerName.worker64DLL.
		/// </summary>
		internal static void LoadWorkerDllFromResource()
		{
			// The 64-bit resource differs only in its name; it is extracted under the one name
			// the imports use.
			WorkerLoader.Load(WorkerName.workerDLL, strMicrGuid,
				"Drarivan.MicrXpressSdk." + (IntPtr.Size == 8 ? WorkerName.worker64DLL : WorkerName.workerDLL));
		}

		/// <summary>
		/// MicrXpress.Dispose calls this only after WorkerDestroy, so no worker handle outlives the
		/// loaded engine.
		/// </summary>
		internal static void UnloadWorkerDll()
		{
			WorkerLoader.Unload();
		}

		/// <summary>
		/// The handle comes back through workerID; MicrXpress keeps it and passes it to every other
		/// Worker call.
		/// </summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerCreate(out IntPtr workerID);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerDestroy(IntPtr workerID);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerAnalyzeField(IntPtr workerID, IntPtr handle);
		/// <summary>
		/// The palette array is marshalled as a C array of RGBQUAD, in the order given.
		/// </summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerAnalyzeFieldBitmap(IntPtr workerID, int bitDepth, int height, int width, int stride,
			int negative, int xResolution, int yResolution, IntPtr bits, int paletteCount, RGBQUAD[] palette);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerAnalyzeCharacter(IntPtr workerID, IntPtr handle);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerAnalyzeCharacterBitmap1bpp(IntPtr workerID, int height, int width, int stride, int negative, IntPtr bits);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerTrainCharacter(IntPtr workerID, IntPtr handle, int character, int trainType);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetArea(IntPtr workerID, out int x, out int y, out int width, out int height);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetArea(IntPtr workerID, int x, int y, int width, int height);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetMinimumCharacterConfidence(IntPtr workerID, out int confidence);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetMinimumCharacterConfidence(IntPtr workerID, int confidence);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetRejectCharacter(IntPtr workerID, out int character);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetRejectCharacter(IntPtr workerID, int character);
		/// <summary>
		/// These bool parameters use the default P/Invoke marshalling, a 4-byte Win32 BOOL.
		/// </summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetSegmentationDetectSpaces(IntPtr workerID, out bool value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetSegmentationDetectSpaces(IntPtr workerID, bool value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetSegmentationMultipleTextLines(IntPtr workerID, out bool value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetSegmentationMultipleTextLines(IntPtr workerID, bool value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetSegmentationMaximumBlobSize(IntPtr workerID, out int value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetSegmentationMaximumBlobSize(IntPtr workerID, int value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetSegmentationMinimumTextLineHeight(IntPtr workerID, out int value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSetSegmentationMinimumTextLineHeight(IntPtr workerID, int value);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetTextBlockArea(IntPtr workerID, out int left, out int top, out int width, out int height);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetTextBlockNumberTextLines(IntPtr workerID, out int count);
		/// <summary>
		/// Selecting a text line makes the GetTextLine calls that follow refer to that line.
		/// </summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSelectTextLine(IntPtr workerID, int index);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetTextLineArea(IntPtr workerID, out int left, out int top, out int width, out int height);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetTextLineNumberCharacters(IntPtr workerID, out int count);
		/// <summary>
		/// After this call, CharacterResult.FillResult reads the code, then the confidence, then
		/// the area, stopping at the first nonzero result and throwing it.
		/// </summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerSelectCharacter(IntPtr workerID, int index);
		/// <summary>The selected character: its UTF-16 code (0 for none), confidence and area.</summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetCharacterCode(IntPtr workerID, out int character);
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetCharacterConfidence(IntPtr workerID, out int confidence);
		/// <summary>
		/// Returned as left, top, width, height, the order in which FillResult passes them to the
		/// Rectangle constructor.
		/// </summary>
		[DllImport(WorkerName.workerDLL)] internal static extern int WorkerGetCharacterArea(IntPtr workerID, out int left, out int top, out int width, out int height);
	}
}
