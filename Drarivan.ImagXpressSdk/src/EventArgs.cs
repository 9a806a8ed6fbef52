using System;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// How far the engine has come loading a picture.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		private readonly ImageX image;
		private readonly ProgressEventInfo info;

		internal ProgressEventArgs(ImageX image, ProgressEventInfo info)
		{
			this.image = image;
			this.info = info;
		}

		public ImageX Image { get { return image; } }
		public int PercentDone { get { return info.percentDone; } }
		public bool IsComplete { get { return info.isComplete; } }
	}

	/// <summary>
	/// The status of a picture: loading, complete, or failed with the engine's error.
	/// </summary>
	public class ImageStatusEventArgs : EventArgs
	{
		private readonly ImageX image;
		private readonly ImageStatusEventInfo info;

		internal ImageStatusEventArgs(ImageX image, ImageStatusEventInfo info)
		{
			this.image = image;
			this.info = info;
		}

		public ImageX Image { get { return image; } }
		public ImageStatus Status { get { return info.status; } }
		public Result Error { get { return info.error; } }
	}
}
