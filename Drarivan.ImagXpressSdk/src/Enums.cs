using System;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// How an ImageXView fits the picture into its window.
	/// </summary>
	public enum AutoResizeType
	{
		/// <summary>Shown at ZoomFactor from the top left corner, cropped by the window.</summary>
		CropImage = 0,
		/// <summary>Scaled to fit the window, keeping its aspect ratio.</summary>
		BestFit = 1,
		/// <summary>Scaled to the window's width.</summary>
		FitWidth = 2,
		/// <summary>Scaled to the window's height.</summary>
		FitHeight = 3,
		/// <summary>Stretched to the window.</summary>
		ResizeImage = 4
	}

	/// <summary>Byte order of a saved TIFF.</summary>
	public enum ByteOrder { Intel = 0, Motorola = 1 }

	/// <summary>Colour space of a saved picture.</summary>
	public enum ColorSpace { Rgb = 0, Ycc = 1, Cmyk = 2 }

	/// <summary>Compression of a saved picture.</summary>
	public enum Compression { Unknown = 0, NoCompression = 1, Lzw = 2, Jpeg = 3 }

	/// <summary>
	/// How much the engine writes to its debug log.
	/// </summary>
	public enum DebugErrorLevel
	{
		Production = 0,
		Development = 1,
		Detailed = 2
	}

	/// <summary>What an ImageStatusEvent reports of a picture.</summary>
	public enum ImageStatus
	{
		Loading = 1,
		Complete = 2,
		Error = 3
	}

	/// <summary>Kinds of view status an engine event reports.</summary>
	public enum IxEventViewStatusType { None = 0 }

	/// <summary>JBIG2 encoding mode.</summary>
	public enum Jbig2EncodeModeCompression { Lossless = 0, Lossy = 1 }

	/// <summary>JBIG2 file organisation.</summary>
	public enum Jbig2FileOrganization { Sequential = 0, RandomAccess = 1 }

	/// <summary>JPEG 2000 file type.</summary>
	public enum Jp2Type { Lossless = 0, Lossy = 1 }

	/// <summary>Lossless JPEG type.</summary>
	public enum LjpType { Jpeg = 0, Loco = 1 }

	/// <summary>Portable (PBM, PGM, PPM) file type.</summary>
	public enum PortableType { Binary = 0, Ascii = 1 }

	/// <summary>JPEG 2000 progression order.</summary>
	public enum ProgressionOrder { Default = 0, LayerResolutionComponentPosition = 1 }

	/// <summary>
	/// Result of an engine call: 0 is success.
	/// </summary>
	public enum Result
	{
		Success = 0,
		ErrorInvalidOption = 1,
		ErrorInvalidHandle = 2,
		ErrorFileNotFound = 3,
		ErrorUnsupportedFormat = 4
	}

	/// <summary>
	/// Specifies the channels into which a bitmap is separated.
	/// </summary>
	public enum SeparationType
	{
		/// <summary>
		/// Separate the bitmap into red, green, and blue channels.
		/// </summary>
		Rgb = 0,
		/// <summary>
		/// Separate the bitmap into hue, saturation, and luminance channels.
		/// </summary>
		Hsl = 1,
		/// <summary>
		/// Separate the bitmap into cyan, magenta, and yellow channels.
		/// </summary>
		Cmy = 2,
		/// <summary>
		/// Separate the bitmap into cyan, magenta, yellow, and black channels.
		/// </summary>
		Cmyk = 3,
		/// <summary>
		/// Separate the bitmap into red, green, blue, and alpha channels.
		/// </summary>
		Rgba = 4

	}
	/// <summary>
	/// Available levels of sharpening filter that can be applied.
	/// </summary>
	public enum SharpenFilter
	{
		/// <summary>
		/// Sharpen filter - Level 1
		/// </summary>
		SharpenFilter1 = 0,
		/// <summary>
		/// Sharpen filter - Level 2 (sharpened more than Level 1)
		/// </summary>
		SharpenFilter2 = 1,
		/// <summary>
		/// Sharpen filter - Level 3 (sharpened more than Level 2)
		/// </summary>
		SharpenFilter3 = 2
	}
	/// <summary>
	/// Determines the transform performed by Shear.
	/// </summary>
	public enum ShearType
	{
		/// <summary>
		/// Shears the Area Vertically
		/// </summary>
		Vertical = 0,
		/// <summary>
		/// Shears the Area Horizontally
		/// </summary>
		Horizontal = 1
	}
	/// <summary>
	/// Available levels of softening filter that can be applied.
	/// </summary>
	public enum SoftenFilter
	{
		/// <summary>
		/// Soften filter - Level 0
		/// </summary>
		SoftenFilter0 = 0,
		/// <summary>
		/// Soften filter - Level 1 (softened more than Level 0)
		/// </summary>
		SoftenFilter1 = 1,
		/// <summary>
		/// Soften filter - Level 2 (softened more than Level 1)
		/// </summary>
		SoftenFilter2 = 2,
		/// <summary>
		/// Soften filter - Level 3 (softened more than Level 2)
		/// </summary>
		SoftenFilter3 = 3
	}

	/// <summary>
	/// SubSampling is a member of the Jp2SaveOptions and JpegSaveOptions structures.
	/// </summary>
	public enum SubSampling
	{
		/// <summary>
		/// Each component has the same size.
		/// </summary>
		SubSampling111 = 0,
		/// <summary>
		/// chrominance components are horizontally half width. Human eyes do not hardly detect color improvements over the horizontal size, so this method is almost used.
		/// </summary>
		SubSampling211 = 1,
		/// <summary>
		/// The same as 211, but chrominance components are also vertically half height.
		/// </summary>
		SubSampling411 = 2,
		/// <summary>
		/// chrominance components are 1/4 width and 1/2 height.
		/// </summary>
		SubSampling211v = 3
	}
	
	/// <summary>
	/// Identifies the data type of a tag.
	/// </summary>
	public enum TagTypes  : int
	{
		/// <summary>
		/// The tag returns a Byte array.
		/// </summary>
		Byte = 1,
		/// <summary>
		/// The tag returns a String.
		/// </summary>
		Ascii = 2,
		/// <summary>
		/// The tag returns an Int16 array, for an Int16 output use TagBasicUShort.
		/// </summary>
		Short = 3,
		/// <summary>
		/// The tag returns an Integer, for an Integer output use TagBasicULong.
		/// </summary>
		Long = 4,
		/// <summary>
		/// The tag returns a double array.
		/// </summary>
		Rational = 5,
		/// <summary>
		/// The tag returns an SByte array.
		/// </summary>
		Sbyte = 6,
		/// <summary>
		/// The tag returns a Byte array, for more information use TagBasicUndefined
		/// </summary>
		Undefine = 7,
		/// <summary>
		/// The tag returns a Int16 array, for an int array use TagBasicSShort.
		/// </summary>
		Sshort = 8,
		/// <summary>
		/// The tag returns an Integer, for an Integer output use TagBasicSLong.
		/// </summary>
		Slong = 9,
		/// <summary>
		/// The tag returns a double array, for a double array output use TagBasicSRational.
		/// </summary>
		Srational = 10,
		/// <summary>
		/// The tag returns a Float array.
		/// </summary>
		Float = 11,
		/// <summary>
		/// The tag returns a Double array.
		/// </summary>
		Double = 12
	}

	/// <summary>
	/// The size of the requested thumbnail relative to the master image.
	/// </summary>
	public enum ThumbnailSize
	{
		/// <summary>
		/// The requested thumbnail matches the master image, None.
		/// </summary>
		None = 0,
		/// <summary>
		/// The requested thumbnail is 1/4 the size of the master image.
		/// </summary>
		OneQuarter = 1,
		/// <summary>
		/// The requested thumbnail is 1/16 the size of the master image.
		/// </summary>
		OneSixteenth = 2,
		/// <summary>
		/// The requested thumbnail is 1/64 the size of the master image.
		/// </summary>
		OneSixtyFourth = 3
	}
	
	/// <summary>
	/// Identifies the viewer tools.
	/// </summary>
	public enum Tool
	{
		/// <summary>
		/// No Tool
		/// </summary>
		None = 0,
		/// <summary>
		/// Zoom In Tool
		/// </summary>
		ZoomIn = 1,
		/// <summary>
		/// Zoom Out Tool
		/// </summary>
		ZoomOut = 2,
		/// <summary>
		/// Zoom Rectangle Tool
		/// </summary>
		ZoomRect = 3,
		/// <summary>
		/// Panning Tool
		/// </summary>
		Hand = 4,
		/// <summary>
		/// Magnifying Glass Tool
		/// </summary>
		Magnify = 5,
		/// <summary>
		/// Selection Tool
		/// </summary>
		Select = 6,
		/// <summary>
		/// Panning Tool
		/// </summary>
		Pan = 7
	}

	/// <summary>
	/// Toolbar Events Actions
	/// </summary>
	public enum ToolAction
	{
		/// <summary>
		/// The selected tool has been clicked.
		/// </summary>
		Clicked = 0,
		/// <summary>
		/// The selected tool is beginning to be used.
		/// </summary>
		Begin = 1,
		/// <summary>
		/// The selected tool has finished being used.
		/// </summary>
		End = 2
	}

	/// <summary>
	/// The tool attribute to set is specific to the tool type specified.
	/// </summary>
	public enum ToolAttribute
	{
		/// <summary>
		/// The percent by which the Zoom In Tool will enlarge the viewable area.
		/// </summary>
		ZoomInFactor = 0,
		/// <summary>
		/// The percent by which the Zoom Out Tool will shrink the viewable area.
		/// </summary>
		ZoomOutFactor = 1,
		/// <summary>
		/// The percent by which the Magnifying Glass Tool will enlarge the image.
		/// </summary>
		MagFactor = 2,
		/// <summary>
		/// The width, in pixels, of the Magnifying Glass Tool.
		/// </summary>
		MagWidth = 3,
		/// <summary>
		/// The height, in pixels, of the Magnifying Glass Tool.
		/// </summary>
		MagHeight = 4,
		/// <summary>
		/// Determines the shape of the Magnifying Glass Tool.
		/// </summary>
		MagShape = 5,
		/// <summary>
		/// If available, determines the bitmask for the Magnifying Glass Tool.
		/// </summary>
		MagBitmask = 6,
		/// <summary>
		/// Determines the shape of the Selection Tool.
		/// </summary>
		SelectShape = 7,
		/// <summary>
		/// Determines the minimum area of the Selection Tool.
		/// </summary>
		MinimumArea = 8,
		/// <summary>
		/// Determines whether NotateXpress is allowed to display the tooltips globally or not.
		/// </summary>
		AllowNotateXpressToDisplayTooltips = 9
	}

	/// <summary>
	/// Defines the graphic easily identifiable to the standard toolbar tools.
	/// </summary>
	public enum ToolCursor
	{
		/// <summary>
		/// Zoom In Tool Cursor
		/// </summary>
		ToolZoomIn = 0,
		/// <summary>
		/// Zoom Out Tool Cursor
		/// </summary>
		ToolZoomOut = 1,
		/// <summary>
		/// Zoom Rectangle Tool Cursor
		/// </summary>
		ToolZoomRect = 2,
		/// <summary>
		/// Panning Tool (Waiting) Cursor
		/// </summary>
		ToolHandOpen = 3,
		/// <summary>
		/// Panning Tool (Hold) Cursor
		/// </summary>
		ToolHandClose = 4,
		/// <summary>
		/// Magnifying Glass Tool Cursor
		/// </summary>
		ToolMagnifier = 5,
		/// <summary>
		/// Selection Tool Cursor
		/// </summary>
		ToolSelect = 6,
		/// <summary>
		/// Pan Tool North Cursor
		/// </summary>
		ToolPanNorth = 7,
		/// <summary>
		/// Pan Tool Northwest Cursor
		/// </summary>
		ToolPanNorthwest = 8,
		/// <summary>
		/// Pan Tool Northeast Cursor
		/// </summary>
		ToolPanNortheast = 9,
		/// <summary>
		/// Pan Tool South Cursor
		/// </summary>
		ToolPanSouth = 10,
		/// <summary>
		/// Pan Tool Southeast Cursor
		/// </summary>
		ToolPanSoutheast = 11,
		/// <summary>
		/// Pan Tool Southwest Cursor
		/// </summary>
		ToolPanSouthwest = 12,
		/// <summary>
		/// Pan Tool East Cursor
		/// </summary>
		ToolPanEast = 13,
		/// <summary>
		/// Pan Tool West Cursor
		/// </summary>
		ToolPanWest = 14,
		/// <summary>
		/// Pan Tool (Hold) Cursor
		/// </summary>
		ToolPanDefault = 15
	}
	
	/// <summary>
	/// Direction of a coordinate translation.
	/// </summary>
	public enum TranslateType
	{
		/// <summary>
		/// from view space to viewable image space
		/// </summary>
		ViewToPixel = 0,
		/// <summary>
		/// from viewable image space to view space
		/// </summary>
		PixelToView = 1
	}
	
	/// <summary>
	/// Method of matching a transparency color to a color in a palette.
	/// </summary>
	public enum TransparencyMatch
	{
		/// <summary>
		/// No transparency.
		/// </summary>
		None = 0,
		/// <summary>
		/// Match the closest color in a palette.
		/// </summary>
		Closest = 1,
		/// <summary>
		/// Match the exact color defined in the palette.
		/// </summary>
		Exact = 2
	}

	/// <summary>
	/// The rotation type that should be used when performing averse twist
	/// </summary>
	public enum TwistRotation {
		/// <summary>
		/// A rotation of 90 degrees
		/// </summary>
		Rotate90, 
		/// <summary>
		/// A rotation of 180 degrees
		/// </summary>
		Rotate180, 
		/// <summary>
		/// A rotation of 270 degrees
		/// </summary>
		Rotate270, 
		/// <summary>
		/// A totaly random rotation.  Testing only
		/// </summary>
		RotateRandom
	}

	/// <summary>
	/// Available levels of unsharpening filter that can be applied.
	/// </summary>
	public enum UnsharpenFilter
	{
		/// <summary>
		/// Unsharpen filter - Level 1
		/// </summary>
		UnsharpenFilter1 = 0,
		/// <summary>
		/// Unsharpen filter - Level 2
		/// </summary>
		UnsharpenFilter2 = 1,
		/// <summary>
		/// Unsharpen filter - Level 3
		/// </summary>
		UnsharpenFilter3 = 2
	}
	
	/// <summary>
	/// Determines how an image is fitted to the view when zooming to fit.
	/// </summary>
	public enum ZoomToFitType
	{
		/// <summary>
		/// Fits the image to the width of the view.
		/// </summary>
		FitWidth = 0,
		/// <summary>
		/// Fits the image to the height of the view.
		/// </summary>
		FitHeight = 1,
		/// <summary>
		/// ZoomToFit will derive the best size and continue. 
		/// </summary>
		FitBest = 2
	}
}
