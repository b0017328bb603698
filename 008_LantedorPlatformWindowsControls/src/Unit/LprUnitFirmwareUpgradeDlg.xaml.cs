/*
 * Builds the firmware-upgrade dialog for a set of LPR units, turns each unit into a row item with
 * legacy connection credentials, and looks up recommended firmware in the background. Initialize
 * must be called after construction. It resolves the extension service, reads each entity, fills
 * Units and then starts LoadRecommendedFirmware, which posts its results back to the UI thread.
 * Typed passwords live in the row password boxes until StoreTypedPasswords copies them into each
 * item's SharpCredentials, which happens before upgrading and before Units is replaced. A
 * multi-value converter allows the upgrade when any unit has a recommended package or a file path
 * is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Epsilon.Common.DatastoreProxy;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.Common.Net.Connectivity;
using Lantedor.Platform.Windows.Controls.Unit;
using Lantedor.Sentinel.Resources;
using Lantedor.Security;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Newtonsoft.Json;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    public partial class LprUnitFirmwareUpgradeDlg : FirmwareUpgradeDialogBase
    {
        /// <summary>
        /// The DateTime.Now default is read once, when the static field is initialized, which is
        /// why the constructor sets the current time again.
        /// </summary>
        public static readonly DependencyProperty CurrentDateProperty =
            DependencyProperty.Register(nameof(CurrentDate), typeof(DateTime), typeof(LprUnitFirmwareUpgradeDlg),
                new PropertyMetadata(DateTime.Now));

        public static readonly DependencyProperty ShowAdvancedProperty =
            DependencyProperty.Register(nameof(ShowAdvanced), typeof(bool), typeof(LprUnitFirmwareUpgradeDlg),
                new PropertyMetadata(false));

        /// <summary>
        /// This default list is one instance shared by every dialog; Initialize always replaces it
        /// with the dialog's own list.
        /// </summary>
        public static readonly DependencyProperty UnitsProperty =
            DependencyProperty.Register(nameof(Units), typeof(IList), typeof(LprUnitFirmwareUpgradeDlg),
                new PropertyMetadata(new List<LprUnitToUpgradeItem>()));

        /// <summary>
        /// When this changes, UpgradeTime is recomputed through OnIsSpecificTimeActiveChanged.
        /// </summary>
        public static readonly DependencyProperty IsSpecificTimeActiveProperty =
            DependencyProperty.Register(nameof(IsSpecificTimeActive), typeof(bool), typeof(LprUnitFirmwareUpgradeDlg),
                new PropertyMetadata(false, OnPropertyIsSpecificTimeActiveChanged));

        /// <summary>
        /// Shares the same recompute path as the flag, so editing the chosen time while it is
        /// active updates UpgradeTime right away.
        /// </summary>
        public static readonly DependencyProperty SpecificTimeProperty =
            DependencyProperty.Register(
                nameof(SpecificTime),
                typeof(DateTime),
                typeof(LprUnitFirmwareUpgradeDlg),
                new PropertyMetadata(DateTime.Now, OnPropertySpecificTimeChanged));

        /// <summary>
        /// Written only by OnIsSpecificTimeActiveChanged, as SpecificTime when that option is
        /// active, else the current time to the minute.
        /// </summary>
        public static readonly DependencyProperty UpgradeTimeProperty =
            DependencyProperty.Register(nameof(UpgradeTime), typeof(DateTime), typeof(LprUnitFirmwareUpgradeDlg),
                new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Set in Initialize and used there to fetch each manufacturer's icon.
        /// </summary>
        public IUnitExtensionService UnitExtensionService;

        public DateTime CurrentDate
        {
            get => (DateTime)GetValue(CurrentDateProperty);
            set => SetValue(CurrentDateProperty, value);
        }

        /// <summary>
        /// Keeps the ids exactly as passed, including duplicates and ids with no entity, unlike
        /// Units.
        /// </summary>
        public List<Guid> EntityGuids { get; set; }

        public bool IsSpecificTimeActive
        {
            get => (bool)GetValue(IsSpecificTimeActiveProperty);
            set => SetValue(IsSpecificTimeActiveProperty, value);
        }

        public bool ShowAdvanced
        {
            get => (bool)GetValue(ShowAdvancedProperty);
            set => SetValue(ShowAdvancedProperty, value);
        }

        public DateTime SpecificTime
        {
            get => (DateTime)GetValue(SpecificTimeProperty);
            set => SetValue(SpecificTimeProperty, value);
        }

        /// <summary>
        /// The getter casts to the generic list, so anything assigned here must also implement
        /// IList&lt;LprUnitToUpgradeItem&gt;.
        /// </summary>
        public IList<LprUnitToUpgradeItem> Units
        {
            get => (IList<LprUnitToUpgradeItem>)GetValue(UnitsProperty);
            set => SetValue(UnitsProperty, value);
        }

        public DateTime UpgradeTime
        {
            get => (DateTime)GetValue(UpgradeTimeProperty);
            set => SetValue(UpgradeTimeProperty, value);
        }

        public LprUnitFirmwareUpgradeDlg()
        {
            InitializeComponent();
            CurrentDate = DateTime.Now;
            SpecificTime = DateTime.Now;
        }

        private void OnAdvancedOptionsClicked(object sender, RoutedEventArgs e)
        {
            ShowAdvanced = !ShowAdvanced;
        }

        /// <summary>
        /// Passwords are copied out of the boxes first so the base upgrade logic sees them in
        /// Units.
        /// </summary>
        protected override void OnUpgradeClicked(object sender, RoutedEventArgs e)
        {
            StoreTypedPasswords();

            base.OnUpgradeClicked(sender, e);
        }

        /// <summary>
        /// Each box's Tag holds its unit's EntityGuid string; a stored password is written back
        /// when the box loads, for example after the list is rebuilt.
        /// </summary>
        private void PasswordBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is Lantedor.Windows.Controls.Password.PasswordBox passwordBox)
            {
                var currentUnit = Units.FirstOrDefault(unit => unit.EntityGuid == (string)passwordBox.Tag);
                if (currentUnit?.SharpCredentials.Password != null)
                {
                    passwordBox.Password = currentUnit.SharpCredentials.Password;
                }
            }
        }

        /// <summary>
        /// Removes the credentials panel from its parent for units that have no legacy credentials;
        /// if no unit matches the Tag, the panel stays.
        /// </summary>
        private void SharpConnectionInfo_OnInitialized(object sender, EventArgs e)
        {
            if (sender is StackPanel sharpConnectionInfoStackPanel)
            {
                var currentUnit = Units.FirstOrDefault(unit => unit.EntityGuid == (string)sharpConnectionInfoStackPanel.Tag);
                if (currentUnit != null && !currentUnit.NeedCredentials && sharpConnectionInfoStackPanel.Parent is Panel parentPanel)
                {
                    parentPanel.Children.Remove(sharpConnectionInfoStackPanel);
                }
            }
        }

        /// <summary>
        /// Example: ids [A, A, B] where B has no entity gives one item for A; duplicates are
        /// detected by comparing string forms of the GUIDs.
        /// </summary>
        public void Initialize(IWorkspace workspace, List<Guid> ids)
        {
            Initialize(workspace);
            UnitExtensionService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<IUnitExtensionService>();
            EntityGuids = ids;
            var tempUnits = new List<LprUnitToUpgradeItem>();
            foreach (var entityGuid in ids)
            {
                var unit = Proxy.EntityManager.GetEntity<IBOLprUnit>(entityGuid);
                if (unit == null || tempUnits.Exists(x => x.EntityGuid == entityGuid.ToString()))
                {
                    continue;
                }

                // A unit with no connection info is given a default Sharp configuration, built
                // from its name, inside BeginEdit/EndEdit, so the IsLegacy check below always has
                // a value to read.
                if (unit.ConnectionInfo == null)
                {
                    unit.BeginEdit();
                    unit.ConnectionInfo = new ConnectionInfo(ConnectionScheme.Sharp, 1, JsonConvert.SerializeObject(new LegacyConnectionConfigurationInfo(unit.Name, 0)));
                    unit.EndEdit();
                }

                // Stays null for non-legacy units, which makes the item's NeedCredentials false
                // and hides its credentials panel.
                SharpCredentials sharpConnectionInfos = null;
                if (unit.ConnectionInfo.IsLegacy)
                {
                    var legacyConnectionConfigurationInfo = unit.ConnectionInfo.Deserialize<LegacyConnectionConfigurationInfo>();

                    // Port and HTTPS come from the legacy JSON, while the user name and password
                    // come from the entity; a null secure password becomes an empty string.
                    sharpConnectionInfos = new SharpCredentials
                    {
                        Username = unit.Username,
                        Password = unit.Password != null ? unit.Password.ToUnsecureString() : string.Empty,
                        ControlPort = legacyConnectionConfigurationInfo.ControlPort,
                        UseHttpsConnection = legacyConnectionConfigurationInfo.UseHttpsConnection
                    };
                }

                // An empty physical address string becomes null inside the item.
                tempUnits.Add(new LprUnitToUpgradeItem(
                    entityGuid.ToString(),
                    unit.Name,
                    unit.PhysicalAddress.ToString(),
                    unit.FirmwareVersion,
                    unit.Manufacturer,
                    UnitExtensionService.GetIcon(unit.Manufacturer),
                    unit.Model,
                    sharpConnectionInfos));
            }

            // Assigned with the full list before LoadRecommendedFirmware, which reads Units.
            Units = tempUnits;
            SetFileFilter();
            LoadRecommendedFirmware();
        }

        private static void OnPropertyIsSpecificTimeActiveChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LprUnitFirmwareUpgradeDlg dlg)
            {
                dlg.OnIsSpecificTimeActiveChanged();
            }
        }

        private static void OnPropertySpecificTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LprUnitFirmwareUpgradeDlg dlg)
            {
                dlg.OnIsSpecificTimeActiveChanged();
            }
        }

        /// <summary>
        /// Groups units by manufacturer, model and firmware version so each group is looked up
        /// once. Example: two units of make M, model X, version 1.0 and one of make M, model Y,
        /// version 2.0 give two lookups. The lookups run on a worker task and each result is posted
        /// to the dispatcher, since Units and the item properties belong to the UI thread.
        /// </summary>
        private void LoadRecommendedFirmware()
        {
            var distinctLprUnits = Units.GroupBy(unit => new { unit.Manufacturer, unit.Model, unit.FirmwareVersion }).Select(g => g.First()).ToList();

            Task.Run(() =>
            {
                foreach (var distinctUnit in distinctLprUnits)
                {
                    var (gpackId, firmwareVersion) = LoadRecommendedFirmwareIndividual(EntityType.LprUnit, distinctUnit.Manufacturer, distinctUnit.Model, distinctUnit.FirmwareVersion);
                    Dispatcher.InvokeAsync(() =>
                    {
                        // Applies the result to every unit sharing the three keys, not only the
                        // representative that was looked up.
                        var unitsToUpdate = Units.Where(unit => unit.Manufacturer == distinctUnit.Manufacturer && unit.Model == distinctUnit.Model && unit.FirmwareVersion == distinctUnit.FirmwareVersion);
                        foreach (var unit in unitsToUpdate)
                        {
                            unit.RecommendedGpackId = gpackId;
                            // An empty version falls back to localized string 570.
                            unit.RecommendedFirmwareVersion = !string.IsNullOrEmpty(firmwareVersion) ? firmwareVersion : TLanguage.GetString(570);
                        }

                        // A new list reference makes the upgrade-enabled converter evaluate again.
                        if (gpackId > 0)
                        {
                            // Typed passwords are saved before the list swap so
                            // PasswordBox_OnLoaded can restore them if the rows are rebuilt; when
                            // gpackId is zero or less there is no swap, so the converter is not
                            // evaluated again.
                            StoreTypedPasswords();
                            Units = Units.ToList();
                        }
                    });
                }
            }, CancellationTokenSource.Token);
        }

        /// <summary>
        /// Drops seconds from now: 14:37:52 becomes 14:37:00, then picks SpecificTime or that value
        /// for UpgradeTime.
        /// </summary>
        private void OnIsSpecificTimeActiveChanged()
        {
            var currentDate = DateTime.Now;
            CurrentDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, 0);
            UpgradeTime = IsSpecificTimeActive ? SpecificTime : CurrentDate;
        }

        private void SetFileFilter()
        {
            // Uses the standard Windows filter form of a description, a pipe, then a pattern.
            FileFilter = "Update Package (*.gpack)|*.gpack";
        }

        /// <summary>
        /// Finds the list box named UnitListBox in the visual tree and returns without storing
        /// anything if it is not there yet. Only boxes found under it are read, and rows without
        /// credentials are skipped, so SharpCredentials is never written while null.
        /// </summary>
        private void StoreTypedPasswords()
        {
            var upgradeDialog = DependencyObjectHelper.FindVisualChildren<ListBox>(this).FirstOrDefault(control => control.Name == "UnitListBox");
            if (upgradeDialog == null)
            {
                return;
            }

            foreach (var passwordBox in DependencyObjectHelper.FindVisualChildren<Lantedor.Windows.Controls.Password.PasswordBox>(upgradeDialog))
            {
                var unit = Units.FirstOrDefault(item => item.EntityGuid == (string)passwordBox.Tag);
                if (unit != null && unit.NeedCredentials)
                {
                    unit.SharpCredentials.Password = passwordBox.Password;
                }
            }
        }
    }

    /// <summary>
    /// One row of the unit list. Only RecommendedFirmwareVersion raises a change notice, so a new
    /// RecommendedGpackId becomes visible to bindings only when Units is reassigned.
    /// </summary>
    public class LprUnitToUpgradeItem : INotifyPropertyChanged
    {
        private string m_recommendedFirmwareVersion;

        public string EntityGuid { get; }

        public string FirmwareVersion { get; }

        public string Manufacturer { get; }

        public ImageSource ManufacturerIcon { get; }

        public string Model { get; }

        public string Name { get; }

        public bool NeedCredentials { get; }

        public string PhysicalAddress { get; }

        public string RecommendedFirmwareVersion
        {
            get => m_recommendedFirmwareVersion;
            set
            {
                m_recommendedFirmwareVersion = value;
                OnPropertyChanged();
            }
        }

        public int RecommendedGpackId { get; set; }
        public SharpCredentials SharpCredentials { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public LprUnitToUpgradeItem(string entityGuid, string name, string physicalAddress, string firmwareVersion, string manufacturer, ImageSource manufacturerIcon, string model, SharpCredentials sharpCredentials)
        {
            EntityGuid        = entityGuid;
            Name              = name;
            // An empty string is stored as null; null stays null.
            PhysicalAddress   = physicalAddress == string.Empty ? null : physicalAddress;
            FirmwareVersion   = firmwareVersion;
            Manufacturer      = manufacturer;
            ManufacturerIcon  = manufacturerIcon;
            Model             = model;
            SharpCredentials  = sharpCredentials;
            // Fixed when the item is built; assigning SharpCredentials later does not change it.
            NeedCredentials   = sharpCredentials != null;
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Enables the upgrade when any unit has a recommended package id above zero or a package path
    /// is set. values[0] is cast to List&lt;LprUnitToUpgradeItem&gt;, which matches the List that
    /// the dialog assigns to Units. Example: ids [0, 0] with an empty path gives false; ids [0, 12]
    /// gives true.
    /// </summary>
    internal class LprUnitTypeCanUpgradeConverter : Lantedor.Windows.Data.Converters.OneWayMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var units = (List<LprUnitToUpgradeItem>)values[0];
            var targetGroupPackPath = (string)values[1];

            var hasValidRecommendedUnit = units.Count > 0 && units.Any(unit => unit.RecommendedGpackId > 0);
            var isPathfileValid = !string.IsNullOrEmpty(targetGroupPackPath);

            return hasValidRecommendedUnit || isPathfileValid;
        }
    }

    /// <summary>
    /// Holds legacy connection settings with the password in plain text while in memory.
    /// </summary>
    public sealed class SharpCredentials
    {
        public ushort ControlPort { get; set; }

        public string Password { get; set; }

        public bool UseHttpsConnection { get; set; }

        public string Username { get; set; }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // After deserialization a non-blank Password is decrypted in place with the default
            // AES encryptor; an empty or whitespace password is kept as it is.
            if (!string.IsNullOrWhiteSpace(Password))
            {
                Password = Lantedor.Security.Cryptography.AesEncryptor.Default.Decrypt(Password);
            }
        }
    }

    /// <summary>
    /// Read-only row data for a video unit, with no change notification; an empty physical address
    /// is stored as null, as in LprUnitToUpgradeItem.
    /// </summary>
    public class VideoUnitToUpgradeItem
    {
        public string FirmwareVersion { get; }

        public string Manufacturer { get; }

        public string Model { get; }

        public string Name { get; }

        public string PhysicalAddress { get; }

        public VideoUnitToUpgradeItem(string name, string physicalAddress, string firmwareVersion, string manufacturer, string model)
        {
            Name = name;
            PhysicalAddress = physicalAddress == string.Empty ? null : physicalAddress;
            FirmwareVersion = firmwareVersion;
            Manufacturer = manufacturer;
            Model = model;
        }
    }
}
