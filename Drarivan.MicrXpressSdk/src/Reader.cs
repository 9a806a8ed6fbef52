using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Drarivan.MicrXpressSdk.Properties;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// The MICRXpress OCR object.
	/// </summary>
	/// <remarks>
	/// <para>The <see cref="Drarivan.MicrXpressSdk.Reader">Reader</see> class is the main
	/// object used for optical character recognition in the MICRXpress. This object is used 
	/// to segment MICR text fields into text lines with <see cref="Drarivan.MicrXpressSdk.Reader.AnalyzeField(System.Drawing.Bitmap)">AnalyzeField</see>, 
	/// so that text lines can be analyzed into individual MICR characters that are held within. 
	/// The MICR characters then can be recognized with <see cref="Drarivan.MicrXpressSdk.Reader.AnalyzeCharacter(System.Drawing.Bitmap)">AnalyzeCharacter</see>. 
	/// After analysis the segmentation results (text lines and characters) given by the
	/// <see cref="Drarivan.MicrXpressSdk.Reader">Reader</see> object can then be accessed from the 
	/// <see cref="Drarivan.MicrXpressSdk.TextBlockResult">TextBlockResult</see>, 
	/// <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see>, and 
	/// <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> objects.</para>
	/// </remarks>
	/// <seealso cref="Drarivan.MicrXpressSdk.TextBlockResult">TextBlockResult</seealso>
	/// <seealso cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</seealso>
	/// <seealso cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</seealso>
	public class Reader
	{
		#region private declarations
		private bool disposed;
		private Segmentation m_Segmentation;
		/// <summary>
		/// Handle to the native worker that every WorkerImports call in this class targets; Dispose
		/// resets it to IntPtr.Zero.
		/// </summary>
		internal IntPtr workerID = IntPtr.Zero;
		#endregion

		/// <summary>
		/// Initializes a new <see cref="Drarivan.MicrXpressSdk.Reader">Reader</see> instance.
		/// </summary>
		public Reader(IntPtr instanceId)
		{
			this.workerID = instanceId;
			// Starts with default segmentation settings, which are marked modified so the first
			// analysis call pushes them to the worker.
			this.m_Segmentation = new Segmentation();
			this.disposed = false;
		}

		/// <summary>
		/// Disposes this <see cref="Drarivan.MicrXpressSdk.Reader">Reader</see>.
		/// </summary>
		/// <remarks>
		/// Clears the worker handle and marks this <see cref="Drarivan.MicrXpressSdk.Reader">Reader</see> as disposed.
		/// </remarks>
		internal void Dispose()
		{
			// Only the managed handle is cleared here; nothing in this method releases the native
			// worker itself.
			if(workerID != IntPtr.Zero)
			{
				workerID = IntPtr.Zero;
			}

			this.disposed = true;
		}

		/// <summary>
		/// Ensures this <see cref="Drarivan.MicrXpressSdk.Reader">Reader</see> has not been disposed of.
		/// </summary>
		private void CheckDisposed()
		{
			// Only the analyze-field calls check this; the character, training and property
			// members still call the worker after Dispose.
			if(this.disposed == true)
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
		}

		/// <summary>
		/// Analyzes the given image handle to extract the MICR text and confidence metric. 
		/// </summary>
		/// <param name="handle">The image handle to analyze.</param>
		/// <returns>A <see cref="Drarivan.MicrXpressSdk.TextBlockResult">TextBlockResult</see> containing the recognition results.</returns>
		public TextBlockResult AnalyzeField(IntPtr handle)
		{
			CheckDisposed();

			if(handle == IntPtr.Zero)
			{
				throw new ArgumentNullException("handle", "The value of the specified parameter cannot be equal to System.IntPtr.Zero.");
			}

			// Segmentation settings must reach the worker before analysis; unchanged settings are
			// not resent.
			WriteParameters();

			int res = WorkerImports.WorkerAnalyzeField(workerID, handle);
			switch(res)
			{
				case 0:
				// 15005 is treated as a non-error outcome; the caller gets an empty
				// TextBlockResult with no text lines and zero confidence.
				case 15005:
					break;
				default:
					ErrorHandler.HandleError(res);
					break;
			}

			TextBlockResult blockResult = new TextBlockResult();
			// Results are read back from the worker only when it reported a normal result, so an
			// empty block never queries stale line data.
			if(res != 15005)
			{
				blockResult.FillResult(workerID);
			}

			return blockResult;
		}
		
		/// <summary>
		/// Analyzes the given <see cref="T:System.Drawing.Bitmap">Bitmap</see> or 
		/// <see cref="T:System.Drawing.Image">Image</see> to extract
		/// the MICR text and the confidence metric.
		/// </summary>
		/// <param name="bitmap">The <see cref="T:System.Drawing.Bitmap">Bitmap</see> image to analyze.</param>
		/// <returns>A <see cref="Drarivan.MicrXpressSdk.TextBlockResult">TextBlockResult</see> containing the recognition results.</returns>
		public TextBlockResult AnalyzeField(Bitmap bitmap)
		{
			// bitdepth flag is 1 for 1bpp bitmap, 8 for 8bpp bitmap, 24 for 24bpp bitmap
			int iBitdepth = 0;

			// For 1bpp, telling the difference between positive and negative 
			// images is via checking whether the first color table entry has a red value of zero.
			int iNegativeImage = 0;
			int res = 0;
			CheckDisposed();

			if(bitmap == null)
			{
				throw new ArgumentNullException("bitmap");
			}

			// Only 24bpp RGB, 8bpp indexed and 1bpp indexed images are passed to the worker; any
			// other format throws before the bitmap is locked.
			switch (bitmap.PixelFormat)
			{
				case PixelFormat.Format24bppRgb:
					iBitdepth = 24;
					break;
				case PixelFormat.Format8bppIndexed:
					iBitdepth = 8;
					break;
				case PixelFormat.Format1bppIndexed:
					iBitdepth = 1;
					// A 1bpp palette whose first entry has a red value of zero is passed as
					// positive (0); any other first entry is passed as negative (1).
					if (bitmap.Palette.Entries[bitmap.Palette.Entries.GetLowerBound(0)].R == 0)
					{
						iNegativeImage = 0;
					}
					else
					{
						iNegativeImage = 1;
					}
					break;
					
				default:
					throw new BitDepthException(Resources.InvalidBitmap);
			}

			WriteParameters();
			
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// The pixels stay locked only for the native call and are unlocked before any error is
			// raised. If the native call itself throws, UnlockBits is skipped.
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
			
			RGBQUAD[] colorTable = null;
			// Only indexed formats need a palette; 24bpp passes a null colour table.
			if(iBitdepth < 24)
				colorTable = TranslateToGDIColorTable(bitmap.Palette);
			res = WorkerImports.WorkerAnalyzeFieldBitmap(workerID, iBitdepth, bitmapData.Height, bitmap.Width, bitmapData.Stride, iNegativeImage,
				(int)bitmap.HorizontalResolution, (int)bitmap.VerticalResolution, bitmapData.Scan0, bitmap.Palette.Entries.GetLength(0), colorTable);
			bitmap.UnlockBits(bitmapData);
			switch(res)
			{
				case 0:
				case 15005:
					break;
				default:
					ErrorHandler.HandleError(res);
					break;
			}

			TextBlockResult blockResult = new TextBlockResult();
			if(res != 15005)
			{
				blockResult.FillResult(workerID);
			}

			return blockResult;
		}
		
		/// <summary>
		/// Copies the GDI+ palette into RGBQUAD order (blue, green, red, reserved) for the native
		/// call; an empty palette gives null.
		/// </summary>
		private static RGBQUAD[] TranslateToGDIColorTable(ColorPalette colorPalette)
		{
			int iSize = colorPalette.Entries.GetLength(0);
			if (iSize == 0)
				return null;
			RGBQUAD[] colorTable = new RGBQUAD[iSize];
			// Indexes the result by the palette index, which assumes the palette array starts at
			// zero.
			for (int i = colorPalette.Entries.GetLowerBound(0); i <= colorPalette.Entries.GetUpperBound(0); i++)
			{
				colorTable[i].rgbBlue = colorPalette.Entries[i].B;
				colorTable[i].rgbGreen = colorPalette.Entries[i].G;
				colorTable[i].rgbRed = colorPalette.Entries[i].R;
				colorTable[i].rgbReserved = 0;
			}
			return colorTable;
		}

		/// <summary>
		/// Analyzes the given image handle to extract the MICR character and confidence metric. 
		/// </summary>
		/// <param name="handle">The image handle to analyze.</param>
		/// <returns>A <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> containing the recognition results.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CharacterResult AnalyzeCharacter(IntPtr handle)
		{
			// There is no disposed check or zero-handle check here; the handle goes straight to
			// the worker.
			WriteParameters();

			int res = WorkerImports.WorkerAnalyzeCharacter(workerID, handle);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}

			CharacterResult characterResult = new CharacterResult();
			characterResult.FillResult(workerID);

			return characterResult;
		}
		
		/// <summary>
		/// Performs optical character recognition on the given 1bpp bitmap to extract the MICR
		/// characters and confidence metrics.
		/// </summary>
		/// <param name="bitmap">The bitmap representing a single MICR character to recognize.  The bitmap
		/// must be PixelFormat.Format1bppIndexed; the brightness of the color palette entries
		/// (Color.GetBrightness()) is used to determine the foreground color.</param>
		/// <returns>
		/// The <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> containing
		/// the results of the recognition.
		/// </returns>
		/// <remarks>
		/// Pixel color is used to determine foreground.  24bbp and 8bpp bitmaps will need to be thresholded.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CharacterResult AnalyzeCharacter(Bitmap bitmap)
		{
			if(bitmap == null)
			{
				throw new ArgumentNullException("bitmap");
			}

			WriteParameters();

			// Only 1bpp input is accepted; 8bpp and 24bpp images must be thresholded by the caller
			// first.
			if(bitmap.PixelFormat == PixelFormat.Format1bppIndexed) 
			{
				Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				// Locked read-write even though the pixels are only passed to the worker for
				// reading.
				BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);
							
				int iNegativeImage = 0;
				// The foreground is only worked out for a two-entry palette; any other palette is
				// passed as positive.
				if(bitmap.Palette.Entries.Length == 2)
				{
					// The order of the color palette of a 1bbp bitmap doesn't necessarily
					// indicate if the black or white color is the foreground color.
					//
					// See if the first is lighter than the second,
					// if it is then the first entry is the foreground color.
					Color color0 = bitmap.Palette.Entries[0];
					Color color1 = bitmap.Palette.Entries[1];
					// If the first palette colour is brighter, the image is passed as negative
					// (1); equal brightness counts as positive.
					if(color0.GetBrightness() > color1.GetBrightness())
					{
						iNegativeImage = 1;
					}
				}
				// As with field analysis, UnlockBits is skipped if the native call throws.
				int res = WorkerImports.WorkerAnalyzeCharacterBitmap1bpp(workerID, bitmapData.Height, bitmap.Width, bitmapData.Stride, iNegativeImage, bitmapData.Scan0);
				bitmap.UnlockBits(bitmapData);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
			}
			else
			{
				throw new BitDepthException(Resources.InvalidBitmap);
			}

			CharacterResult characterResult = new CharacterResult();
			// The character result is read from the worker state that the call above left behind.
			characterResult.FillResult(workerID);
			return characterResult;
		}

		/// <summary>
		/// Trains the MICR engine on the given character.
		/// </summary>
		/// <param name="handle">The image handle containing the MICR character image.</param>
		/// <param name="character">The character that the MICR character image corresponds to.</param>
		/// <param name="trainType">The type of training to perform.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void TrainCharacter(IntPtr handle, int character, int trainType)
		{
			WriteParameters();

			int res = WorkerImports.WorkerTrainCharacter(workerID, handle, character, trainType);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
		}
		#region Reader properties

		/// <summary>
		/// Gets/Sets the <see cref="Drarivan.MicrXpressSdk.Segmentation">Segmentation</see> object used for segmentation.
		/// </summary>
		/// <seealso cref="Drarivan.MicrXpressSdk.Segmentation">Segmentation</seealso>
		public Segmentation Segmentation
		{
			get
			{
				return this.m_Segmentation;
			}
			set
			{
				// A null assignment is ignored silently, so Segmentation is never null.
				if(value != null)
				{
					this.m_Segmentation = value;
					// Forced write so that the worker matches the new object even if its modified
					// flag is already clear.
					this.m_Segmentation.WriteParameters(workerID, true);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the area in the image to perform recognition in.
		/// </summary>
		/// <value>
		/// The area in the image to recognize.
		/// </value>
		/// <exception cref="System.ArgumentException">Thrown if the user attempts to set an
		/// Area that has a negative Width/Height or negative position.
		/// </exception>
		public Rectangle Area
		{
			get
			{
				int x;
				int y;
				int width;
				int height;
				int res = WorkerImports.WorkerGetArea(workerID, out x, out y, out width, out height);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}

				return new Rectangle(x, y, width, height);
			}
			set
			{
				int res = WorkerImports.WorkerSetArea(workerID, value.X, value.Y, value.Width, value.Height);
				// 15002 is the worker's code for a negative position or size, so it is raised as
				// an argument error rather than going through the shared handler.
				if(res == 15002)
				{
					throw new ArgumentException("An area with a negative position or dimension was specified, but is not permitted.", "value");
				}
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the minimum percent confidence that is required to accept recognized MICR
		/// characters.  If the confidence is below this value the character will be rejected
		/// and the character will become the 
		/// <see cref="Drarivan.MicrXpressSdk.Reader.RejectionCharacter">RejectionCharacter</see>.
		/// </summary>
		/// <value>
		/// A confidence percentage that will be accepted, between 0 and 100 inclusively.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if the user attempts to set the value to less than 0 or greater than 100.
		/// </exception>
		public int MinimumCharacterConfidence
		{
			get 
			{
				int iMinCharConf;
				int res = WorkerImports.WorkerGetMinimumCharacterConfidence(workerID, out iMinCharConf);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
				return iMinCharConf;
			}
			set 
			{
				// Range is checked here before the call, so the worker is only sent values from 0
				// to 100 inclusive.
				if(value < 0 || value > 100)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				int res = WorkerImports.WorkerSetMinimumCharacterConfidence(workerID, value);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the character that the Reader will substitute for 
		/// characters that are rejected.  Characters will be rejected if the
		/// recognition confidence is below the <see cref="Drarivan.MicrXpressSdk.Reader.MinimumCharacterConfidence">MinimumCharacterConfidence</see>.
		/// </summary>
		/// <value>
		/// The rejection character to be used.
		/// </value>
		public char RejectionCharacter
		{
			get
			{
				int rejectChar;
				int res = WorkerImports.WorkerGetRejectCharacter(workerID, out rejectChar);
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
				return Convert.ToChar(rejectChar);
			}
			set
			{
				// The null character is rejected; any other char is passed to the worker as its
				// code point.
				if(value == 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				
				int res = WorkerImports.WorkerSetRejectCharacter(this.workerID, Convert.ToInt32(value));
				if(res != 0)
				{
					ErrorHandler.HandleError(res);
				}
			}
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void WriteParameters()
		{
			// Not forced: settings are sent only when changed since the last write or read.
			this.m_Segmentation.WriteParameters(this.workerID, false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ReadParameters()
		{
			this.m_Segmentation.ReadParameters(this.workerID);
		}
	}
}
