/*
 * Drives a NotateXpress attached to a panel's window through several steps. It adds two
 * context-menu items for the text tool, checks the second and lists them, then adds and lists two
 * user data pairs. It sets and reads back the toolbar height and a tooltip. Last, it calls
 * WrkrStandInUser twice with action 2 to draw two annotations, printing the layer and annotation
 * events that follow and then every element on every layer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Drarivan.NotateXpressSdk;

/// <summary>`notate`: attaches a NotateXpress to a panel of a form, works its menus, user data and
/// toolbar defaults, then has the engine stand-in's user draw two annotations, printing what the
/// engine answers, the events and the layers and elements that result.</summary>
static class NotateExample
{
	/// <summary>The stand-in's user at a client window (stubs/annotate.c): 2 draws an annotation.</summary>
	[DllImport("Drarivan.NotateXpress10.Common.10.0.18.0.ssm")]
	static extern int WrkrStandInUser(int window, int action, int p1, int p2, int p3, int p4, string text, out double out1, out double out2);

	public static int Run(string[] args)
	{
		using (Form form = new Form())
		using (NotateXpress notate = new NotateXpress())
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Fill;
			form.Controls.Add(panel);
			form.Show();
			notate.ClientWindow = panel.Handle;

			notate.MenuAddItem(MenuType.Context, AnnotationTool.TextTool, 1, 0, "Font", 0, 0);
			notate.MenuAddItem(MenuType.Context, AnnotationTool.TextTool, 1, 1, "Bold", 0, 0);
			notate.MenuSetItemChecked(MenuType.Context, AnnotationTool.TextTool, 1, 1, true, true);
			int top, sub;
			// Both items have top id 1, with sub ids 0 and 1, so a top id of 0 can end the walk
			// from MenuGetFirstItemId through MenuGetNextItemId.
			for (notate.MenuGetFirstItemId(MenuType.Context, AnnotationTool.TextTool, out top, out sub); top != 0;
				notate.MenuGetNextItemId(MenuType.Context, AnnotationTool.TextTool, out top, out sub))
				Console.WriteLine("menu item {0}.{1} {2}{3}", top, sub, notate.MenuGetItem(MenuType.Context, AnnotationTool.TextTool, top, sub),
					notate.MenuGetItemChecked(MenuType.Context, AnnotationTool.TextTool, top, sub) ? " (checked)" : "");

			notate.UserDataAdd("author", "example");
			notate.UserDataAdd("reviewed", "no");
			string key;
			// The walk ends once the returned key is empty.
			for (string value = notate.UserDataFindFirst(out key); key != ""; value = notate.UserDataFindNext(out key))
				Console.WriteLine("user data {0} = {1}", key, value);

			notate.ToolbarDefaults.ToolbarHeight = 40;
			notate.ToolbarDefaults.SetToolTip(AnnotationTool.RectangleTool, "Draw a rectangle");
			Console.WriteLine("toolbar height {0}, rectangle tooltip \"{1}\"", notate.ToolbarDefaults.ToolbarHeight,
				notate.ToolbarDefaults.GetToolTip(AnnotationTool.RectangleTool));

			// Handlers are attached before the draws so that the events raised by the draws get
			// printed.
			notate.CurrentLayerChange += (s, e) => Console.WriteLine("event: current layer {0}", e.Layer.LayerID);
			notate.AnnotationAdded += (s, e) => Console.WriteLine("event: {0} {1} added on layer {2}", e.Element.GetType().Name, e.Element.ElementID, e.Layer.LayerID);
			double x, y;
			// Both calls pass the panel handle as an int; they differ in the third argument, the
			// position and the text.
			WrkrStandInUser(panel.Handle.ToInt32(), 2, 1, 10, 10, 0, "hello", out x, out y);
			WrkrStandInUser(panel.Handle.ToInt32(), 2, 2, 50, 60, 0, null, out x, out y);
			foreach (Layer layer in notate.Layers)
				foreach (Element element in layer.Elements)
					Console.WriteLine("layer {0}: {1} {2}", layer.LayerID, element.GetType().Name, element.ElementID);
		}
		return 0;
	}
}
