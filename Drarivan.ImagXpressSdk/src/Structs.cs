/*
 * Internal value types with no behaviour hold the settings for saving each picture format and the
 * data carried by the viewer's and engine's events. Their enum fields use the public enums of this
 * namespace, so each stored value is that enum's number. The two structs that carry text declare
 * sequential layout with Unicode characters. Their strings are marshalled into fixed-length inline
 * buffers instead of pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Security;

using System.Windows.Forms;

namespace Drarivan.ImagXpressSdk
{
	internal struct SaveOptionsJbig2Data
	{

		internal Jbig2EncodeModeCompression compression;
		internal Jbig2FileOrganization fileOrganization;
		internal int loosenessCompression;
		internal bool invertedRegion;
	}

	internal struct SaveOptionsJlsData
	{

		internal int near;
		internal int interleave;
		internal int maxValue;
		internal int point;
	}

	internal struct SaveOptionsJp2Data
	{

		internal ProgressionOrder order;
		internal Jp2Type type;
		internal int compressSize;
		internal double psnr;
		internal Size tileSize;
		internal bool grayscale;
	}

	internal struct SaveOptionsJpegData
	{

		internal bool cosited;
		internal int chrominance;
		internal int luminance;
		internal SubSampling subSampling;
		internal bool progressive;
		internal bool grayscale;
		internal ColorSpace colorSpace;
	}

	internal struct SaveOptionsLjpData
	{

		internal LjpType type;
		internal int comporder;
		internal int predictor;
		internal int method;
	}
	
	
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	internal struct SaveOptionsModcaData
	{
		/// <summary>
		/// ByValTStr with SizeConst 13 under CharSet.Unicode reserves 13 UTF-16 characters (26
		/// bytes) inline. Marshalling keeps at most 12 characters plus the terminating null, so a
		/// longer name is cut short.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=13)] 
		internal string documentName;


	}
	
	internal struct SaveOptionsPdfData
	{

		internal bool swapBlackAndWhite;
		internal Compression compression;
		internal ColorSpace colorSpace;
		internal bool multiPage;
	}
	
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	internal struct SaveOptionsPicData
	{
		/// <summary>
		/// As with the MO:DCA document name, the buffer is 9 UTF-16 characters (18 bytes) inline,
		/// so at most 8 password characters survive marshalling.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)] 
		internal string password;
	}

	internal struct SaveOptionsPngData
	{

		internal bool interlaced;
		internal TransparencyMatch transparencyMatch;
		internal int transparencyColor;
	}

	internal struct SaveOptionsPortableData
	{

		internal PortableType type;
	}

	internal struct SaveOptionsTiffData
	{

		internal ByteOrder byteOrder;
		internal int rowsPerStrip;
		internal Compression compression;
		internal ColorSpace colorSpace;
		internal bool multiPage;
		internal bool bUseIFDOffset;
		internal int dwIFDOffset;
	}

	internal struct SaveOptionsWsqData
	{

		internal double quantization;
		internal int black;
		internal int white;
	}

	internal struct ScrollEventInfo
	{
		internal int ScrollBar;
		internal int ScrollBarCode;
		internal int nDeltaX;		
		internal int nDeltaY;

	}

	internal struct ScrollbarVisibleChangedEventInfo
	{
		internal int scrollBar;
		internal bool bVisible;
	}

	internal struct ToolUseEventInfo
	{
		internal Tool tool;
		internal ToolAction action;
		internal int x;
		internal int y;
	}

	internal struct ToolbarCloseEventInfo
	{
		internal IntPtr windowHandle;
	}

	internal struct ToolbarEventInfo
	{
		internal Tool tool;
		internal int user1;
		internal int user2;
	}

	internal struct ToolbarOpenEventInfo
	{
		internal IntPtr windowHandle;
	}

	internal struct ViewStatusEventInfo
	{
		/// <summary>
		/// IxEventViewStatusType declares only None = 0, so a default instance and every named
		/// value agree.
		/// </summary>
		internal IxEventViewStatusType type;
		internal int data;
	}

	internal struct ZoomFactorChangedEventInfo
	{
		/// <summary>
		/// Both the new and the previous zoom factor are carried, so a handler can tell the
		/// direction and size of the change without keeping its own copy.
		/// </summary>
		internal double newValue;
		internal double oldValue;
	}

	/// <summary>
	/// The engine's progress while it loads a picture.
	/// </summary>
	internal struct ProgressEventInfo
	{
		internal int percentDone;
		internal bool isComplete;
	}

	/// <summary>
	/// The engine's status of a picture: loading, complete or failed with an error.
	/// </summary>
	internal struct ImageStatusEventInfo
	{
		/// <summary>
		/// ImageStatus starts at Loading = 1, so a default instance holds 0 here, which matches no
		/// member.
		/// </summary>
		internal ImageStatus status;
		/// <summary>
		/// A default instance reads Success here, because Result's 0 is Success.
		/// </summary>
		internal Result error;
	}
}
