namespace Lantedor.Platform.Windows.Controls.License
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using Lantedor.Platform.Windows.Data;
	using Lantedor.Sentinel.Resources;


	/// <summary>
	/// License Tabs Item Converter.
	/// </summary>
	public class LicenseTabsItemConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns <see langword="null"/>, the valid null value is used.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only tab items that wrap a user control get a custom template. Any other value is
			// passed through unchanged.
			var licenseDestationControl = value as LicenseViewPresenter.UserControlContainer;

			// When the wrapped control has no "TabItemTemplate" resource, the lookup yields null,
			// and the original value is returned instead of a template.
			return licenseDestationControl?.UserControl.TryFindResource("TabItemTemplate") as DataTemplate ?? value;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns <see langword="null"/>, the valid null value is used.
		/// </returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The converter works one way only, so ConvertBack hands the value back as it is.
			return value;
		}

		#endregion IValueConverter Members
	}
}
