/*
 * Read-only pair of an interval count and its RelativeTimeUnit, set only by the constructor.
 */
#nullable disable
namespace Lantedor.Platform.Windows.Controls;

public class RelativeTime
{
	public int Interval { get; }

	public RelativeTimeUnit Unit { get; }

	public RelativeTime(int interval, RelativeTimeUnit unit)
	{
		this.Interval = interval;
		this.Unit = unit;
	}
}
