/*
 * Canvas that hosts plain Visuals, meaning those that aren't UIElements, in its own
 * VisualCollection next to the usual Children. In the visual tree the plain visuals come first and
 * Children follow, and VisualChildrenCount and GetVisualChild keep that order. AddChild,
 * InsertChild, Contains and RemoveChild send each visual to one collection or the other by
 * checking whether it is a UIElement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#nullable disable
namespace Lantedor.Platform.Windows.Controls;

internal class DotsLayer : Canvas, IDisposable
{
	private VisualCollection m_colVisuals;

	protected override int VisualChildrenCount
	{
		get
		{
			return this.m_colVisuals.Count + base.VisualChildrenCount;
		}
	}

	public DotsLayer()
	{
		this.m_colVisuals = new VisualCollection(this);
	}

	public void AddChild(Visual visual)
	{
		if (visual is UIElement element)
		{
			base.Children.Add(element);
		}
		else
		{
			this.m_colVisuals.Add(visual);
		}
	}

	public bool Contains(Visual visual)
	{
		if (!(visual is UIElement element))
		{
			return this.m_colVisuals.Contains(visual);
		}
		return base.Children.Contains(element);
	}

	public void InsertChild(int index, Visual visual)
	{
		int count = this.m_colVisuals.Count;
		if (visual is UIElement element)
		{
			// The index is shifted down by the plain-visual count. With 3 plain visuals, index 4
			// becomes Children index 1. Out-of-range results append.
			index -= count;
			if (index < 0 || index > base.Children.Count)
			{
				base.Children.Add(element);
			}
			else
			{
				base.Children.Insert(index, element);
			}
		}
		else if (index < 0 || index > this.m_colVisuals.Count)
		{
			this.m_colVisuals.Add(visual);
		}
		else
		{
			this.m_colVisuals.Insert(index, visual);
		}
	}

	public void RemoveChild(Visual visual)
	{
		// Plain visuals are removed without being disposed; only UIElement children that implement
		// IDisposable are disposed, and that happens before they are removed.
		if (this.m_colVisuals.Count > 0 && this.m_colVisuals.Contains(visual))
		{
			this.m_colVisuals.Remove(visual);
		}
		if (!(visual is UIElement element) || !base.Children.Contains(element))
		{
			return;
		}
		if (element is IDisposable disposable)
		{
			disposable.Dispose();
		}
		base.Children.Remove(element);
	}

	public void Clear()
	{
		// UIElement children are disposed first, then both collections are emptied.
		foreach (UIElement child in base.Children)
		{
			if (child is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		base.Children.Clear();
		this.m_colVisuals.Clear();
	}

	/// <summary>
	/// Plain visuals take tree indexes 0 to count-1 and Children follow. With 2 plain visuals,
	/// index 3 maps to base index 1. Inside the first branch only a negative index can fail the
	/// range check.
	/// </summary>
	protected override Visual GetVisualChild(int index)
	{
		int count = this.m_colVisuals.Count;
		if (index < count)
		{
			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}
			return this.m_colVisuals[index];
		}
		index -= count;
		return base.GetVisualChild(index);
	}

	/// <summary>
	/// Clears only the plain visuals; the Children are left as they are, and the finalizer path
	/// does nothing.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing && this.m_colVisuals != null)
		{
			this.m_colVisuals.Clear();
		}
	}

	public void Dispose()
	{
		this.Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	~DotsLayer()
	{
		this.Dispose(disposing: false);
	}
}
