/*
 * Models a node that holds an ordered list of child elements, stored as named entries in a
 * collection that the constructor registers with the node itself. Lifecycle calls (attribute
 * loading, add, remove, go-live, dispose) and visitor traversal run the base behavior first and
 * then repeat on each child in index order, skipping empty entries. Attaching, inserting and
 * removing children update the child's parent link and notify subscribers through two thread-safe
 * events. Input handlers report no handling, so interaction is left to the children.
 */
using Seltetec.Global;
using GaldaVio.Dom.Dynamic;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ContainerNode : ElementNode, IEventSource, IServiceLocator
{
	private static readonly ILog Log = LogManager.GetLogger(typeof(ContainerNode));

	/// <summary>
	/// Ordered entries, one per child; an entry may be a placeholder that carries a name but no
	/// element.
	/// </summary>
	private ItemCollection children;

	/// <summary>
	/// Starts as a no-op delegate, so raising the event needs no null check while no subscriber is
	/// attached.
	/// </summary>
	private EventHandler childAdded = (object sender, EventArgs args) => {};

	private EventHandler childRemoved = (object sender, EventArgs args) => {};

	public ContainerNode()
	{
		// The collection is created, named and then registered through AddItem, so this order must
		// hold before any child is attached.
		SetChildren(new ItemCollection(false));
		GetChildren().SetName(ResourceStringTable.GetString(-386566281));
		AddItem(GetChildren());
	}

	public TextStyle GetTextStyle()
	{
		return GetStyleGroup();
	}

	public ThemeOptions GetThemeOptions()
	{
		return GetThemeGroup();
	}

	public ReportSettings GetReportSettings()
	{
		return GetReportGroup();
	}

	internal ItemCollection GetChildren()
	{
		return children;
	}

	internal void SetChildren(ItemCollection collection)
	{
		children = collection;
	}

	/// <summary>
	/// Lock-free subscribe: if another thread swaps the field between the read and CompareExchange,
	/// the loop retries with the newer delegate until the exchange succeeds.
	/// </summary>
	public void AddChildAdded(EventHandler handler)
	{
		EventHandler current = childAdded;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler combined = (EventHandler)System.Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref childAdded, combined, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Same retry loop as AddChildAdded, but detaches the handler with Delegate.Remove.
	/// </summary>
	public void RemoveChildAdded(EventHandler handler)
	{
		EventHandler current = childAdded;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler combined = (EventHandler)System.Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref childAdded, combined, previous);
		}
		while (current != previous);
	}

	public void AddChildRemoved(EventHandler handler)
	{
		EventHandler current = childRemoved;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler combined = (EventHandler)System.Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref childRemoved, combined, previous);
		}
		while (current != previous);
	}

	public void RemoveChildRemoved(EventHandler handler)
	{
		EventHandler current = childRemoved;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler combined = (EventHandler)System.Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref childRemoved, combined, previous);
		}
		while (current != previous);
	}

	internal override void Initialize()
	{
		base.Initialize();
	}

	internal override void LoadAttributes()
	{
		base.LoadAttributes();
		// For mirrored cultures, each of four margin or padding pairs copies one side's value onto
		// the other and zeroes the side it came from, before the children load their own
		// attributes.
		if (CultureList.IsMirrored())
		{
			GetTopPaddingField().SetIntValue(GetBottomPaddingField().GetIntValue());
			GetBottomPaddingField().SetIntValue(0);
			GetLeftMarginField().SetIntValue(GetRightMarginField().GetIntValue());
			GetRightMarginField().SetIntValue(0);
			GetLeftPaddingField().SetIntValue(GetRightPaddingField().GetIntValue());
			GetRightPaddingField().SetIntValue(0);
			GetTopMarginField().SetIntValue(GetBottomMarginField().GetIntValue());
			GetBottomMarginField().SetIntValue(0);
		}
		for (int k = 0; k < GetChildCount(); k++)
		{
			ElementNode child = GetChildAt(k);
			if (child != null)
			{
				child.LoadAttributes();
			}
		}
	}

	/// <summary>
	/// The node itself is handled first, then each child in index order; placeholder entries yield
	/// null from GetChildAt and are skipped.
	/// </summary>
	internal override void Add()
	{
		base.Add();
		for (int i = 0; i < GetChildCount(); i++)
		{
			ElementNode child = GetChildAt(i);
			if (child != null)
			{
				child.Add();
			}
		}
	}

	internal override void Remove()
	{
		base.Remove();
		for (int i = 0; i < GetChildCount(); i++)
		{
			ElementNode child = GetChildAt(i);
			if (child != null)
			{
				child.Remove();
			}
		}
	}

	internal override void GoLive()
	{
		base.GoLive();
		for (int i = 0; i < GetChildCount(); i++)
		{
			ElementNode child = GetChildAt(i);
			if (child != null)
			{
				child.GoLive();
			}
		}
	}

	/// <summary>
	/// Disposes this node before its children, using the same index-order walk.
	/// </summary>
	internal override void Dispose()
	{
		base.Dispose();
		for (int i = 0; i < GetChildCount(); i++)
		{
			ElementNode child = GetChildAt(i);
			if (child != null)
			{
				child.Dispose();
			}
		}
	}

	public int GetChildCount()
	{
		return GetChildren().GetCount();
	}

	/// <summary>
	/// Yields null when the entry isn't an OwnedNode or is a placeholder, so callers must check the
	/// result.
	/// </summary>
	public ElementNode GetChildAt(int index)
	{
		ElementNode child = null;
		OwnedNode entry = GetChildren()[index] as OwnedNode;
		if (entry != null)
		{
			child = entry.GetElement();
		}
		return child;
	}

	public void AddChild(ElementNode child)
	{
		AttachChild(child, child.GetName());
	}

	/// <summary>
	/// The entry is stored and the parent link set before the event fires, so handlers already see
	/// the child in place.
	/// </summary>
	internal void AttachChild(ElementNode child, string name)
	{
		OwnedNode entry = new OwnedNode(child);
		entry.SetName(name);
		GetChildren().AddItem(entry);
		child.SetParent(this);
		RaiseChildAdded(this, new ItemEventArgs(child));
	}

	/// <summary>
	/// Like AttachChild, but the entry goes at the given index; for example, index 0 places it
	/// ahead of every existing entry.
	/// </summary>
	internal void InsertChild(ElementNode child, string name, int index)
	{
		OwnedNode entry = new OwnedNode(child);
		entry.SetName(name);
		GetChildren().InsertItem(index, entry);
		child.SetParent(this);
		RaiseChildAdded(this, new ItemEventArgs(child));
	}

	/// <summary>
	/// Reserves a named slot with no element; it counts in GetChildCount but never raises
	/// ChildAdded.
	/// </summary>
	internal void AddPlaceholder(string name)
	{
		OwnedNode entry = new OwnedNode();
		entry.SetName(name);
		GetChildren().AddItem(entry);
	}

	internal void RaiseChildAdded(object sender, ItemEventArgs args)
	{
		childAdded(this, args);
	}

	/// <summary>
	/// Returns true whenever an OwnedNode entry is removed, including placeholders, but only
	/// entries holding an element clear the parent link and raise ChildRemoved.
	/// </summary>
	public bool RemoveChildAt(int index)
	{
		bool result = false;
		OwnedNode entry = GetChildren()[index] as OwnedNode;
		if (entry != null)
		{
			ElementNode child = entry.GetElement();
			GetChildren().RemoveItemAt(index);
			result = true;
			if (child != null)
			{
				child.SetParent(null);
				RaiseChildRemoved(this, new ItemEventArgs(child));
			}
		}
		return result;
	}

	internal void Clear()
	{
		// Removing from the last index leaves earlier indexes unchanged; with three entries it
		// removes index 2, then 1, then 0.
		while (GetChildren().GetCount() > 0)
		{
			RemoveChildAt(GetChildren().GetCount() - 1);
		}
	}

	internal void RaiseChildRemoved(object sender, ItemEventArgs args)
	{
		childRemoved(this, args);
	}

	/// <summary>
	/// Matches by reference and returns the first matching entry, or null when the element isn't
	/// held.
	/// </summary>
	internal OwnedNode FindEntry(ElementNode child)
	{
		OwnedNode result = null;
		foreach (DictionaryEntry item in GetChildren())
		{
			OwnedNode entry = item.Value as OwnedNode;
			if (entry != null && entry.GetElement() == child)
			{
				result = entry;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Containers claim no value changes or input actions; every handler below returns false.
	/// </summary>
	internal override bool Accepts(object sender, ValueChangeArgs args)
	{
		return false;
	}

	internal override bool HandleActivate(bool flag)
	{
		return false;
	}

	internal override bool HandleIncrease(bool flag)
	{
		return false;
	}

	internal override bool HandleReset(bool flag)
	{
		return false;
	}

	internal override bool HandleConfirm(bool flag)
	{
		return false;
	}

	internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
	{
		IDictionary<string, object> result = base.BuildClientDictionary(operation);
		AddChildDescriptions(operation);
		return result;
	}

	/// <summary>
	/// A child's name key is added only when its entry has a non-empty name; placeholder entries
	/// produce no description.
	/// </summary>
	internal virtual void AddChildDescriptions(ClientDomOperation operation)
	{
		for (int index = 0; index < GetChildCount(); index++)
		{
			ElementNode child = GetChildAt(index);
			if (child != null)
			{
				IDictionary<string, object> description = child.BuildClientDictionary(operation);
				OwnedNode entry = GetChildren()[index] as OwnedNode;
				if (entry.GetName() != string.Empty)
				{
					description.Add(ResourceStringTable.GetString(-386579875), entry.GetName());
				}
			}
		}
	}

	/// <summary>
	/// Children are visited with the same depth as this node, after the base visit.
	/// </summary>
	internal override void AcceptVisitor(IDeviceCommandSink sink, int depth)
	{
		base.AcceptVisitor(sink, depth);
		for (int index = 0; index < GetChildCount(); index++)
		{
			ElementNode child = GetChildAt(index);
			if (child != null)
			{
				child.AcceptVisitor(sink, depth);
			}
		}
	}

	/// <summary>
	/// Overrides the base reset with no action and leaves the children alone.
	/// </summary>
	internal override void Reset()
	{
	}
}
