using System;
using System.ComponentModel;
using System.Drawing;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// What was read: its text, its confidence (0 to 100) and where it is in the picture.
	/// </summary>
	public abstract class Result
	{
		internal int m_Confidence;
		internal Rectangle m_Area;

		public abstract string Text { get; }
		public abstract int Confidence { get; }
		public abstract Rectangle Area { get; }
	}

	/// <summary>
	/// One character of a text line, or the character AnalyzeCharacter read.
	/// </summary>
	public class CharacterResult : Result
	{
		private string m_Text = "";

		internal CharacterResult()
		{
		}

		public override string Text
		{
			get { return m_Text; }
		}

		public override int Confidence
		{
			get { return m_Confidence; }
		}

		public override Rectangle Area
		{
			get { return m_Area; }
		}

		/// <summary>
		/// Reads the character the worker has selected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void FillResult(IntPtr MicrXpressId)
		{
			int code, left, top, width, height;
			int res = WorkerImports.WorkerGetCharacterCode(MicrXpressId, out code);
			if (res == 0) res = WorkerImports.WorkerGetCharacterConfidence(MicrXpressId, out m_Confidence);
			if (res == 0) res = WorkerImports.WorkerGetCharacterArea(MicrXpressId, out left, out top, out width, out height);
			else left = top = width = height = 0;
			if (res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			m_Text = code == 0 ? "" : ((char)code).ToString();
			m_Area = new Rectangle(left, top, width, height);
		}
	}
}
