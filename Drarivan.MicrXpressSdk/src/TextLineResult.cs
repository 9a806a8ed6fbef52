using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using Drarivan.MicrXpressSdk.Properties;
using System.Text;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// Describes a single text line of MICR text.
	/// </summary>
	/// <remarks>
	/// This text line consists of <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see>
	/// objects that further describe what MICR characters are represented by this text line.
	/// </remarks>
	public class TextLineResult: Result
	{
		#region private declarations

		/// <summary>
		/// Holds the fields from the last successful parse; it is null when the line has never been
		/// parsed or has changed since.
		/// </summary>
		internal MicrFieldCollection micrFieldResults;
		internal CharacterResult[] characters;

		#endregion

		internal TextLineResult()
		{
		}

		#region TextLineResult properties
		/// <summary>
		/// Gets the MICR text from the recognition result.
		/// </summary>
		/// <value>
		/// Text is the MICR text from the text line.
		/// </value>
		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				if(this.characters != null)
				{
					for(int i=0 ; i<this.characters.Length ; i++)
					{
						CharacterResult charResult = this.characters[i];
						sb.Append(charResult.Text);
					}
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Gets the confidence level of this text line.
		/// </summary>
		/// <value>
		/// The confidence ranges from 0 to 100 inclusively.
		/// </value>
		public override int Confidence
		{
			get
			{
				int totalConfidence = 0;
				int totalChars = 0;
				if(this.characters != null)
				{
					foreach(CharacterResult charResult in this.characters)
					{
						totalConfidence += charResult.Confidence;
						totalChars++;
					}
				}
				if(totalChars > 0)
				{
					// Truncated integer mean; for example confidences 99, 98 and 97 give 294/3 =
					// 98.
					this.m_Confidence = totalConfidence / totalChars;
				}
				else
				{
					this.m_Confidence = 0;
				}
				return this.m_Confidence;
			}
		}

		/// <summary>
		/// Gets the area in the image this text line was found.
		/// </summary>
		/// <value>
		/// The <see cref="System.Drawing.Rectangle">Rectangle</see> representing the area of the
		/// image where this text line was found.
		/// </value>
		public override Rectangle Area
		{
			get 
			{
				Rectangle r = Rectangle.Empty;
				if(this.characters != null)
				{
					for(int i=0 ; i<this.characters.Length ; i++)
					{
						CharacterResult charResult = this.characters[i];
						if(r == Rectangle.Empty)
						{
							r = charResult.Area;
						}
						else if(charResult.Area != Rectangle.Empty)
						{
							r = Rectangle.Union(charResult.Area, r);
						}
					}
				}
				this.m_Area = r;
				return this.m_Area;
			}
		}

		/// <summary>
		/// Gets the number of characters that make up this text line.
		/// </summary>
		/// <value>
		/// The number of <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> objects
		/// that make up this text line.
		/// </value>
		public int NumberCharacters
		{
			get
			{
				if(this.characters == null)
				{
					return 0;
				}
				
				return this.characters.Length;
			}
		}

		/// <summary>
		/// Gets a <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> from
		/// the recognized characters in this text line.
		/// </summary>
		/// <param name="index">The index to retrieve the 
		/// <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> from.
		/// </param>
		/// <value>
		/// The index indicates the <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see>
		/// to access.
		/// </value>
		/// <returns>
		/// The <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> at the given index.
		/// </returns>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if the user attempts to retrieve an index that is less than 0 or greater
		/// than or equal to <see cref="Drarivan.MicrXpressSdk.TextLineResult.NumberCharacters">NumberCharacters</see>.
		/// </exception>
		public CharacterResult Character(int index)
		{
			if(index < 0)
			{
				throw new ArgumentOutOfRangeException("index", Resources.InvalidIndex);
			}
			if(index >= this.NumberCharacters)
			{
				throw new ArgumentOutOfRangeException("index", Resources.InvalidIndex);
			}
			return this.characters[index];
		}
		
		#endregion
		
		#region TextLineResult methods

		/// <summary>
		/// Removes a <see cref="Drarivan.MicrXpressSdk.CharacterResult">CharacterResult</see> from
		/// the recognized character in this TextLine.
		/// </summary>
		/// <param name="index">The index of the <see cref="Drarivan.MicrXpressSdk.CharacterResult">
		/// CharacterResult</see> to remove.
		/// </param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if the user attempts to retrieve an index that is less than 0 or greater
		/// than or equal to <see cref="Drarivan.MicrXpressSdk.TextLineResult.NumberCharacters">NumberCharacters</see>.
		/// </exception>
		public void DeleteCharacter(int index)
		{
			if(index < 0)
			{
				throw new ArgumentOutOfRangeException("index", Resources.InvalidIndex);
			}
			if(index >= this.NumberCharacters)
			{
				throw new ArgumentOutOfRangeException("index", Resources.InvalidIndex);
			}

			int i;
			// Deleting the only character leaves an empty array, not null.
			CharacterResult[] charArray = new CharacterResult[this.characters.Length-1];
			for(i=0 ; i<index ; i++)
			{
				charArray[i] = this.characters[i];
			}
			i++;
			for( ; i<this.characters.Length ; i++)
			{
				charArray[i-1] = this.characters[i];
			}
			this.characters = charArray;
			// the TextLine has changed and the micrfields are no longer valid
			this.micrFieldResults = null;
		}
		
		#endregion

		#region Parsing

		/// <summary>
		/// Executes a parser against the current text line data and fills position and
		/// confidence values for any relevant MICR fields.
		/// </summary>
		/// <param name="parser">
		/// The parser to use. The parser controls if the textline is analyzed for amounts, routing
		/// account numbers, or check and aux on us values.
		/// </param>
		/// <remarks>
		/// The parsed fields are stored in the text line and can be retrieved with GetField.
		/// </remarks>
		public void Parse(Parser parser)
		{
			// validate incoming
			if (parser == null)
			{
				throw new ArgumentNullException("parser");
			}
			// validate state
			// should have one character per character
			int i = 0;
			// This loop will throw if characters is null, which is the case for a line with no
			// characters.
			foreach (CharacterResult cr in this.characters)
			{
				// The parser works on this.Text, so its character positions only match
				// CharacterResult indices when each result holds exactly one character. That also
				// rules out empty Text.
				if (cr.Text.Length != 1)
				{
					throw new InvalidOperationException(
						String.Format(CultureInfo.InvariantCulture, "Character {0} has a Text property with more than 1 characters.", i));
				}
				i++;
			}
			// clear out the old fields
			if (this.micrFieldResults != null)
			{
				micrFieldResults = null;
			}
			// parse
			micrFieldResults = parser.ParseTextLine(this.Text);
			// fill each field's result from this text line
			foreach (KeyValuePair<MicrFieldTypes, MicrFieldResult> kvp in this.micrFieldResults)
			{
				// Each field reads its positions and confidence back from this line's characters.
				kvp.Value.FillResult(this);
			}
		}

		/// <summary>
		/// Attempts to execute a parser against the current text line data and fill position
		/// and confidence values for any relevant MICR fields.
		/// </summary>
		/// <param name="parser">
		/// The parser to use. The parser controls if the textline is analyzed for amounts,
		/// routing account numbers, or check and aux on us values.
		/// </param>
		/// <returns>true if field recognition succeeds, false otherwise.</returns>
		/// <remarks>
		/// The parsed fields are stored in the text line and can be retrieved with GetField.
		/// <para>
		/// This method does not throw for a failure to parse. Use this method if you simply
		/// want to try and parse a number of input characters to compose richer MICR fields.
		/// </para>
		/// </remarks>
		public bool TryParse(Parser parser)
		{
			// use the throwOnFailure false version of parser
			// validate incoming
			if (parser == null)
			{
				throw new ArgumentNullException("parser");
			}
			// validate state
			// should have one character per character
			int i = 0;
			// A line with no characters has a null array; it parses as empty text and so fails.
			foreach (CharacterResult cr in this.characters ?? new CharacterResult[0])
			{
				if (cr.Text.Length != 1)
				{
					throw new InvalidOperationException(
						String.Format(CultureInfo.InvariantCulture, "Character {0} has a Text property with more than 1 characters.", i));
				}
				i++;
			}
			// clear out the old fields
			if (this.micrFieldResults != null)
			{
				micrFieldResults = null;
			}
			// parse
			micrFieldResults = parser.ParseTextLine(this.Text, false);
			// Null is the failure signal from the non-throwing parser overload; fields from an
			// earlier parse have already been cleared by this point.
			if (micrFieldResults == null)
			{
				// parse failed
				return false;
			}
			// fill each field's result from this text line
			foreach (KeyValuePair<MicrFieldTypes, MicrFieldResult> kvp in this.micrFieldResults)
			{
				kvp.Value.FillResult(this);
			}
			return true;
		}

		/// <summary>
		/// Gets the fields recognized as MICR fields during parsing.
		/// </summary>
		/// <value>A set of flags (not a simple enumeration) describing the types of fields present in this textline.</value>
		public MicrFieldTypes FieldTypes
		{
			get
			{
				if (this.micrFieldResults == null)
				{
					return MicrFieldTypes.None;
				}
				return this.micrFieldResults.FieldTypes;
			}
		}

		#endregion

		/// <summary>
		/// Gets a field with the specified type.
		/// </summary>
		/// <param name="fieldType">The field type to retrieve.</param>
		/// <returns>The retrieved field result.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">if the parsed fields do not contain a result with the specified MicrFieldType</exception>
		/// <exception cref="InvalidOperationException">if the text line has not been parsed</exception>
		/// <exception cref="InvalidEnumArgumentException">if the specified value is not a MicrFieldTypes value</exception>
		public MicrFieldResult GetField(MicrFieldTypes fieldType)
		{
			if (this.micrFieldResults == null)
			{
				throw new InvalidOperationException(Resources.TextLineNotParsed);
			}
			// Only exact enum members pass this check, so combined flag values are rejected even
			// if each of their bits is a defined member.
			Array arr = Enum.GetValues(typeof(MicrFieldTypes));
			bool valid = false;
			foreach (MicrFieldTypes t in arr)
			{
				if (t == fieldType)
				{
					valid = true;
				}
			}
			if (! valid)
			{
				throw new InvalidEnumArgumentException("fieldType", (int)fieldType, typeof(MicrFieldTypes));
			}
			// A field type that is valid but was not found by the parser gives
			// ArgumentOutOfRangeException, not an empty result.
			if ((micrFieldResults.FieldTypes & fieldType) == 0)
			{
				throw new ArgumentOutOfRangeException("fieldType");
			}
			return micrFieldResults[fieldType];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void FillResult(IntPtr micrXpressId)
		{
			int left;
			int top;
			int width;
			int height;
			int res = WorkerImports.WorkerGetTextLineArea(micrXpressId, out left, out top, out width, out height);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			this.m_Area = new Rectangle(left, top, width, height);
			
			int numberCharacters = 0;
			res = WorkerImports.WorkerGetTextLineNumberCharacters(micrXpressId, out numberCharacters);
			if(res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			int totalConfidence = 0;
			if(numberCharacters <= 0)
			{
				this.characters = null;
			}
			else
			{
				this.characters = new CharacterResult[numberCharacters];

				for(int i=0 ; i<numberCharacters ; i++)
				{
					// The character must be selected in the worker before
					// CharacterResult.FillResult reads it; the loop's order sets the character
					// indices.
					res = WorkerImports.WorkerSelectCharacter(micrXpressId, i);
					if(res != 0)
					{
						ErrorHandler.HandleError(res);
					}
					CharacterResult character = new CharacterResult();
					this.characters[i] = character;
					character.FillResult(micrXpressId);
					totalConfidence += character.Confidence;
				}
				totalConfidence /= numberCharacters;
			}
			this.m_Confidence = totalConfidence;
		}
	}
}
