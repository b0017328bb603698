/*
 * Collapsed, see-through blue rounded border that ignores hit tests and holds a grid row and
 * column with a span, defaulting to 0,0 and 1×1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#nullable disable
namespace Lantedor.Platform.Windows.Controls;

internal class Ghost : Border
{
	public int Row { get; set; }

	public int Col { get; set; }

	public int RowSpan { get; set; }

	public int ColSpan { get; set; }

	public Ghost()
	{
		this.Row = 0;
		this.Col = 0;
		this.RowSpan = 1;
		this.ColSpan = 1;
		this.BorderBrush = Brushes.DodgerBlue;
		this.BorderThickness = new Thickness(2.0);
		this.CornerRadius = new CornerRadius(5.0);
		this.Opacity = 0.4;
		// Because it is not hit-testable, mouse input passes through to whatever lies beneath it.
		base.IsHitTestVisible = false;
		this.Visibility = Visibility.Collapsed;
	}
}
