namespace Drarivan.NotateXpressSdk
{
	// The values below are the annotation engine's; stubs/annotate.c uses the same table.

	/// <summary>Event kinds the engine reports, and the ids its callbacks are registered under.</summary>
	internal enum EventType
	{
		Click = 1, DoubleClick = 2, MouseDown = 3, MouseUp = 4, MouseMove = 5, RightClick = 6,
		ObjectRemove = 7, LayerChange = 8, ObjectCreate = 9, ObjectMove = 10, ObjectSelect = 11, ObjEndSelect = 12,
		TextEdit = 13, TextEditEnd = 14, GroupSelect = 15, RequestLayerPassword = 16, UserDraw = 17, StampingOccured = 18,
		LayerChanged = 19, ItemChanged = 20, GroupCreate = 21, GroupDestroy = 22, Menu = 23, Toolbar = 24,
		LayerRestored = 25, Dropped = 26, MappingInput = 27, MappingOutput = 28
	}

	/// <summary>Attribute ids of annotations and of the session's defaults.</summary>
	public enum NotateTrait
	{
		AnnotationType = 1,
		Text = 2,
		Position = 3,
		NotateAnnInteractMode = 100,
		NotateFontScaling = 101,
		NotateLineScaling = 102,
		NotateImagXpressLoad = 103,
		NotateImagXpressSave = 104,
		NotateMultiLineEdit = 105,
		NotateRecalibrateXdpi = 106,
		NotateRecalibrateYdpi = 107,
		NotateUISharedDefaultNoteIcon = 108,
		NotateUISharedDefaultTipShowTimeEdit = 109,
		NotateUISharedDefaultTipShowTimeInteractive = 110
	}

	/// <summary>Session defaults of the user's own, in the same id space as NotateTrait.</summary>
	internal enum NotateUserTraits
	{
		PageNumber = 200
	}

	/// <summary>What an annotation is, as the engine answers for NotateTrait.AnnotationType.</summary>
	internal enum AnnotationType
	{
		Text = 1, Rectangle = 2, Ellipse = 3, Polygon = 4, Polyline = 5, Line = 6, Freehand = 7,
		Stamp = 8, Image = 9, Button = 10, Ruler = 11, BlockHighlight = 12, NotateXelNote = 13
	}

	/// <summary>The drawing tools; a tool draws the AnnotationType of the same number.</summary>
	public enum AnnotationTool
	{
		NoTool = 0, TextTool = 1, RectangleTool = 2, EllipseTool = 3, PolygonTool = 4, PolyLineTool = 5, LineTool = 6,
		FreehandTool = 7, StampTool = 8, ImageTool = 9, ButtonTool = 10, RulerTool = 11, BlockHighlightTool = 12, NoteTool = 13,
		PointerTool = 14
	}

	public enum MenuType
	{
		Context = 0, Toolbar = 1
	}

	/// <summary>The situations a cursor is chosen for.</summary>
	public enum CursorSelection
	{
		Selecting = 0, Moving = 1, Sizing = 2, Drawing = 3
	}

	public enum AnnotationMode
	{
		Edit = 0, Interactive = 1
	}

	public enum FontScaling
	{
		Normal = 0, ResolutionY = 1, ScaleY = 2
	}

	public enum LineScaling
	{
		Normal = 0, ResolutionY = 1
	}

	public enum ErrorLevelInfo
	{
		Production = 0, Development = 1, Detailed = 2
	}

	public enum DebugErrorLevelInfo
	{
		Production = 0, Development = 1, Detailed = 2
	}
}
