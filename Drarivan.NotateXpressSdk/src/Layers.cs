/*
 * Mirrors the engine's layers, and each layer's annotations and groups, as read-only collections
 * that only internal code changes. Each collection wraps a List that it also keeps privately, so
 * AddInternal, ClearInternal and Reload show through the public ReadOnlyCollection view at once.
 * Engine calls are keyed by the session id (NotateId) and, below the layer, by LayerID. Back-links
 * must be set before annotations are reloaded: AddInternal points a layer at its LayerCollection,
 * SetParent points that collection at its NotateXpress, and ElementCollection.Reload reaches the
 * NotateXpress through both.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Drarivan.NotateXpressSdk
{
	/// <summary>
	/// The layers of a NotateXpress session, as the engine reports them.
	/// </summary>
	public class LayerCollection : ReadOnlyCollection<Layer>
	{
		/// <summary>
		/// Session id that engine calls such as WrkrGetCurrentLayer are made with; 0 after
		/// ClearNotateID.
		/// </summary>
		internal int NotateId;
		/// <summary>
		/// The same list the base class wraps, so changing it is how the read-only collection
		/// changes.
		/// </summary>
		private readonly List<Layer> layers;
		private NotateXpress parent;

		/// <summary>
		/// A constructor cannot refer to this in its base call, so the new list goes through the
		/// private constructor, which passes it to the base and also stores it.
		/// </summary>
		public LayerCollection() : this(new List<Layer>())
		{
		}

		private LayerCollection(List<Layer> layers) : base(layers)
		{
			this.layers = layers;
		}

		internal NotateXpress Parent { get { return parent; } }
		internal void SetParent(NotateXpress notateXpress) { parent = notateXpress; }
		internal void SetNotateID(int id) { NotateId = id; }

		/// <summary>
		/// Resets the session id here and on every layer; element and group ids are left as they
		/// are.
		/// </summary>
		internal void ClearNotateID()
		{
			NotateId = 0;
			foreach (Layer layer in layers) layer.SetNotateID(0);
		}

		internal void ClearLayerID()
		{
			foreach (Layer layer in layers) layer.SetLayerID(0);
		}

		internal void ClearInternal() { layers.Clear(); }

		internal void AddInternal(Layer layer)
		{
			// The back-link is set before the add because ElementCollection.Reload reaches the
			// NotateXpress through layer.Collection.Parent.
			layer.Collection = this;
			layers.Add(layer);
		}

		internal Layer FindLayerID(int layerId)
		{
			// List.Find returns the first layer with that id, or null when none has it; after
			// ClearLayerID every layer has id 0, so looking up 0 returns the first layer.
			return layers.Find(l => l.LayerID == layerId);
		}

		/// <summary>
		/// The engine's current layer, or null when it has none or it is not in the collection.
		/// </summary>
		internal Layer Selected()
		{
			int layerId;
			// A nonzero return goes to ErrorHandler.HandleNotateError; if that returns, the lookup
			// still runs on whatever layerId holds.
			int ret = WorkerImports.WrkrGetCurrentLayer(NotateId, out layerId);
			if (ret != 0)
			{
				ErrorHandler.HandleNotateError(ret);
			}
			return FindLayerID(layerId);
		}
	}

	/// <summary>
	/// A layer of annotations: its elements and its groups.
	/// </summary>
	public class Layer
	{
		private int notateId;
		private int layerId;
		/// <summary>
		/// Made together with the layer, but their Layer fields stay null until SetParent runs,
		/// because field initializers cannot refer to this.
		/// </summary>
		private readonly ElementCollection elements = new ElementCollection();
		private readonly GroupCollection groups = new GroupCollection();
		internal LayerCollection Collection;

		public int LayerID { get { return layerId; } }
		public ElementCollection Elements { get { return elements; } }
		public GroupCollection Groups { get { return groups; } }
		internal int NotateId { get { return notateId; } }

		internal void SetNotateID(int id) { notateId = id; }
		internal void SetLayerID(int id) { layerId = id; }

		/// <summary>Points the layer's collections back at it.</summary>
		internal void SetParent()
		{
			elements.Layer = this;
			groups.Layer = this;
		}
	}

	/// <summary>
	/// The annotations of a layer.
	/// </summary>
	public class ElementCollection : ReadOnlyCollection<Element>
	{
		private readonly List<Element> items;
		internal Layer Layer;

		internal ElementCollection() : this(new List<Element>())
		{
		}

		private ElementCollection(List<Element> items) : base(items)
		{
			this.items = items;
		}

		internal void ClearInternal() { items.Clear(); }
		internal void AddInternal(Element element) { items.Add(element); }
		internal void RemoveInternal(Element element) { items.Remove(element); }
		internal Element FindElementID(int id) { return items.Find(e => e.ElementID == id); }

		/// <summary>
		/// Fills the collection with the layer's annotations as the engine lists them.
		/// </summary>
		internal void Reload(Layer layer)
		{
			// Clearing first means earlier entries are dropped even when the walk fails on its
			// first call.
			ClearInternal();
			int seq;
			int ret = WorkerImports.WrkrGetFirstObject(layer.NotateId, layer.LayerID, out seq);
			// The walk stops at sequence number 0 or at the first nonzero return; for example, if
			// first gives 5, next gives 9 and then 0, two annotations reach CreateAnElement.
			while (ret == 0 && seq != 0)
			{
				long type;
				// A failed type read leaves ret nonzero, so the loop ends without asking for the
				// next object.
				ret = WorkerImports.WrkrGetObjectAttributeLong(layer.NotateId, layer.LayerID, seq, (int)NotateTrait.AnnotationType, out type);
				if (ret == 0)
				{
					// Needs layer.Collection and that collection's Parent to be set, or this
					// dereferences null.
					layer.Collection.Parent.CreateAnElement((int)type, layer, seq);
					ret = WorkerImports.WrkrGetNextObject(layer.NotateId, layer.LayerID, out seq);
				}
			}
			// Only the error that ended the walk is reported; a walk that ends normally leaves ret
			// at 0.
			if (ret != 0)
			{
				ErrorHandler.HandleNotateError(ret);
			}
		}
	}

	/// <summary>
	/// The groups of a layer.
	/// </summary>
	public class GroupCollection : ReadOnlyCollection<Group>
	{
		private readonly List<Group> items;
		internal Layer Layer;

		internal GroupCollection() : this(new List<Group>())
		{
		}

		private GroupCollection(List<Group> items) : base(items)
		{
			this.items = items;
		}

		internal void AddInternal(Group group) { items.Add(group); }
		internal Group FindGroupID(int id) { return items.Find(g => g.GroupID == id); }

		/// <summary>
		/// Fills the collection with the layer's groups as the engine lists them.
		/// </summary>
		internal void Reload(Layer layer)
		{
			// Groups are rebuilt from scratch, each stamped with the layer's session and layer ids
			// and the engine's group id, so an id the engine lists twice becomes two entries here.
			items.Clear();
			int groupId;
			int ret = WorkerImports.WrkrGetFirstGroup(layer.NotateId, layer.LayerID, out groupId);
			while (ret == 0 && groupId != 0)
			{
				Group group = new Group();
				group.SetNotateID(layer.NotateId);
				group.SetLayerID(layer.LayerID);
				group.SetGroupID(groupId);
				items.Add(group);
				ret = WorkerImports.WrkrGetNextGroup(layer.NotateId, layer.LayerID, out groupId);
			}
			if (ret != 0)
			{
				ErrorHandler.HandleNotateError(ret);
			}
		}
	}

	/// <summary>
	/// An annotation; its class is the tool that drew it.
	/// </summary>
	public class Element
	{
		private int notateId;
		private int layerId;
		private int elementId;
		private ElementCollection parent;

		public int ElementID { get { return elementId; } }
		public int LayerID { get { return layerId; } }

		internal void SetNotateID(int id) { notateId = id; }
		internal void SetLayerID(int id) { layerId = id; }
		internal void SetElementID(int id) { elementId = id; }
		internal void SetParent(ElementCollection collection) { parent = collection; }
	}

	/// <summary>
	/// One empty subclass per annotation kind; the concrete class records the tool, and all state
	/// lives in Element.
	/// </summary>
	public class TextTool : Element { }
	public class RectangleTool : Element { }
	public class EllipseTool : Element { }
	public class PolygonTool : Element { }
	public class PolyLineTool : Element { }
	public class LineTool : Element { }
	public class FreeHandTool : Element { }
	public class StampTool : Element { }
	public class ImageTool : Element { }
	public class ButtonTool : Element { }
	public class RulerTool : Element { }
	public class BlockHighlightTool : Element { }
	public class NoteTool : Element { }

	/// <summary>
	/// A group of annotations the user made.
	/// </summary>
	public class Group
	{
		private int notateId;
		private int layerId;
		private int groupId;

		public int GroupID { get { return groupId; } }
		public int LayerID { get { return layerId; } }

		internal void SetNotateID(int id) { notateId = id; }
		internal void SetLayerID(int id) { layerId = id; }
		internal void SetGroupID(int id) { groupId = id; }
	}
}
