/*
 * Tests for the annotation session, driven through its public API and through simulated user
 * actions at a panel. NotateHost owns the form, the panel and the session, and attaches the
 * session to the panel's window handle. Its User and Map methods send numbered actions to that
 * same window through one native entry point. Handlers registered by a test append to the host's
 * Events list, and assertions compare that list with the expected order. NotateHost.Code turns a
 * failing call into the numeric error code carried by the thrown ExternalException, so each error
 * case is checked by its number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Drarivan.NotateXpressSdk;
using Xunit;

/// <summary>A NotateXpress attached to a panel on a shown form, and the stand-in's user at that panel.</summary>
public sealed class NotateHost : IDisposable
{
	/// <summary>
	/// Created before the constructor body runs, so the panel can be added and the form shown
	/// before the session is attached.
	/// </summary>
	public readonly Form Form = new Form();
	public readonly Panel Panel = new Panel();
	public readonly NotateXpress Notate = new NotateXpress();
	/// <summary>
	/// Event handlers in the tests append one string per raised event, so a test can assert both
	/// which events fired and their order.
	/// </summary>
	public readonly List<string> Events = new List<string>();

	/// <summary>
	/// Native entry point that performs a user action on a window; it returns an int result and two
	/// doubles through out parameters.
	/// </summary>
	[DllImport("Drarivan.NotateXpress10.Common.10.0.18.0.ssm")]
	static extern int WrkrStandInUser(int window, int action, int p1, int p2, int p3, int p4, string text, out double out1, out double out2);

	/// <summary>
	/// The form is shown first so the panel has a real window, and that handle becomes the
	/// session's client window. User and Map later address actions to the same handle.
	/// </summary>
	public NotateHost()
	{
		Form.Controls.Add(Panel);
		Form.Show();
		Notate.ClientWindow = Panel.Handle;
	}

	/// <summary>What the user does at the panel (see stubs/annotate.c).</summary>
	public int User(int action, int p1 = 0, int p2 = 0, int p3 = 0, int p4 = 0, string text = null)
	{
		// Both outputs are discarded; only the int result matters to callers, such as a new
		// element, layer or group id, or a negative error code.
		double x, y;
		return WrkrStandInUser(Panel.Handle.ToInt32(), action, p1, p2, p3, p4, text, out x, out y);
	}

	/// <summary>
	/// Sends a mapping action with the point in the first two parameters and returns the two mapped
	/// coordinates from the out parameters. For example, with a handler that doubles X and triples
	/// Y, the point (5, 10) comes back as {10, 30}.
	/// </summary>
	public double[] Map(int action, int x, int y)
	{
		double a, b;
		WrkrStandInUser(Panel.Handle.ToInt32(), action, x, y, 0, 0, null, out a, out b);
		return new[] { a, b };
	}

	/// <summary>
	/// Fails the test unless the action throws an ExternalException, and returns that exception's
	/// ErrorCode so callers can assert error numbers such as 3100 or 3101.
	/// </summary>
	public static int Code(Action action)
	{
		return Assert.Throws<ExternalException>(action).ErrorCode;
	}

	/// <summary>
	/// The session is disposed before the form that owns its client window.
	/// </summary>
	public void Dispose()
	{
		Notate.Dispose();
		Form.Dispose();
	}
}

public class NotateXpressTests
{
	/// <summary>
	/// Action numbers passed as the first argument of NotateHost.User and NotateHost.Map.
	/// </summary>
	const int NewLayer = 1, Draw = 2, Click = 3, DoubleClick = 4, MouseOver = 5, Select = 6, Move = 7, EditText = 8, GroupThem = 9,
		Ungroup = 10, Delete = 11, RightClick = 12, PickMenu = 13, PickTool = 14, Refuse = 15, MakeCurrent = 16, Restore = 17,
		Drop = 18, Stamp = 19, UserDraw = 20, MapIn = 21, MapOut = 22;
	/// <summary>
	/// Annotation type numbers passed to Draw; EachAnnotationTypeGetsItsToolClass walks all of them
	/// from 1 to 13.
	/// </summary>
	const int TextType = 1, RectangleType = 2;

	[Fact]
	public void CreatesAndDisposesASession()
	{
		// Path of the module that is expected to exist while a session lives and to be removed
		// once the last session is disposed.
		string extracted = Path.Combine(Path.GetTempPath(), "{C3A9F5D2-0003-4E1B-8D47-6B2F0A9E5C13}", "Drarivan.NotateXpress10.Common.10.0.18.0.ssm");
		Container container = new Container();
		// Built with a container so that disposing the container also disposes the session and
		// raises its Disposed event.
		NotateXpress notate = new NotateXpress(container);
		bool disposed = false;
		notate.Disposed += (s, e) => disposed = true;
		Assert.True(File.Exists(extracted));
		notate.Debug = true;
		// Disposing the container disposes the session, empties Components and removes the
		// extracted module; the asserts below check each of these.
		container.Dispose();
		Assert.True(disposed);
		Assert.Empty(container.Components);
		Assert.False(File.Exists(extracted));
		// Once disposed, even the toolbar defaults reject use, with error 3100.
		Assert.Equal(3100, NotateHost.Code(() => notate.ToolbarDefaults.ToolbarHeight = 5));
		// A fresh session starts with Debug off, so the earlier session's setting is not carried
		// over.
		using (NotateXpress alone = new NotateXpress())
			Assert.False(alone.Debug);
	}

	[Fact]
	public void AttachesToAClientWindowAndDetaches()
	{
		using (NotateHost host = new NotateHost())
		{
			// While the session is attached, a Click action on a drawn element raises one Click
			// event.
			host.Notate.Click += (s, e) => host.Events.Add("click");
			int seq = host.User(Draw, TextType, 5, 5);
			host.User(Click, seq, 1);
			host.Notate.ClientDisconnect();
			// After ClientDisconnect the action fails with -3100 and raises no event; the expected
			// list of two clicks shows that none was recorded here.
			Assert.Equal(-3100, host.User(Click, seq, 1));
			// Reattaching the same handle restores delivery, giving the second "click".
			host.Notate.ClientWindow = host.Panel.Handle;
			host.User(Click, seq, 1);
			Assert.Equal(new[] { "click", "click" }, host.Events.ToArray());
		}
	}

	[Fact]
	public void DebugAndPaintSettingsAreKept()
	{
		using (NotateXpress nx = new NotateXpress())
		{
			nx.Debug = true;
			nx.DebugLogFile = "/tmp/nx.log";
			nx.DebugErrorLevel = DebugErrorLevelInfo.Detailed;
			nx.AllowPaint = false;
			nx.Update = false;
			// ForceAllUpdate must leave AllowPaint and Update as they were set; the final assert
			// checks that both are still false.
			nx.ForceAllUpdate();
			Assert.True(nx.Debug);
			Assert.Equal("/tmp/nx.log", nx.DebugLogFile);
#pragma warning disable 618
			Assert.Equal(ErrorLevelInfo.Detailed, nx.ErrorLevel);
			// An out-of-range enum value is rejected with 3101.
			Assert.Equal(3101, NotateHost.Code(() => nx.ErrorLevel = (ErrorLevelInfo)7));
#pragma warning restore 618
			Assert.False(nx.AllowPaint || nx.Update);
		}
	}

	[Fact]
	public void SessionDefaultsAreKeptPerAttribute()
	{
		using (NotateXpress nx = new NotateXpress())
		{
			nx.InteractMode = AnnotationMode.Interactive;
			nx.FontScaling = FontScaling.ScaleY;
			nx.LineScaling = LineScaling.ResolutionY;
			nx.ImagXpressLoad = false;
			nx.ImagXpressSave = false;
			nx.MultiLineEdit = false;
			nx.RecalibrateXdpi = 150;
			nx.RecalibrateYdpi = 300;
			nx.NoteIcon = new IntPtr(77);
			nx.ToolTipTimeEdit = 900;
			nx.ToolTipTimeInteractive = 800;
			nx.PageNumber = 4;
			Assert.Equal(AnnotationMode.Interactive, nx.InteractMode);
			Assert.Equal(FontScaling.ScaleY, nx.FontScaling);
			Assert.Equal(LineScaling.ResolutionY, nx.LineScaling);
			Assert.False(nx.ImagXpressLoad || nx.ImagXpressSave || nx.MultiLineEdit);
			Assert.Equal(new[] { 150, 300, 900, 800, 4 }, new[] { nx.RecalibrateXdpi, nx.RecalibrateYdpi, nx.ToolTipTimeEdit, nx.ToolTipTimeInteractive, nx.PageNumber });
			Assert.Equal(new IntPtr(77), nx.NoteIcon);
			// Page 0 is rejected with 3101, while page 4 set above was accepted.
			Assert.Equal(3101, NotateHost.Code(() => nx.PageNumber = 0));
			// The property's designer description is read through TypeDescriptor, which takes it
			// from the property's Description attribute.
			Assert.Equal("Inidciates the y dpi if the user should need to scale the ruler.",
				TypeDescriptor.GetProperties(nx)["RecalibrateYdpi"].Description);
		}
	}

	[Fact]
	public void MappingDimensionsAndCursorsAreKept()
	{
		using (NotateXpress nx = new NotateXpress())
		{
			nx.SetImageMappingDimensions(640, 480);
			int w, h;
			// The dimensions come back exactly as set, with no scaling.
			nx.GetImageMappingDimensions(out w, out h);
			Assert.Equal(new[] { 640, 480 }, new[] { w, h });
			nx.SetUseCursorType(CursorSelection.Moving, true);
			Assert.True(nx.GetUseCursorType(CursorSelection.Moving));
			// Only the cursor kind that was switched on reports true; Sizing keeps its default of
			// false.
			Assert.False(nx.GetUseCursorType(CursorSelection.Sizing));
			nx.SetUseCustomCursorType(CursorSelection.Drawing, AnnotationTool.LineTool, new IntPtr(42));
			Assert.Equal(new IntPtr(42), nx.GetUseCustomCursorType(CursorSelection.Drawing, AnnotationTool.LineTool));
			// A custom cursor is stored per pair of cursor kind and tool; a tool with nothing set
			// returns IntPtr.Zero.
			Assert.Equal(IntPtr.Zero, nx.GetUseCustomCursorType(CursorSelection.Drawing, AnnotationTool.TextTool));
		}
	}

	[Fact]
	public void MenusKeepTheirItemsAndStates()
	{
		using (NotateXpress nx = new NotateXpress())
		{
			MenuType m = MenuType.Context;
			AnnotationTool t = AnnotationTool.TextTool;
			// A menu starts enabled for a tool until MenuSetEnabled turns it off.
			Assert.True(nx.MenuGetEnabled(m, t));
			nx.MenuSetEnabled(m, t, false);
			Assert.False(nx.MenuGetEnabled(m, t));
			// Items are keyed by top id and sub id, and the last two numbers are user values
			// returned with MenuSelect.
			nx.MenuAddItem(m, t, 1, 0, "Font", 10, 11);
			nx.MenuAddItem(m, t, 1, 1, "Bold", 12, 13);
			nx.MenuAddItem(m, t, 2, 0, "Colour", 14, 15);
			// A second item with an existing top and sub pair fails with 3103.
			Assert.Equal(3103, NotateHost.Code(() => nx.MenuAddItem(m, t, 2, 0, "Again", 0, 0)));
			List<string> walk = new List<string>();
			int top, sub;
			// The walk ends when top comes back 0, after the three items in insertion order.
			for (nx.MenuGetFirstItemId(m, t, out top, out sub); top != 0; nx.MenuGetNextItemId(m, t, out top, out sub))
				walk.Add(top + "." + sub + " " + nx.MenuGetItem(m, t, top, sub));
			Assert.Equal(new[] { "1.0 Font", "1.1 Bold", "2.0 Colour" }, walk.ToArray());
			// MenuChangeItem returns true for an existing item and false for an unknown id, rather
			// than throwing.
			Assert.True(nx.MenuChangeItem(m, t, 2, 0, "Color"));
			Assert.Equal("Color", nx.MenuGetItem(m, t, 2, 0));
			Assert.False(nx.MenuChangeItem(m, t, 9, 0, "None"));

			nx.MenuSetItemChecked(m, t, 1, 0, true, false);
			nx.MenuSetItemChecked(m, t, 2, 0, true, false);
			// The final argument set to true clears the checks on every other item: after these
			// three calls only 1.1 stays checked.
			nx.MenuSetItemChecked(m, t, 1, 1, true, true);
			Assert.Equal(new[] { false, true, false }, new[] { nx.MenuGetItemChecked(m, t, 1, 0), nx.MenuGetItemChecked(m, t, 1, 1), nx.MenuGetItemChecked(m, t, 2, 0) });
			// With the final argument false, only 2.0 changes. With true, as in the visibility
			// call below, the other items take the opposite state, which hides 2.0.
			nx.MenuSetItemEnabled(m, t, 2, 0, false, false);
			Assert.False(nx.MenuGetItemEnabled(m, t, 2, 0));
			Assert.True(nx.MenuGetItemEnabled(m, t, 1, 0));
			nx.MenuSetItemVisible(m, t, 1, 0, true, true);
			Assert.False(nx.MenuGetItemVisible(m, t, 2, 0));
			Assert.True(nx.MenuGetItemVisible(m, t, 1, 0));

			// Deleting top item 1.0 also removes its sub item 1.1, which then fails with 3102, and
			// a second delete returns false. The walk then starts at top id 2.
			Assert.True(nx.MenuDeleteItem(m, t, 1, 0));
			Assert.False(nx.MenuDeleteItem(m, t, 1, 0));
			Assert.Equal(3102, NotateHost.Code(() => nx.MenuGetItem(m, t, 1, 1)));
			nx.MenuGetFirstItemId(m, t, out top, out sub);
			Assert.Equal(2, top);
		}
	}

	[Fact]
	public void PageUserDataIsStoredAndWalked()
	{
		using (NotateXpress nx = new NotateXpress())
		{
			nx.UserDataAdd("author", "ann");
			nx.UserDataAdd("page", "1");
			// Adding an existing key replaces its value and keeps its place, so "author" is still
			// walked first.
			nx.UserDataAdd("author", "bob");
			Assert.Equal("bob", nx.UserDataFind("author"));
			List<string> walk = new List<string>();
			string key;
			// FindFirst and FindNext return the value and give the key through out; the loop stops
			// when the key comes back empty.
			for (string value = nx.UserDataFindFirst(out key); key != ""; value = nx.UserDataFindNext(out key))
				walk.Add(key + "=" + value);
			Assert.Equal(new[] { "author=bob", "page=1" }, walk.ToArray());
			nx.UserDataDelete("author");
			// Finding or deleting a missing key fails with 3102.
			Assert.Equal(3102, NotateHost.Code(() => nx.UserDataFind("author")));
			Assert.Equal(3102, NotateHost.Code(() => nx.UserDataDelete("author")));
			Assert.Equal("1", nx.UserDataFindFirst(out key));
		}
	}

	[Fact]
	public void ToolbarDefaultsFollowTheSession()
	{
		// Not in a using block, because the test uses the toolbar defaults after disposing the
		// session.
		NotateXpress nx = new NotateXpress();
		ToolbarDefaults toolbar = nx.ToolbarDefaults;
		toolbar.ToolbarHeight = 40;
		toolbar.ToolbarWidth = 300;
		toolbar.ToolbarActivated = false;
		toolbar.ToolbarLargeIcons = true;
		toolbar.SetToolTip(AnnotationTool.LineTool, "Draw a line");
		// The window handle reads 0 because no toolbar window was ever created in this test.
		Assert.Equal(new[] { 40, 300, 0 }, new[] { toolbar.ToolbarHeight, toolbar.ToolbarWidth, toolbar.ToolbarWindowHandle });
		Assert.False(toolbar.ToolbarActivated);
		Assert.True(toolbar.ToolbarLargeIcons);
		Assert.Equal("Draw a line", toolbar.GetToolTip(AnnotationTool.LineTool));
		// A tooltip set through SetToolTip is read back through the per-tool defaults object, and
		// the reverse holds for the note tool below.
		Assert.Equal("Draw a line", toolbar.LineToolbarDefaults.ToolTip);
		toolbar.NoteToolbarDefaults.ToolTip = "Add a note";
		Assert.Equal("Add a note", toolbar.GetToolTip(AnnotationTool.NoteTool));
		nx.Dispose();
		// After the session is disposed, every getter, setter and method on the defaults it handed
		// out fails with 3100.
		Assert.Equal(3100, NotateHost.Code(() => { int h = toolbar.ToolbarHeight; }));
		Assert.Equal(3100, NotateHost.Code(() => toolbar.ToolbarLargeIcons = false));
		Assert.Equal(3100, NotateHost.Code(() => { int h = toolbar.ToolbarWindowHandle; }));
		Assert.Equal(3100, NotateHost.Code(() => toolbar.StampToolbarDefaults.ToolTip = "x"));
		Assert.Equal(3100, NotateHost.Code(() => toolbar.GetToolTip(AnnotationTool.LineTool)));
	}

	[Fact]
	public void AboutBoxShowsItsDialog()
	{
		using (NotateXpress nx = new NotateXpress())
		{
			string title = null;
			// The callback records the caption of the dialog AboutBox opens, so the title can be
			// checked after the call returns.
			Dialogs.WhenOpen("About", dialog => title = dialog.Text);
			nx.AboutBox();
			Assert.Equal("About Drarivan.NotateXpressSdk", title);
		}
	}

	[Fact]
	public void LayersHoldTheEnginesElementsAndGroups()
	{
		using (NotateHost host = new NotateHost())
		{
			// NewLayer returns the id of the created layer, and Draw returns the id of the new
			// element.
			int layer = host.User(NewLayer, text: "notes");
			int text = host.User(Draw, TextType, 1, 2, text: "hello");
			int rect = host.User(Draw, RectangleType, 3, 4);
			Group selected = null;
			host.Notate.GroupSelected += (s, e) => selected = e.Group;
			// GroupThem returns the new group's id and raises GroupSelected for that group.
			int group = host.User(GroupThem, text, rect);
			Assert.Equal(group, host.Notate.Layers[0].Groups.Single().GroupID);
			Assert.Equal(group, selected.GroupID);
			// Ungroup removes the group, but its elements stay on the layer, as the element assert
			// below shows.
			host.User(Ungroup, group);
			Assert.Empty(host.Notate.Layers[0].Groups);
			host.User(NewLayer, text: "second");
			Assert.Equal(2, host.Notate.Layers.Count);
			Layer first = host.Notate.Layers[0];
			Assert.Equal(layer, first.LayerID);
			// Elements are listed in drawing order, each typed by the annotation type it was drawn
			// with.
			Assert.Equal(new[] { text, rect }, first.Elements.Select(e => e.ElementID).ToArray());
			Assert.IsType<TextTool>(first.Elements[0]);
			Assert.IsType<RectangleTool>(first.Elements[1]);
			Assert.Empty(host.Notate.Layers[1].Elements);
		}
	}

	[Fact]
	public void EachAnnotationTypeGetsItsToolClass()
	{
		Type[] classes = { typeof(TextTool), typeof(RectangleTool), typeof(EllipseTool), typeof(PolygonTool), typeof(PolyLineTool), typeof(LineTool),
			typeof(FreeHandTool), typeof(StampTool), typeof(ImageTool), typeof(ButtonTool), typeof(RulerTool), typeof(BlockHighlightTool), typeof(NoteTool) };
		using (NotateHost host = new NotateHost())
		{
			// Drawing types 1 to 13 in order gives one element of each tool class, matching the
			// order of classes.
			for (int type = 1; type <= 13; type++) host.User(Draw, type);
			Assert.Equal(classes, host.Notate.Layers[0].Elements.Select(e => e.GetType()).ToArray());
			// Adding a layer must leave the first layer's 13 elements in place.
			host.User(NewLayer, text: "rebuild");
			Assert.Equal(13, host.Notate.Layers[0].Elements.Count);
		}
	}

	[Fact]
	public void TheUsersActionsRaiseTheirEvents()
	{
		using (NotateHost host = new NotateHost())
		{
			NotateXpress nx = host.Notate;
			List<string> ev = host.Events;
			// Formats an event's position as layerId/elementId, for example "1/1" for the first
			// text element on layer 1.
			Func<AnnotationEventArgs, string> at = e => e.Layer.LayerID + "/" + e.Element.ElementID;
			nx.CurrentLayerChange += (s, e) => ev.Add("layer " + e.Layer.LayerID);
			nx.AnnotationAdded += (s, e) => ev.Add("added " + at(e) + " " + e.Element.GetType().Name);
			nx.MouseDown += (s, e) => ev.Add("down " + at(e) + " " + e.MouseButtons + " " + e.Shift + " " + e.X + "," + e.Y);
			nx.MouseUp += (s, e) => ev.Add("up " + e.MouseButtons);
			nx.Click += (s, e) => ev.Add("click " + at(e));
			nx.DoubleClick += (s, e) => ev.Add("double " + at(e));
			nx.MouseMove += (s, e) => ev.Add("move " + at(e));
			nx.ContextMenu += (s, e) => ev.Add("context " + at(e));
			nx.AnnotationSelected += (s, e) => ev.Add("selected " + at(e));
			nx.AnnotationEndSelected += (s, e) => ev.Add("end selected");
			nx.AnnotationMoved += (s, e) => ev.Add("moved " + at(e));
			nx.ItemChanged += (s, e) => ev.Add("changed " + at(e) + " " + e.Attribute);
			nx.TextEditStart += (s, e) => ev.Add("edit " + at(e));
			nx.TextEditEnd += (s, e) => ev.Add("edited " + at(e));
			nx.UserGroupCreated += (s, e) => ev.Add("group " + e.Group.GroupID);
			nx.GroupSelected += (s, e) => ev.Add("group selected " + e.Group.GroupID);
			nx.UserGroupDestroyed += (s, e) => ev.Add("ungroup " + e.Group.GroupID);
			nx.GroupDeselected += (s, e) => ev.Add("group deselected");
			nx.MenuSelect += (s, e) => ev.Add("menu " + e.Menu + " " + e.Tool + " " + e.TopMenuId + "." + e.SubMenuId + " " + e.User1 + "," + e.User2 + " " + at(e));
			nx.ToolbarSelect += (s, e) => ev.Add("tool " + e.Tool + " " + e.Layer.LayerID);
			nx.Dropped += (s, e) => ev.Add("dropped " + e.DroppedData);
			nx.Stamping += (s, e) => ev.Add("stamping");
			nx.UserDraw += (s, e) => ev.Add("draw " + at(e) + " " + e.UserLong);
			nx.AnnotationDeleted += (s, e) => ev.Add("deleted " + at(e));

			int a = host.User(Draw, TextType, 10, 20);
			int b = host.User(Draw, RectangleType, 30, 40);
			// Arguments are element, button and shift. In the expected list this gives "down 1/1
			// Left 1 10,20" followed by "up Left" and "click 1/1", with 10,20 taken from where the
			// element was drawn.
			host.User(Click, a, 1, 1);
			host.User(DoubleClick, a);
			host.User(MouseOver, b);
			host.User(RightClick, b);
			host.User(Select, a);
			// A move raises AnnotationMoved followed by ItemChanged for Position.
			host.User(Move, a, 5, 5);
			// Editing text raises TextEditStart, then ItemChanged for Text, then TextEditEnd.
			host.User(EditText, a, text: "new");
			int g = host.User(GroupThem, a, b);
			host.User(Ungroup, g);
			nx.MenuAddItem(MenuType.Context, AnnotationTool.TextTool, 3, 0, "Delete", 7, 8);
			// Arguments are tool, top id, sub id and element. The event carries the user values 7
			// and 8 given to MenuAddItem above.
			host.User(PickMenu, (int)AnnotationTool.TextTool, 3, 0, a);
			host.User(PickTool, (int)AnnotationTool.LineTool);
			host.User(Drop, text: "file.txt");
			host.User(Stamp);
			host.User(UserDraw, b, 99);
			host.User(Delete, b);
			// The full order of events raised by the actions above; only element a remains on the
			// layer after b is deleted.
			Assert.Equal(new[] {
				"layer 1", "added 1/1 TextTool", "added 1/2 RectangleTool",
				"down 1/1 Left 1 10,20", "up Left", "click 1/1", "double 1/1", "move 1/2", "context 1/2",
				"selected 1/1", "end selected", "moved 1/1", "changed 1/1 Position", "edit 1/1", "changed 1/1 Text", "edited 1/1",
				"group 1", "group selected 1", "ungroup 1", "group deselected", "menu Context TextTool 3.0 7,8 1/1",
				"tool LineTool 1", "dropped file.txt", "stamping", "draw 1/2 99", "deleted 1/2" }, ev.ToArray());
			Assert.Equal(new[] { a }, nx.Layers[0].Elements.Select(e => e.ElementID).ToArray());
		}
	}

	[Fact]
	public void RefusedEventsAreNotRaised()
	{
		using (NotateHost host = new NotateHost())
		{
			NotateXpress nx = host.Notate;
			nx.AnnotationAdded += (s, e) => host.Events.Add("added");
			nx.AnnotationDeleted += (s, e) => host.Events.Add("deleted");
			nx.Click += (s, e) => host.Events.Add("click");
			nx.CurrentLayerChange += (s, e) => host.Events.Add("layer");
			// Refuse 1 makes the following actions raise no events, and the drawn element is not
			// kept on the layer.
			host.User(Refuse, 1);
			int a = host.User(Draw, TextType);
			host.User(Click, a, 1);
			host.User(Delete, a);
			host.User(NewLayer);
			Assert.Empty(host.Events);
			Assert.Empty(nx.Layers[0].Elements);
			// Refuse 0 restores normal handling, so the next draw raises AnnotationAdded again.
			host.User(Refuse, 0);
			host.User(Draw, TextType);
			Assert.Equal(new[] { "added" }, host.Events.ToArray());
		}
	}

	[Fact]
	public void HandlersAnswerTheEngine()
	{
		using (NotateHost host = new NotateHost())
		{
			NotateXpress nx = host.Notate;
			string asked = null;
			// The handler receives the layer name and supplies the password used to open the
			// layer.
			nx.RequestLayerPassword += (s, e) => { asked = e.LayerName; e.LayerPassword = "secret"; };
			nx.LayerRestored += (s, e) => host.Events.Add("restored " + e.Layer.LayerID);
			// The text gives the layer name and password as name:password. A successful restore
			// returns the restored layer's id and raises LayerRestored.
			int restored = host.User(Restore, text: "locked:secret");
			Assert.Equal("locked", asked);
			Assert.Equal(new[] { "restored " + restored }, host.Events.ToArray());
			// A restore with a wrong password returns 0 and adds no layer.
			Assert.Equal(0, host.User(Restore, text: "other:wrong"));
			Assert.Single(nx.Layers);
			host.User(MakeCurrent, restored);

			// Mapping handlers write their results into NewX and NewY. Input (5, 10) maps to (10,
			// 30), and output (5, 10) maps to (5/2, 10/4), which is (2.5, 2.5).
			nx.MappingInput += (s, e) => { e.NewX = (int)(e.X * 2); e.NewY = (int)(e.Y * 3); };
			nx.MappingOutput += (s, e) => { e.NewX = e.X / 2.0; e.NewY = e.Y / 4.0; };
			Assert.Equal(new[] { 10.0, 30.0 }, host.Map(MapIn, 5, 10));
			Assert.Equal(new[] { 2.5, 2.5 }, host.Map(MapOut, 5, 10));
		}
	}
}
