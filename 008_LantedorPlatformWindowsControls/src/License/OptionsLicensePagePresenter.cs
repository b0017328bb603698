/*
 * Forms the shared base for license option pages. UpdateLicense clears LicenseList, asks the
 * subclass to fill it through SetLicenseOptions, then appends custom license entries whose group
 * matches the page's category. UpdateLicenseUsage compares each row with the system
 * configuration's usage and maximum, then sets IsLicenseLimitBusted. Changes to that dependency
 * property raise LicenseLimitBustedChanged. Every change to LicenseList recomputes
 * IsContainingSupportedLicenses and is forwarded through LicenseListChanged.
 */
namespace Lantedor.Platform.Windows.Controls.License
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    using Lantedor.Data;
    using Lantedor.Platform.Configuration;
    using Lantedor.Platform.Interfaces.License;
    using Lantedor.Sentinel.Common.Interfaces.License;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    public abstract class OptionsLicensePagePresenter : LicensePagePresenter
    {
        /// <summary>
        /// The default is false. WPF calls the change callback only when the stored value actually
        /// differs, so LicenseLimitBustedChanged fires when the flag flips, not on every
        /// assignment.
        /// </summary>
        public static readonly DependencyProperty IsLicenseLimitBustedProperty = DependencyProperty.Register(
            "IsLicenseLimitReached", typeof(bool), typeof(OptionsLicensePagePresenter), new UIPropertyMetadata(false, OnIsLicenseLimitBustedPropertyChanged));

        public bool IsLicenseLimitBusted
        {
            get => (bool)GetValue(IsLicenseLimitBustedProperty);
            set => SetValue(IsLicenseLimitBustedProperty, value);
        }

        public event EventHandler<EventArgs<bool>> LicenseLimitBustedChanged;

        public virtual event NotifyCollectionChangedEventHandler LicenseListChanged;

        public LicenseOptionList LicenseList { get; set; }

        /// <summary>
        /// Subclasses may set the category but only this class reads it. Guid.Empty, the
        /// constructor default, means no custom entries are added.
        /// </summary>
        protected Guid CustomLicenseCategory { private get; set; }

        protected OptionsLicensePagePresenter()
        {
            LicenseList = new LicenseOptionList();
            LicenseList.CollectionChanged += OnLicenseListCollectionChanged;

            CustomLicenseCategory = Guid.Empty;
        }

        private static void OnIsLicenseLimitBustedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OptionsLicensePagePresenter optionsLicensePagePresenter)
            {
                optionsLicensePagePresenter.OnIsLicenseLimitBustedPropertyChanged(e);
            }
        }

        private void OnIsLicenseLimitBustedPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (LicenseLimitBustedChanged != null)
            {
                LicenseLimitBustedChanged(this, new EventArgs<bool>((bool)e.NewValue));
            }
        }

        /// <summary>
        /// The scan stops at the first supported item, so the result is true when any row is
        /// supported. An empty list gives false. The event is forwarded only after
        /// IsContainingSupportedLicenses is updated, so listeners see the new value.
        /// </summary>
        private void OnLicenseListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isContainingSupportedLicenses = false;
            foreach (var item in LicenseList)
            {
                isContainingSupportedLicenses |= item.IsSupported;
                if (isContainingSupportedLicenses)
                {
                    break;
                }
            }

            IsContainingSupportedLicenses = isContainingSupportedLicenses;

            if (LicenseListChanged != null)
            {
                LicenseListChanged(this, e);
            }
        }

        public override void UpdateLicense(ITLicenseInfo licenseInfo)
        {
            ExtractLicenseInfo(licenseInfo);
        }

        /// <summary>
        /// Updates the context with the license and license usage information.
        /// </summary>
        /// <param name="config">SystemConfiguration</param>
        public override void UpdateLicenseUsage(IBOSystemConfiguration config)
        {
            // A usage of -1 leaves that row untouched and never counts toward the limit. A maximum
            // of -1 is never treated as exceeded. For example, usage 12 against a maximum of 10
            // sets the flag, while 12 against -1 does not. The flag is assigned once after the
            // loop, so it changes at most once per call.
            var isLicenseLimitBusted = false;
            foreach (var license in LicenseList)
            {
                var usageInCurrentSystem = config.GetLicenseItemUsage(license.LicenseItem);
                var licenseCount = config.GetLicenseItemMaxUsage(license.LicenseItem);
                if (usageInCurrentSystem != -1)
                {
                    license.Update(usageInCurrentSystem, licenseCount);
                    if (usageInCurrentSystem > licenseCount && licenseCount != -1)
                    {
                        isLicenseLimitBusted = true;
                    }
                }
            }
            IsLicenseLimitBusted = isLicenseLimitBusted;
        }

        /// <summary>
        /// Entries whose Id already matches a row in the list are skipped, so a built-in row wins
        /// over a custom entry with the same item. Entries with a null Value are dropped. A
        /// positive Count becomes a numeric row; zero or less becomes a row with the value true.
        /// </summary>
        private void AddNewCustomLicenseItemsForSection(LicenseOptionList list, ITLicenseInfo licenseInfo, Guid sectionId)
        {
            var customLicenseItems = RetrieveCustomLicenseItemsForSection(licenseInfo, sectionId);

            // ToList evaluates the filter before anything is added. Each entry is therefore
            // compared only with rows already in the list, not with other entries from this batch.
            var newCustomLicenses = customLicenseItems?.Where(customLicenseItem => IsLicenseItemIdentifierAvailableForSection(list, customLicenseItem.Id))
                                                      .ToList();

            if (newCustomLicenses?.Count > 0)
            {
                foreach (var item in newCustomLicenses)
                {
                    if (item.Value != null)
                    {
                        if (item.Value.Count > 0)
                        {
                            list.AddLicenseInfo(item.Id, item.Value.Name, item.Value.Count, GetIcon(item));
                        }
                        else
                        {
                            list.AddLicenseInfo(item.Id, item.Value.Name, true, GetIcon(item));
                        }
                    }
                }
            }
        }

        private static bool IsLicenseItemIdentifierAvailableForSection(LicenseOptionList list, LicenseItem customLicenseEntry)
        {
            return !list.Any(licenseItem => licenseItem.LicenseItem.Equals(customLicenseEntry));
        }

        /// <summary>
        /// Only entries in the first segment of the underlying license object are read. Any null
        /// along that chain yields an empty list, never null.
        /// </summary>
        private List<CustomLicenseEntry> RetrieveCustomLicenseItemsForSection(ITLicenseInfo licenseInfo, Guid sectionId)
        {
            var returnValue = new List<CustomLicenseEntry>();

            var customLicenseItems = licenseInfo?.ActualLicenseObject
                                                ?.Segments
                                                .FirstOrDefault()
                                                ?.Entries
                                                ?.OfType<CustomLicenseEntry>()
                                                .ToList();

            if (customLicenseItems?.Count > 0)
            {
                foreach (var customLicenseItem in customLicenseItems)
                {
                    var groupName = customLicenseItem?.Value?.GroupName;

                    // Entries whose group name is missing or does not parse as a Guid are skipped
                    // rather than causing an error.
                    if (Guid.TryParse(groupName, out var itemGroupId) && itemGroupId == sectionId)
                    {
                        returnValue.Add(customLicenseItem);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The URI is tried first, and the byte array is used only when the URI is empty or its
        /// image cannot be built.
        /// </summary>
        private ImageSource GetIcon(CustomLicenseEntry entry)
        {
            if (entry.Value != null)
            {
                var image = GetIconFromUri(entry.Value.ItemIconUri) ??
                            GetIconFromBinary(entry.Value.ItemIcon64);

                return image;
            }

            return null;
        }

        /// <summary>
        /// A null license returns before Clear, so the previous rows stay. Otherwise, custom
        /// entries are added after SetLicenseOptions so the duplicate check can see the built-in
        /// rows.
        /// </summary>
        private void ExtractLicenseInfo(ITLicenseInfo licenseInfo)
        {
            if (licenseInfo == null)
            {
                return;
            }

            LicenseList.Clear();

            SetLicenseOptions(licenseInfo);

            if (CustomLicenseCategory != Guid.Empty)
            {
                AddNewCustomLicenseItemsForSection(LicenseList, licenseInfo, CustomLicenseCategory);
            }
        }

        protected abstract void SetLicenseOptions(ITLicenseInfo licenseInfo);

        private ImageSource GetIconFromUri(string uri)
        {
            return string.IsNullOrEmpty(uri) ? null : BinaryToImageSource(ImageProvider.GetImageStream(uri));
        }

        private ImageSource GetIconFromBinary(byte[] bytes)
        {
            return bytes == null ? null : BinaryToImageSource(bytes);
        }

        /// <summary>
        /// The BitmapImage is created inside Dispatcher.SafeInvoke. If the delegate never assigns
        /// it, null is returned. Any exception, such as undecodable bytes, is caught and yields
        /// null, so a bad icon leaves the row without an image instead of failing the update.
        /// </summary>
        private ImageSource BinaryToImageSource(byte[] bytes)
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage bi = null;
                Dispatcher.SafeInvoke(() =>
                {
                    bi = new System.Windows.Media.Imaging.BitmapImage();
                    bi.BeginInit();
                    bi.StreamSource = new MemoryStream(bytes);
                    bi.EndInit();
                });
                return bi;
            }
            catch
            {
                // Failed to translate bytes into ImageSource
                return null;
            }
        }
    }
}
