using System;
using System.Globalization;
using Lantedor.Platform.Shared.Platform.Client.Platform.Client.Platform.Client.Windows.Data.Properties;
using Lantedor.Windows.Data.Converters;
using TLanguage=Lantedor.Sentinel.Resources.TLanguage;

namespace Lantedor.Platform.Windows.Controls.Email
{
	/// <summary>
	/// Convert MailPriority values to readable text
	/// </summary>
	public class MailPriorityToStringConverter : OneWayValueConverter
	{
		/// <summary>
		/// Convert the value that is passed into the binding source to the value to use
		/// </summary>
		/// <param name="value">The value that is produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property. </param>
		/// <param name="parameter">The converter parameter to use. </param>
		/// <param name="culture">The "culture" to use in the conversion. </param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null binding value shows as empty text rather than failing the parse.
			if (value == null)
			{
				return string.Empty;
			}

			// Enum.Parse works from the value's text, so a name or a numeric string is accepted;
			// text matching no member name or number throws.
			var priority = (System.Net.Mail.MailPriority)Enum.Parse(typeof(System.Net.Mail.MailPriority), value.ToString());

			switch (priority)
			{
				case System.Net.Mail.MailPriority.Normal:
					return TLanguage.GetString(StringId.Normal);

				case System.Net.Mail.MailPriority.High:
					return TLanguage.GetString(StringId.Emailng_High_priority_label);

				case System.Net.Mail.MailPriority.Low:
					return TLanguage.GetString(StringId.Emailng_Low_priority_label);

				// A numeric value outside the defined priorities parses without error and falls
				// through to empty text.
				default:
					return string.Empty;
			}
		}
	}
}
