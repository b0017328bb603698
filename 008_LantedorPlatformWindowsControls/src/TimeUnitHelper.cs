/*
 * Converts refresh intervals between a count of seconds and an interval-plus-unit pair. Seconds is
 * offered as a unit only when DashboardConfiguration enables it. Both conversions go through
 * CreateValidRelativeTime, which replaces a unit that isn't offered with the nearest offered one
 * and resets the interval to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Configuration;
using Lantedor.Platform.Windows.Controls.Dashboard.Configuration;

#nullable disable
namespace Lantedor.Platform.Windows.Controls;

public static class TimeUnitHelper
{
	public const int SecondInAMinute = 60;

	public const int SecondInAnHour = 3600;

	public const int SecondInADay = 86400;

	/// <summary>
	/// Reads the configuration on every call, so the list follows the current setting.
	/// </summary>
	public static Array GetRelativeTimeUnits()
	{
		List<RelativeTimeUnit> list = new List<RelativeTimeUnit>();
		if (AreSecondsIntervalEnabled())
		{
			list.Add(RelativeTimeUnit.Seconds);
		}
		list.Add(RelativeTimeUnit.Minutes);
		list.Add(RelativeTimeUnit.Hours);
		list.Add(RelativeTimeUnit.Days);
		return list.ToArray();
	}

	/// <summary>
	/// Example: Hours with 2 gives 7200. Any other unit that stays valid is returned as-is. The int
	/// multiplication is unchecked, so a result past int.MaxValue wraps around.
	/// </summary>
	public static int GetRefreshIntervalInSec(RelativeTimeUnit relativeUnit, int value)
	{
		RelativeTime relativeTime = CreateValidRelativeTime(value, relativeUnit);
		int interval = relativeTime.Interval;
		switch (relativeTime.Unit)
		{
		case RelativeTimeUnit.Minutes:
			return interval * SecondInAMinute;
		case RelativeTimeUnit.Hours:
			return interval * SecondInAnHour;
		case RelativeTimeUnit.Days:
			return interval * SecondInADay;
		default:
			return interval;
		}
	}

	/// <summary>
	/// Picks the largest unit that divides the value exactly: 7200 becomes 2 Hours, 90 stays 90
	/// Seconds, and 0 or negative values fall to Seconds. The last step may still swap an unoffered
	/// unit for another one with interval 1.
	/// </summary>
	public static RelativeTime GetRelativeTimeFromSeconds(int seconds)
	{
		int interval;
		RelativeTimeUnit timeUnit;
		if (seconds >= SecondInADay && seconds % SecondInADay == 0)
		{
			interval = seconds / SecondInADay;
			timeUnit = RelativeTimeUnit.Days;
		}
		else if (seconds >= SecondInAnHour && seconds % SecondInAnHour == 0)
		{
			interval = seconds / SecondInAnHour;
			timeUnit = RelativeTimeUnit.Hours;
		}
		else if (seconds >= SecondInAMinute && seconds % SecondInAMinute == 0)
		{
			interval = seconds / SecondInAMinute;
			timeUnit = RelativeTimeUnit.Minutes;
		}
		else
		{
			interval = seconds;
			timeUnit = RelativeTimeUnit.Seconds;
		}
		return CreateValidRelativeTime(interval, timeUnit);
	}

	/// <summary>
	/// Returns false when the configuration section is missing.
	/// </summary>
	private static bool AreSecondsIntervalEnabled()
	{
		bool result = false;
		DashboardConfiguration exeConfigurationSection = GlobalConfigurationManager.Instance.GetExeConfigurationSection<DashboardConfiguration>();
		if (exeConfigurationSection != null)
		{
			result = exeConfigurationSection.EnableSecondsRefreshInterval;
		}
		return result;
	}

	/// <summary>
	/// An unoffered unit is clamped to the lowest or highest offered unit by the enum's underlying
	/// values, and the given interval is dropped in favour of 1.
	/// </summary>
	private static RelativeTime CreateValidRelativeTime(int interval, RelativeTimeUnit timeUnit)
	{
		RelativeTimeUnit relativeTimeUnit = timeUnit;
		IEnumerable<RelativeTimeUnit> validUnits = GetRelativeTimeUnits().OfType<RelativeTimeUnit>();
		if (!validUnits.Contains(relativeTimeUnit))
		{
			int defaultInterval = 1;
			RelativeTimeUnit minUnit = validUnits.Min();
			RelativeTimeUnit maxUnit = validUnits.Max();
			if (relativeTimeUnit < minUnit)
			{
				relativeTimeUnit = minUnit;
			}
			else if (relativeTimeUnit > maxUnit)
			{
				relativeTimeUnit = maxUnit;
			}
			return new RelativeTime(defaultInterval, relativeTimeUnit);
		}
		return new RelativeTime(interval, timeUnit);
	}
}
