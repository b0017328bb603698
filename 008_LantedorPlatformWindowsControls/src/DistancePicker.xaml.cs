/*
 * Edits a distance as a decimal number in m_input, shown in the selected unit, and turns user
 * edits back into a Distance. Value is clamped between Minimum and Maximum by coercion, and a
 * change to either bound re-coerces it. When Value or SelectedUnit changes, the number in the
 * input is rewritten in the selected unit. The m_settingValue flag stops those writes from coming
 * back through the input's change handler. User edits go through RefreshValue, which builds a
 * Distance from the number and unit and stores it as Value.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
    /// Interaction logic for DistancePicker.xaml
    /// </summary>
    public partial class DistancePicker
    {
        #region Dependency properties

        /// <summary>
        /// Defaults to null, so the unit is left alone until this is set. Metric selects Meter and
        /// Imperial selects Feet; any other value changes nothing.
        /// </summary>
        public static readonly DependencyProperty DefaultMeasurementSystemProperty =
            DependencyProperty.Register(nameof(DefaultMeasurementSystem), typeof(MeasurementSystem?), typeof(DistancePicker),
                new PropertyMetadata(null, OnPropertyDefaultMeasurementSystemChanged));

        /// <summary>
        /// Changing either bound calls CoerceValue on Value, so a Value outside the new range is
        /// clamped at once.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(Distance), typeof(DistancePicker), new PropertyMetadata(Distance.Empty, OnPropertyMinMaxChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(Distance), typeof(DistancePicker), new PropertyMetadata(Distance.FromKilometers(50000),OnPropertyMinMaxChanged));

        public static readonly DependencyProperty NumberDecimalDigitsProperty = DependencyProperty.Register(nameof(NumberDecimalDigits), typeof(int), typeof(DistancePicker), new PropertyMetadata(1));

        public static readonly DependencyProperty SelectedUnitProperty =
            DependencyProperty.Register(nameof(SelectedUnit), typeof(DistanceUnit), typeof(DistancePicker),
                new PropertyMetadata(DistanceUnit.Meter, OnPropertySelectedUnitChanged));

        /// <summary>
        /// Default is 100 m. The coerce callback clamps every proposed value, and the change
        /// callback syncs the input and raises ValueChanged.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(Distance), typeof(DistancePicker),
                new PropertyMetadata((Distance)Distance.FromMeters(100), OnPropertyValueChanged, OnPropertyValueCoerceValue));
        
        #endregion

        /// <summary>
        /// Raised after the input has been updated. WPF runs the change callback only when the
        /// effective value really changes.
        /// </summary>
        public event EventHandler ValueChanged;
        
        /// <summary>
        /// True while this code writes m_input.Value. Without it, each write would call
        /// RefreshValue and store the value again.
        /// </summary>
        private bool m_settingValue;
        
        private ObservableCollection<DistanceUnit> m_units = new ObservableCollection<DistanceUnit>();

        public MeasurementSystem? DefaultMeasurementSystem
        {
            get => (MeasurementSystem?)GetValue(DefaultMeasurementSystemProperty);
            set => SetValue(DefaultMeasurementSystemProperty, value);
        }

        public Distance Minimum
        {
            get => (Distance)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public Distance Maximum
        {
            get => (Distance)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public int NumberDecimalDigits
        {
            get => (int)GetValue(NumberDecimalDigitsProperty);
            set => SetValue(NumberDecimalDigitsProperty, value);
        }

        public DistanceUnit SelectedUnit
        {
            get => (DistanceUnit)GetValue(SelectedUnitProperty);
            set => SetValue(SelectedUnitProperty, value);
        }

        /// <summary>
        /// GEt the collection of distance units
        /// </summary>
        public ObservableCollection<DistanceUnit> Units => m_units;

        public Distance Value
        {
            get => (Distance)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Units start as Kilometer, Feet, Meter, Centimeter, in that order. EnsureUnit appends any
        /// others later.
        /// </summary>
        public DistancePicker()
        {
            m_units.Add(DistanceUnit.Kilometer);
            m_units.Add(DistanceUnit.Feet);
            m_units.Add(DistanceUnit.Meter);
            m_units.Add(DistanceUnit.Centimeter);

            InitializeComponent();
        }

        /// <summary>
        /// Appends only units that are missing, so the list never gets duplicates; Meter and Feet
        /// are only re-added if they were removed from Units.
        /// </summary>
        private void EnsureUnit(DistanceUnit unit)
        {
            if (!m_units.Contains(unit))
            {
                m_units.Add(unit);
            }
        }

        private void OnDefaultMeasurementSystemChanged()
        {
            if (DefaultMeasurementSystem.HasValue)
            {
                if (DefaultMeasurementSystem.Value == MeasurementSystem.Metric)
                {
                    EnsureUnit(DistanceUnit.Meter);
                    SelectedUnit = DistanceUnit.Meter;
                }
                else if (DefaultMeasurementSystem.Value == MeasurementSystem.Imperial)
                {
                    EnsureUnit(DistanceUnit.Feet);
                    SelectedUnit = DistanceUnit.Feet;
                }
            }
        }

        /// <summary>
        /// Re-runs the coerce callback on Value's base value. If the clamped result differs,
        /// OnValueChanged fires.
        /// </summary>
        private void OnMinMaxChanged()
        {
            CoerceValue(ValueProperty);
        }

        /// <summary>
        /// Only the displayed number changes; Value keeps the same distance, so ValueChanged is not
        /// raised. Example: Value 100 m and unit switched to Kilometer shows 0.1.
        /// </summary>
        private void OnSelectedUnitChanged()
        {
            try
            {
                m_settingValue = true;
                Distance distance = Value;
                Distance newDistance = distance.ToUnitType(SelectedUnit);
                m_input.Value = Convert.ToDecimal(newDistance.Value);
            }
            finally
            {
                m_settingValue = false;
            }
        }

        /// <summary>
        /// Example: Value 1500 m with SelectedUnit Kilometer puts 1.5 in the input, and then
        /// ValueChanged is raised.
        /// </summary>
        private void OnValueChanged()
        {
            try
            {
                m_settingValue = true;
                Distance distance = Value.ToUnitType(SelectedUnit);
                m_input.Value = Convert.ToDecimal(distance.Value);
            }
            finally
            {
                m_settingValue = false;
            }

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Example: Maximum 50000 km and proposed 60000 km returns Maximum. The Minimum check runs
        /// first.
        /// </summary>
        private Distance OnValueCoerceValue(Distance proposedValue)
        {
            if (proposedValue < Minimum)
            {
                return Minimum;
            }

            if (proposedValue > Maximum)
            {
                return Maximum;
            }

            return proposedValue;
        }

        /// <summary>
        /// Example: unit Kilometer, input 5 and Maximum 2 km gives a coerced Value of 2 km. If
        /// Value was already 2 km, no change callback runs. The rewrite at the end then resets the
        /// input from 5 to 2.
        /// </summary>
        private void RefreshValue()
        {
            DistanceUnit selectedUnit = SelectedUnit;
            double value = Convert.ToDouble(m_input.Value);
            Distance originalValue = new Distance(value, selectedUnit);
            // SetCurrentValue keeps any binding on Value in place, where the plain setter would
            // replace it with a local value.
            SetCurrentValue(ValueProperty, (Distance)originalValue);

            Distance distance = Value.ToUnitType(selectedUnit);
            m_input.Value = Convert.ToDecimal(distance.Value);
        }

        #region Callbacks & property changed

        private static void OnPropertyDefaultMeasurementSystemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnDefaultMeasurementSystemChanged();
        }

        private static void OnPropertyMinMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnMinMaxChanged();
        }

        private static void OnPropertySelectedUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnSelectedUnitChanged();
        }

        private static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnValueChanged();
        }

        /// <summary>
        /// Anything that is not a Distance is passed through unchanged.
        /// </summary>
        private static object OnPropertyValueCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is DistancePicker distancePicker && baseValue is Distance)
            {
                Distance distance = (Distance)baseValue;
                return distancePicker.OnValueCoerceValue(distance);
            }

            return baseValue;
        }
        #endregion

        #region Handlers

        /// <summary>
        /// Ignores changes made by this code itself and handles only edits from the input control.
        /// </summary>
        private void OnNumericUpDownValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (!m_settingValue)
            {
                RefreshValue();
            }
        }
        #endregion
    }
}
