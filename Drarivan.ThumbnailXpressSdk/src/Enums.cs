using System;

namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>What an item is; the engine finds it from the file's contents.</summary>
	public enum ThumbnailType
	{
		Unknown, ParentDirectory, SubDirectory, Bmp, Gif, Jpeg, Png, Tiff, Ico, Cad
	}

	/// <summary>Where an item's thumbnail generation stands.</summary>
	public enum ThumbnailStatus
	{
		NotValidated, Pending, Complete, Canceled, Corrupt
	}

	/// <summary>Operations queued on an item, kept in ItemInfo.OpMask.</summary>
	[Flags]
	internal enum ThumbnailOpBits
	{
		LoadFromMemory = 1
	}

	/// <summary>The engine's border styles.</summary>
	internal enum BorderStyle
	{
		borderNone, borderFixedSingle, borderFixed3d
	}

	public enum EvaluationMode
	{
		TrialDialog = 0, Timeout = 1
	}

	internal enum PDFXpressVersion
	{
		PDFXVersion3_0 = 3
	}

	/// <summary>Which file property a Filter compares.</summary>
	public enum FilterType
	{
		FilenameMatch, FileSize, FileDate
	}

	/// <summary>How a Filter's value is compared; for a filename, Equal keeps the files that
	/// match the pattern and NotEqual those that do not.</summary>
	public enum FilterComparison
	{
		Equal, NotEqual, LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual
	}

	public enum IXLicenseEdition
	{
		Standard, Professional, Photo
	}

	public enum DescriptorAlignments
	{
		AlignLeft, AlignCenter, AlignRight
	}

	public enum DescriptorDisplayMethods
	{
		None, Filename, FilenameAndPage, Descriptor
	}

	public enum ErrorAction
	{
		UseErrorIcon, DeleteItem, Nothing
	}

	public enum DebugErrorLevel
	{
		Production, Development, Detailed
	}

	public enum ScrollDirection
	{
		Vertical, Horizontal
	}

	public enum ScrollItemsType
	{
		ItemIndex, Pixels, Page
	}
}
