using System;
using System.ComponentModel;
using System.Drawing;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// What was read: its text, its confidence (0 to 100) and where it is in the picture. A
	/// character or a field keeps the values it was filled with; a line or a block works them
	/// out from its parts.
	/// </summary>
	public abstract class Result
	{
		internal string m_Text = "";
		internal int m_Confidence;
		internal Rectangle m_Area;

		public virtual string Text { get { return m_Text; } }
		public virtual int Confidence { get { return m_Confidence; } }
		public virtual Rectangle Area { get { return m_Area; } }
	}

	/// <summary>
	/// One character of a text line, or the character AnalyzeCharacter read.
	/// </summary>
	public class CharacterResult : Result
	{
		internal CharacterResult()
		{
		}

		/// <summary>
		/// Reads the character the worker has selected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void FillResult(IntPtr micrXpressId)
		{
			int code, left, top, width, height;
			int res = WorkerImports.WorkerGetCharacterCode(micrXpressId, out code);
			if (res == 0) res = WorkerImports.WorkerGetCharacterConfidence(micrXpressId, out m_Confidence);
			if (res == 0) res = WorkerImports.WorkerGetCharacterArea(micrXpressId, out left, out top, out width, out height);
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
