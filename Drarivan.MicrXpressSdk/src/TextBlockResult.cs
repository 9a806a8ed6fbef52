using System;
using System.Drawing;
using System.ComponentModel;
using Drarivan.MicrXpressSdk.Properties;
using System.Text;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// Describes text fields/blocks discovered by the MICR engine.
	/// </summary>
	/// <remarks>
	/// This result contains a series of 
	/// <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see> objects that further
	/// describe the text blocks by breaking them into text lines.
	/// </remarks>
	public class TextBlockResult: Result
	{
		#region private declarations

		internal TextLineResult[] m_TextLines;

		#endregion

		internal TextBlockResult()
		{
		}

		#region TextBlockResult properties
		/// <summary>
		/// Gets the MICR text from the recognition result.
		/// </summary>
		/// <value>
		/// Text is the MICR text from the MICR text field.
		/// </value>
		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// Text lines are joined with CRLF; a block with no lines gives an empty string.
				if(this.m_TextLines != null)
				{
					for(int i=0 ; i<this.m_TextLines.Length ; i++)
					{
						if(i > 0)
						{
							sb.Append("\r\n");
						}
						TextLineResult textLine = this.m_TextLines[i];
						sb.Append(textLine.Text);
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Gets the confidence level of this text field.
		/// </summary>
		/// <value>
		/// The confidence ranges from 0 to 100 inclusively.
		/// </value>
		public override int Confidence
		{
			get
			{
				if(this.m_TextLines == null)
				{
					return 0;
				}

				// This average is per character across all lines, not the line average saved by
				// FillResult. Lines of 3 chars at 90 and 1 char at 50 give 360/4 = 80, not 70.
				int iTotalConfidence = 0;
				int iTotalChars = 0;
				foreach(TextLineResult tlResult in this.m_TextLines)
				{
					if(tlResult.characters == null)
					{
						continue;
					}
					foreach(CharacterResult charResult in tlResult.characters)
					{
						iTotalConfidence += charResult.Confidence;
						iTotalChars++;
					}
				}
				if(iTotalChars > 0)
				{
					// Integer division truncates; for example 179/2 gives 89.
					this.m_Confidence = iTotalConfidence / iTotalChars;
				}
				else
				{
					this.m_Confidence = 0;
				}
				return this.m_Confidence;
			}
		}

		/// <summary>
		/// Gets the area in the image this text field was found.
		/// </summary>
		/// <value>
		/// The <see cref="System.Drawing.Rectangle">Rectangle</see> representing the area of the
		/// image where this text field was found.
		/// </value>
		public override Rectangle Area
		{
			get 
			{
				Rectangle r = Rectangle.Empty;
				// Rebuilt from the current lines, so after DeleteTextLine it shrinks to the lines
				// that remain. With no lines it is empty, not the worker's block area.
				if(this.m_TextLines != null)
				{
					for(int i=0 ; i<this.m_TextLines.Length ; i++)
					{
						TextLineResult tlResult = this.m_TextLines[i];
						// add this text line's rect to the total
						// so when we finish we have a total rectangle
						if(r == Rectangle.Empty)
						{
							r = tlResult.Area;
						}
						else if(tlResult.Area != Rectangle.Empty)
						{
							r = Rectangle.Union(tlResult.Area, r);
						}
					}
				}

				this.m_Area = r;
				return this.m_Area;
			}
		}

		/// <summary>
		/// Gets the number of <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see> objects
		/// that represent the text lines for this text block.
		/// </summary>
		public int NumberTextLines
		{
			get
			{
				if(this.m_TextLines == null)
				{
					return 0;
				}
				
				return this.m_TextLines.Length;
			}
		}

		/// <summary>
		/// Gets a given <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see>.
		/// </summary>
		/// <param name="index">The index to retrieve the 
		/// <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see> from.
		/// </param>
		/// <value>
		/// The index indicates the <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see>
		/// to access.
		/// </value>
		/// <returns>
		/// The <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see> at the given index.
		/// </returns>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if the user attempts to retrieve a negative index or an index
		/// that is greater than or equal to <see cref="Drarivan.MicrXpressSdk.TextBlockResult.NumberTextLines">NumberTextLines</see>.
		/// </exception>
		public TextLineResult TextLine(int index)
		{
			if(index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "The value must be positive.");
			}
			if(index >= NumberTextLines)
			{
				throw new ArgumentOutOfRangeException("index", index, "The value must be less than NumberTextLines.");
			}

			return this.m_TextLines[index];
		}
		
		#endregion

		#region TextBlockResult methods

		/// <summary>
		/// Removes a <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see> from the recognized TextLines.
		/// </summary>
		/// <param name="index">The index of the <see cref="Drarivan.MicrXpressSdk.TextLineResult">TextLineResult</see> to remove.
		/// </param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if the user attempts to retrieve an index that is less than 0 or greater
		/// than or equal to <see cref="Drarivan.MicrXpressSdk.TextBlockResult.NumberTextLines">NumberTextLines</see>.
		/// </exception>
		public void DeleteTextLine(int index)
		{
			if(index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "The value must be positive.");
			}
			if(index >= NumberTextLines)
			{
				throw new ArgumentOutOfRangeException("index", index, "The value must be less than NumberTextLines.");
			}

			int i;
			// Copies all entries except the one at index into an array one shorter. Deleting the
			// last line leaves an empty array rather than null.
			TextLineResult[] textLines = new TextLineResult[this.m_TextLines.Length-1];
			for(i=0 ; i<index ; i++)
			{
				textLines[i] = this.m_TextLines[i];
			}
			i++;
			for( ; i<this.m_TextLines.Length ; i++)
			{
				textLines[i-1] = this.m_TextLines[i];
			}
			this.m_TextLines = textLines;
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void FillResult(IntPtr micrXpressId)
		{
			int left;
			int top;
			int width;
			int height;
			int res = WorkerImports.WorkerGetTextBlockArea(micrXpressId, out left, out top, out width, out height);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			this.m_Area = new Rectangle(left, top, width, height);
			
			int numberTextLines = 0;
			res = WorkerImports.WorkerGetTextBlockNumberTextLines(micrXpressId, out numberTextLines);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			int totalConfidence = 0;
			// A count of zero or less from the worker is stored as null; the null checks in the
			// properties rely on this.
			if(numberTextLines <= 0)
			{
				this.m_TextLines = null;
			}
			else
			{
				this.m_TextLines = new TextLineResult[numberTextLines];

				// fill each text line result
				for(int i=0 ; i<numberTextLines ; i++)
				{
					// Each line must be selected in the worker before it is read;
					// TextLineResult.FillResult reads whatever line is currently selected.
					res = WorkerImports.WorkerSelectTextLine(micrXpressId, i);
					if(res != 0)
					{
						ErrorHandler.HandleError(res);
					}
					TextLineResult textLine = new TextLineResult();
					this.m_TextLines[i] = textLine;
					textLine.FillResult(micrXpressId);
					totalConfidence += textLine.Confidence;
				}
				// The saved confidence is the truncated mean of the line confidences; the
				// Confidence getter later replaces it with a per-character mean.
				totalConfidence /= numberTextLines;
			}
			this.m_Confidence = totalConfidence;
		}
	}
}
