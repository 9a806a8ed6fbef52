using System;
using System.ComponentModel;
using Drarivan.MicrXpressSdk.Properties;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// Describes how to segment a MICR image.
	/// </summary>
	/// <remarks>
	/// <para>The Segmentation class defines a way of segmenting (breaking apart) MICR 
	/// text fields into text lines so they can be individually analyzed. By setting the 
	/// properties of a Segmentation, the programmer controls how blobs are merged into 
	/// text lines, and how many text lines are detected within a field.
	/// </para>
	/// </remarks>
	public class Segmentation
	{
		#region private declarations
		/// <summary>
		/// Smallest text line height that the setter accepts; it is also the default.
		/// </summary>
		private const int MINTEXTLINEHEIGHT = 10;
		private bool m_Modified;
		private bool m_DetectSpaces;
		private bool m_MultipleTextLines;
		private int m_MaximumBlobSize;
		private int m_MinimumTextLineHeight;
		#endregion

		/// <summary>
		/// Initializes a new <see cref="Drarivan.MicrXpressSdk.Segmentation">Segmentation</see>
		/// instance.
		/// </summary>
		public Segmentation()
		{
			// Starts as modified so a new instance is always written to the worker the first time
			// it is used.
			this.m_Modified = true;
			this.m_MultipleTextLines = true;
			this.m_MinimumTextLineHeight = MINTEXTLINEHEIGHT;
		}

		#region Segmentation properties

		/// <summary>
		/// Indicates whether or not the Reader should attempt to detect spaces (an unprintable
		/// character) 
		/// </summary>
		/// <value>
		/// <b>True</b> to make Reader attempt to detect spaces, <b>False</b> to
		/// make Reader not try to recognize spaces
		/// </value>
		public bool DetectSpaces
		{
			get 
			{
				return this.m_DetectSpaces;
			}
			set 
			{
				if(this.m_DetectSpaces != value)
				{
					this.m_DetectSpaces = value;
					this.m_Modified = true;
				}
			}
		}

		/// <summary>
		/// Gets/Sets whether the Reader will search for multiple text lines or merge all blobs together
		/// into a single text line.
		/// </summary>
		/// <value>
		/// <b>True</b> to make reader search for multiple text lines, <b>False</b> to make Reader
		/// merge all blobs together into a single text line.
		/// </value>
		public bool MultipleTextLines
		{
			get 
			{
				return this.m_MultipleTextLines;
			}
			set 
			{
				if(this.m_MultipleTextLines != value)
				{
					this.m_MultipleTextLines = value;
					this.m_Modified = true;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the maximum number of pixels that the area of a blob can have.
		/// </summary>
		/// <value>
		/// Maximum area of a blob.  This value's minimum is 0 and, if it is 0, the limit will be ignored.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if the user attempts to set the value below 0.
		/// </exception>
		public int MaximumBlobSize
		{
			get 
			{
				return this.m_MaximumBlobSize;
			}
			set 
			{
				if(value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				// Setters raise the modified flag only on a real change, which avoids resending
				// the same settings to the worker.
				if(this.m_MaximumBlobSize != value)
				{
					this.m_MaximumBlobSize = value;
					this.m_Modified = true;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the minimum number of pixels that a blob's height must have to be recognized 
		/// as legitimate text.
		/// </summary>
		/// <value>
		/// The minimum height of a text blob, at least 10.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if the user attempts
		/// to set the value to less than 10.
		/// </exception>
		/// <remarks>
		/// This property is very important in determining how many blobs are merged together 
		/// into a single text line.
		/// </remarks>
		public int MinimumTextLineHeight
		{
			get 
			{
				return this.m_MinimumTextLineHeight;
			}
			set 
			{
				// Values below 10 throw; 10 itself is allowed.
				if(value < MINTEXTLINEHEIGHT)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				if(this.m_MinimumTextLineHeight != value)
				{
					this.m_MinimumTextLineHeight = value;
					this.m_Modified = true;
				}
			}
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteParameters(IntPtr micrXpressId, bool force)
		{
			// When force is set, the write happens even if nothing changed, as when a new
			// Segmentation object is assigned to a Reader.
			if(force || this.m_Modified)
			{
				int res = 0;
				res = WorkerImports.WorkerSetSegmentationDetectSpaces(micrXpressId, m_DetectSpaces);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
				res = WorkerImports.WorkerSetSegmentationMultipleTextLines(micrXpressId, m_MultipleTextLines);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
				res = WorkerImports.WorkerSetSegmentationMaximumBlobSize(micrXpressId, this.m_MaximumBlobSize);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
				res = WorkerImports.WorkerSetSegmentationMinimumTextLineHeight(micrXpressId, this.m_MinimumTextLineHeight);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}

				// The flag is cleared only after all four settings are written; if one fails and
				// throws, the flag stays set and the next call sends them all again.
				this.m_Modified = false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ReadParameters(IntPtr micrXpressId)
		{
			int res = 0;
			// Worker values are loaded straight into the fields, skipping setter validation, and
			// the object is then marked as matching the worker.
			res = WorkerImports.WorkerGetSegmentationDetectSpaces(micrXpressId, out m_DetectSpaces);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			res = WorkerImports.WorkerGetSegmentationMultipleTextLines(micrXpressId, out m_MultipleTextLines);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			res = WorkerImports.WorkerGetSegmentationMaximumBlobSize(micrXpressId, out m_MaximumBlobSize);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			res = WorkerImports.WorkerGetSegmentationMinimumTextLineHeight(micrXpressId, out m_MinimumTextLineHeight);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}

			this.m_Modified = false;
		}
	}
}
