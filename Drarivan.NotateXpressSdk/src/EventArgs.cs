using System;
using System.Windows.Forms;

namespace Drarivan.NotateXpressSdk
{
	/// <summary>An event about an annotation: its layer and element.</summary>
	public class AnnotationEventArgs : EventArgs
	{
		public Layer Layer { get; set; }
		public Element Element { get; set; }
	}

	public class ClickEventArgs : AnnotationEventArgs { }
	public class DoubleClickEventArgs : AnnotationEventArgs { }
	public class MouseMoveEventArgs : AnnotationEventArgs { }
	public class ContextMenuEventArgs : AnnotationEventArgs { }
	public class AnnotationDeletedEventArgs : AnnotationEventArgs { }
	public class AnnotationAddedEventArgs : AnnotationEventArgs { }
	public class AnnotationMovedEventArgs : AnnotationEventArgs { }
	public class AnnotationSelectedEventArgs : AnnotationEventArgs { }
	public class TextEditStartEventArgs : AnnotationEventArgs { }
	public class TextEditEndEventArgs : AnnotationEventArgs { }

	/// <summary>A mouse button pressed or released over an annotation.</summary>
	public class MouseButtonEventArgs : AnnotationEventArgs
	{
		public MouseButtons MouseButtons { get; set; }
		public int Shift { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
	}

	public class MouseDownEventArgs : MouseButtonEventArgs { }
	public class MouseUpEventArgs : MouseButtonEventArgs { }

	public class UserDrawEventArgs : AnnotationEventArgs
	{
		public int HandleDeviceContext { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int UserLong { get; set; }
	}

	public class ItemChangedEventArgs : AnnotationEventArgs
	{
		public NotateTrait Attribute { get; set; }
	}

	public class MenuEventArgs : AnnotationEventArgs
	{
		public MenuType Menu { get; set; }
		public AnnotationTool Tool { get; set; }
		public int TopMenuId { get; set; }
		public int SubMenuId { get; set; }
		public int User1 { get; set; }
		public int User2 { get; set; }
	}

	/// <summary>An event about a layer.</summary>
	public class LayerEventArgs : EventArgs
	{
		public Layer Layer { get; set; }
	}

	public class CurrentLayerChangeEventArgs : LayerEventArgs { }
	public class LayerRestoredEventArgs : LayerEventArgs { }

	public class ToolbarEventArgs : LayerEventArgs
	{
		public AnnotationTool Tool { get; set; }
	}

	/// <summary>An event about a group of annotations.</summary>
	public class GroupEventArgs : LayerEventArgs
	{
		public Group Group { get; set; }
	}

	public class GroupSelectedEventArgs : GroupEventArgs { }
	public class UserGroupCreatedEventArgs : GroupEventArgs { }
	public class UserGroupDestroyedEventArgs : GroupEventArgs { }

	/// <summary>The engine asks for a layer's password; the handler sets LayerPassword.</summary>
	public class GetLayerPasswordEventArgs : EventArgs
	{
		public string LayerName { get; set; }
		public string LayerPassword { get; set; }
	}

	public class DroppedEventArgs : EventArgs
	{
		public string DroppedData { get; set; }
	}

	/// <summary>A window point (X, Y) to map to the image; the handler sets NewX and NewY.</summary>
	public class MappingInputEventArgs : EventArgs
	{
		public double X { get; set; }
		public double Y { get; set; }
		public int NewX { get; set; }
		public int NewY { get; set; }
	}

	/// <summary>An image point (X, Y) to map to the window; the handler sets NewX and NewY.</summary>
	public class MappingOutputEventArgs : EventArgs
	{
		public int X { get; set; }
		public int Y { get; set; }
		public double NewX { get; set; }
		public double NewY { get; set; }
	}
}
