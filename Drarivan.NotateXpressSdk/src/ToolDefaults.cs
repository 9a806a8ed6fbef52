/*
 * Binds toolbar tooltip access for one annotation tool to an engine session. Each subclass fixes
 * its AnnotationTool in its constructor, and ToolTip forwards gets and sets to the engine under
 * NotateId. SetNotateID must run before ToolTip reaches the engine; while NotateId is 0 no engine
 * call is made and error 3100 goes to ErrorHandler.HandleNotateError instead.
 */
using System;

namespace Drarivan.NotateXpressSdk
{
	/// <summary>
	/// The toolbar defaults of one tool, bound to the session of the ToolbarDefaults that holds
	/// them; with no session each property reports error 3100.
	/// </summary>
	public abstract class ToolDefaults
	{
		/// <summary>
		/// 0 means unbound; ClearNotateID puts the object back in that state.
		/// </summary>
		internal Int32 NotateId;
		private readonly AnnotationTool tool;

		internal ToolDefaults(AnnotationTool tool)
		{
			this.tool = tool;
		}

		internal void SetNotateID(Int32 NXID) { NotateId = NXID; }
		internal void ClearNotateID() { NotateId = 0; }

		/// <summary>The tool's tooltip on the toolbar.</summary>
		public string ToolTip
		{
			get
			{
				string toolTip = "";
				// With no session the engine is skipped and 3100 is used; if the error handler
				// returns, the getter yields toolTip, which is still the empty string when the
				// engine was not called.
				Int32 error = NotateId != 0 ? WorkerImports.WrkrToolbarGetToolTip(NotateId, (int)tool, out toolTip) : 3100;
				if (error != 0)
				{
					ErrorHandler.HandleNotateError(error);
				}
				return toolTip;
			}
			set
			{
				// The setter follows the same rule: an unbound object sends nothing to the engine
				// and reports 3100.
				Int32 error = NotateId != 0 ? WorkerImports.WrkrToolbarSetToolTip(NotateId, (int)tool, value) : 3100;
				if (error != 0)
				{
					ErrorHandler.HandleNotateError(error);
				}
			}
		}
	}

	/// <summary>
	/// Each subclass only chooses the tool its defaults belong to; the engine receives that tool as
	/// (int)tool.
	/// </summary>
	public class StampToolbarDefaults : ToolDefaults { public StampToolbarDefaults() : base(AnnotationTool.StampTool) { } }
	public class TextToolbarDefaults : ToolDefaults { public TextToolbarDefaults() : base(AnnotationTool.TextTool) { } }
	public class ButtonToolbarDefaults : ToolDefaults { public ButtonToolbarDefaults() : base(AnnotationTool.ButtonTool) { } }
	public class ImageToolbarDefaults : ToolDefaults { public ImageToolbarDefaults() : base(AnnotationTool.ImageTool) { } }
	public class LineToolbarDefaults : ToolDefaults { public LineToolbarDefaults() : base(AnnotationTool.LineTool) { } }
	public class FreehandToolbarDefaults : ToolDefaults { public FreehandToolbarDefaults() : base(AnnotationTool.FreehandTool) { } }
	public class PolyLineToolbarDefaults : ToolDefaults { public PolyLineToolbarDefaults() : base(AnnotationTool.PolyLineTool) { } }
	public class PolygonToolbarDefaults : ToolDefaults { public PolygonToolbarDefaults() : base(AnnotationTool.PolygonTool) { } }
	public class RectangleToolbarDefaults : ToolDefaults { public RectangleToolbarDefaults() : base(AnnotationTool.RectangleTool) { } }
	public class EllipseToolbarDefaults : ToolDefaults { public EllipseToolbarDefaults() : base(AnnotationTool.EllipseTool) { } }
	public class RulerToolbarDefaults : ToolDefaults { public RulerToolbarDefaults() : base(AnnotationTool.RulerTool) { } }
	public class BlockHighlightToolbarDefaults : ToolDefaults { public BlockHighlightToolbarDefaults() : base(AnnotationTool.BlockHighlightTool) { } }
	public class NoteToolbarDefaults : ToolDefaults { public NoteToolbarDefaults() : base(AnnotationTool.NoteTool) { } }
}
