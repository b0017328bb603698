/*
 * Turns two bound values, a loading flag and a task count, into a status message for the task
 * list; while loading, a resource string is returned even when the count is zero, and any other
 * input yields an empty string.
 */
using Lantedor.Sentinel.Resources;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
  internal sealed class TasksMessageConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Values of the wrong count or types fall through to the empty string.
      if (values != null && values.Length == 2 && values[0] is bool && values[1] is int)
      {
        var isLoading       = (bool)values[0];
        var totalTasksCount = (int)values[1];

        if (isLoading)
        {
          return TLanguage.GetString(632);
        }

        if (totalTasksCount == 0)
        {
          return TLanguage.GetString(4908);
        }
      }

      return string.Empty;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      // Only one-way binding is supported; converting back always throws.
      throw new NotSupportedException();
    }
  }
}
