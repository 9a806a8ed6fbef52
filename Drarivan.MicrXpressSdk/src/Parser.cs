using System;
using System.Collections.Generic;
using System.Drawing;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// The fields of a MICR line.
	/// </summary>
	[Flags]
	public enum MicrFieldTypes
	{
		None = 0,
		AuxiliaryOnUs = 1,
		Transit = 2,
		Account = 4,
		CheckNumber = 8,
		Amount = 16
	}

	/// <summary>
	/// The fields found in a text line, by type.
	/// </summary>
	public class MicrFieldCollection : Dictionary<MicrFieldTypes, MicrFieldResult>
	{
		public MicrFieldTypes FieldTypes
		{
			get
			{
				MicrFieldTypes types = MicrFieldTypes.None;
				foreach (MicrFieldTypes type in Keys)
				{
					types |= type;
				}
				return types;
			}
		}
	}

	/// <summary>
	/// One field of a parsed text line: the characters from Start for Length, without the
	/// symbols that delimit it.
	/// </summary>
	public class MicrFieldResult : Result
	{
		private readonly int start;
		private readonly int length;

		internal MicrFieldResult(int start, int length)
		{
			this.start = start;
			this.length = length;
		}

		internal void FillResult(TextLineResult textLine)
		{
			m_Text = textLine.Text.Substring(start, length);
			int total = 0;
			m_Area = Rectangle.Empty;
			for (int i = start; i < start + length; i++)
			{
				CharacterResult character = textLine.Character(i);
				total += character.Confidence;
				m_Area = m_Area == Rectangle.Empty ? character.Area : Rectangle.Union(m_Area, character.Area);
			}
			m_Confidence = length > 0 ? total / length : 0;
		}
	}

	/// <summary>
	/// Splits a MICR (E-13B) line into its fields by the symbols that delimit them:
	/// [On-Us aux On-Us] Transit routing Transit account On-Us [check number] [Amount amount Amount].
	/// The symbols are the characters of the text the reader was taught for them.
	/// </summary>
	public class Parser
	{
		public const char Transit = '\u2446';
		public const char Amount = '\u2447';
		public const char OnUs = '\u2448';
		public const char Dash = '\u2449';

		public MicrFieldCollection ParseTextLine(string textLine)
		{
			return ParseTextLine(textLine, true);
		}

		public MicrFieldCollection ParseTextLine(string textLine, bool throwOnFailure)
		{
			if (textLine == null)
			{
				throw new ArgumentNullException("textLine");
			}
			MicrFieldCollection fields = new MicrFieldCollection();
			int transit = textLine.IndexOf(Transit);
			int transitEnd = transit < 0 ? -1 : textLine.IndexOf(Transit, transit + 1);
			if (transitEnd < 0 || !Add(fields, MicrFieldTypes.Transit, textLine, transit + 1, transitEnd, true, true))
			{
				return Fail(throwOnFailure, "The line has no transit field.");
			}
			int onUs = textLine.IndexOf(OnUs);
			if (onUs >= 0 && onUs < transit)
			{
				int onUsEnd = textLine.IndexOf(OnUs, onUs + 1);
				if (onUsEnd < 0 || onUsEnd > transit || !Add(fields, MicrFieldTypes.AuxiliaryOnUs, textLine, onUs + 1, onUsEnd, false, false))
				{
					return Fail(throwOnFailure, "The auxiliary on-us field is not closed.");
				}
			}
			int amount = textLine.IndexOf(Amount, transitEnd + 1);
			int onUsFieldEnd = amount < 0 ? textLine.Length : amount;
			if (amount >= 0)
			{
				int amountEnd = textLine.IndexOf(Amount, amount + 1);
				if (amountEnd < 0 || !Add(fields, MicrFieldTypes.Amount, textLine, amount + 1, amountEnd, true, true))
				{
					return Fail(throwOnFailure, "The amount field is not closed.");
				}
			}
			int account = textLine.IndexOf(OnUs, transitEnd + 1, onUsFieldEnd - transitEnd - 1);
			if (account >= 0 && !(Add(fields, MicrFieldTypes.Account, textLine, transitEnd + 1, account, false, true)
				&& Add(fields, MicrFieldTypes.CheckNumber, textLine, account + 1, onUsFieldEnd, true, false)))
			{
				return Fail(throwOnFailure, "The on-us field holds characters that are no MICR digits.");
			}
			return fields;
		}

		/// <summary>
		/// Adds the field between start and end, trimmed of spaces, if it holds anything; false
		/// when it holds other than digits (and dashes and spaces, unless digitsOnly), or nothing
		/// where it is required.
		/// </summary>
		private static bool Add(MicrFieldCollection fields, MicrFieldTypes type, string text, int start, int end, bool digitsOnly, bool required)
		{
			while (start < end && text[start] == ' ') start++;
			while (end > start && text[end - 1] == ' ') end--;
			for (int i = start; i < end; i++)
			{
				if (!char.IsDigit(text[i]) && (digitsOnly || (text[i] != Dash && text[i] != ' ')))
				{
					return false;
				}
			}
			if (end > start)
			{
				fields[type] = new MicrFieldResult(start, end - start);
			}
			return end > start || !required;
		}

		private static MicrFieldCollection Fail(bool throwOnFailure, string message)
		{
			if (throwOnFailure)
			{
				throw new FormatException(message);
			}
			return null;
		}
	}
}
