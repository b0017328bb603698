/*
 * Lets the user build an ordered list of column sort criteria and returns it through
 * SelectedColumnsSorting when the dialog closes with a true result. Initialize must run before the
 * dialog is used: it fills AllAvailableColumns, which every handler reads, and seeds one row per
 * existing sort. Each row is a SortDescriptionWrapper that carries its own list of selectable
 * fields in RemainingColumns. AddColumnSorting, ReplaceColumnSorting and RemoveColumnSorting keep
 * those lists in step, so a field picked in one row is withdrawn from the others and handed back
 * when freed. CanStillSortNewColumns is recomputed after each change, and the two converters
 * supply localized text for a row's position and direction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Windows.Data.Converters;
using Lantedor.Windows.Data.Extensions;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Interaction logic for ColumnsMultisortingDlg.xaml
	/// </summary>
	public partial class ColumnsMultisortingDlg : WorkspaceWindow
	{
		/// <summary>
		/// Holds the ordered sort rows. Apply replaces it with a new filtered collection, so
		/// callers should read it after the dialog closes rather than keep an earlier reference.
		/// </summary>
		public static readonly DependencyProperty SelectedColumnsSortingProperty = DependencyProperty.Register(
			"SelectedColumnsSorting", 
			typeof(ObservableCollection<SortDescriptionWrapper>), 
			typeof(ColumnsMultisortingDlg), 
			new PropertyMetadata(null));

		public ObservableCollection<SortDescriptionWrapper> SelectedColumnsSorting
		{
			get { return (ObservableCollection<SortDescriptionWrapper>)GetValue(SelectedColumnsSortingProperty); }
			set { SetValue(SelectedColumnsSortingProperty, value); }
		}

		/// <summary>
		/// Defaults to true. It is set false while a blank row is waiting for a field, or once
		/// every available column has a row.
		/// </summary>
		public static readonly DependencyProperty CanStillSortNewColumnsProperty = DependencyProperty.Register(
			"CanStillSortNewColumns",
			typeof(Boolean),
			typeof(ColumnsMultisortingDlg),
			new PropertyMetadata(true));

		public Boolean CanStillSortNewColumns
		{
			get { return (Boolean)GetValue(CanStillSortNewColumnsProperty); }
			set { SetValue(CanStillSortNewColumnsProperty, value); }
		}
        
		/// <summary>
		/// Stays null until Initialize runs; the handlers and helpers dereference it without
		/// checking.
		/// </summary>
		public ObservableCollection<IField> AllAvailableColumns { get; set; }

		ILogger m_logger;

		public ColumnsMultisortingDlg()
		{
			// Created before InitializeComponent so that bindings set up there see a non-null
			// collection.
			SelectedColumnsSorting = new ObservableCollection<SortDescriptionWrapper>();
			m_logger = GlobalLogManager.CreateInstanceLogger(this);
			InitializeComponent();
		}

		/// <summary>
		/// Adds a blank row whose choices are all fields not yet selected. Adding stays disabled
		/// until that row gets a field in OnComboBoxSelectionChanged.
		/// </summary>
		private void OnButtonSortByClick(Object sender, RoutedEventArgs e)
		{
			AddColumnSorting();

			CanStillSortNewColumns = false;
			m_scrollViewer.ScrollToBottom();
		}

		private void OnButtonRemoveSortingClick(Object sender, RoutedEventArgs e)
		{
			var button = sender as FrameworkElement;
			if (button != null)
			{
				try
				{
					//Get sorting column
					var sortingColumn = (SortDescriptionWrapper)button.Tag;

					// The button's Tag is the row's wrapper. Removal matches by FieldName, so a
					// blank row is removed through its empty name.
					RemoveColumnSorting(sortingColumn.FieldName);

					//If current sorting column collection is empty, add one empty sotyring
					if (SelectedColumnsSorting.Count == 0)
					{
						// The dialog always keeps at least one row, so clearing the last one
						// replaces it with a fresh blank row.
						AddColumnSorting();

						CanStillSortNewColumns = false;
					}
					else
					{
						// For example, with three available columns and rows A and B left, no row
						// is blank and 2 < 3, so adding is re-enabled.
						CanStillSortNewColumns =
							!SelectedColumnsSorting.Any(x => x.IsBlank) &&
							SelectedColumnsSorting.Count < AllAvailableColumns.Count;
					}
				}
				catch (Exception ex)
				{
					// Failures such as a Tag that is not a wrapper are logged as warnings and do
					// not reach the user.
					m_logger.TraceWarning(ex);
				}
			}
		}

		private void OnButtonSortingOrderClick(Object sender, RoutedEventArgs e)
		{
			var button = sender as FrameworkElement;
			if (button != null)
			{
				try
				{
					//Get sorting orientation
					var sortingColumn = (SortDescriptionWrapper)button.Tag;

					// Flips between the two directions. The wrapper is a DependencyObject, so
					// bound controls update without rebuilding the row.
					sortingColumn.SortDirection =
						(sortingColumn.SortDirection == ListSortDirection.Ascending)
							? ListSortDirection.Descending
							: ListSortDirection.Ascending;
				}
				catch (Exception ex)
				{
					m_logger.TraceWarning(ex);
				}
			}
		}

		private void OnComboBoxSelectionChanged(Object sender, SelectionChangedEventArgs e)
		{
			var combobox = sender as ComboBox;
			if (combobox != null)
			{
				try
				{
					//Get sorting column
					var oldSortingColumn = (SortDescriptionWrapper)combobox.Tag;

					//Manage sorting
					if (e.AddedItems.Count > 0)
					{
						// AddedItems[0] is an entry from this row's own choice list. The returned
						// wrapper is the row that now holds the new field; it is a new blank
						// wrapper if no row matched the old name.
						combobox.SelectedItem = ReplaceColumnSorting(oldSortingColumn.FieldName, ((SortDescriptionWrapper)e.AddedItems[0]).FieldName);
					}

					//Determine if we reached maximum amount of columns we can sort
					CanStillSortNewColumns =
						!SelectedColumnsSorting.LastOrDefault().IsBlank &&
						SelectedColumnsSorting.Count < AllAvailableColumns.Count;
				}
				catch (Exception ex)
				{
					m_logger.TraceWarning(ex);
				}
			}
		}

		private void OnButtonApplyClick(Object sender, RoutedEventArgs e)
		{
			//Remove blank entries sorting columns
			SelectedColumnsSorting = new ObservableCollection<SortDescriptionWrapper>(SelectedColumnsSorting.Where(x => AllAvailableColumns.Any(y => y.SortFieldName == x.FieldName)));

			// Blank rows were dropped just above, because an empty FieldName matches no
			// SortFieldName.
			DialogResult = true;
			Close();
		}

		private void OnButtonCancelClick(Object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		/// <summary>
		/// An empty input leaves one blank row with adding disabled. Otherwise only sorts whose
		/// PropertyName is an available field become rows, in input order. For example, [Name
		/// ascending, Hidden descending], where Hidden is not sortable, gives one row for Name.
		/// </summary>
		public void Initialize(IWorkspace workspace, IList<IField> availableColumns, SortDescriptionCollection columnsSorting)
		{
			Initialize(workspace);

			InitializeAvailableColumns(availableColumns);

			if (columnsSorting.Count == 0)
			{
				AddColumnSorting();
				CanStillSortNewColumns = false;
				return;
			}

			foreach (var sorting in columnsSorting)
			{
				if (AllAvailableColumns.Any(x => x.SortFieldName == sorting.PropertyName))
				{
					AddColumnSorting(sorting.PropertyName, sorting.Direction);
				}
			}

			// No blank row exists on this path, so only the column count decides.
			CanStillSortNewColumns = SelectedColumnsSorting.Count < AllAvailableColumns.Count;
		}
		
		protected override void Dispose(Boolean isDisposing)
		{
			if (isDisposing)
			{
				m_logger.Dispose();
			}

			base.Dispose(isDisposing);
		}

		/// <summary>
		/// Only fields that are both sortable and displayable are offered, ordered by Title.
		/// </summary>
		private void InitializeAvailableColumns(IList<IField> availableColumns)
		{
			//Get all columns that can be sorted
			var sortableColumns = availableColumns.Where(x => x.IsSortable && x.IsDisplayable);

			AllAvailableColumns = new ObservableCollection<IField>(sortableColumns);
			AllAvailableColumns.Sort((x, y) => x.Title.CompareTo(y.Title));
		}

		/// <summary>
		/// A row's choices are the fields not already used by another row, plus its own field. For
		/// example, with A, B and C available and a row for A, adding B gives the new row choices B
		/// and C, and row A loses B. The new row is added only after the ForEach, so its own list
		/// keeps its field.
		/// </summary>
		private void AddColumnSorting(String fieldName = "", ListSortDirection direction = ListSortDirection.Ascending)
		{
			//Find all available columns
			var remainingColumns = new ObservableCollection<SortDescriptionWrapper>(
				AllAvailableColumns
					.Where(x => x.SortFieldName == fieldName || !SelectedColumnsSorting.Any(y => y.FieldName == x.SortFieldName))
					.Select(x => new SortDescriptionWrapper(x.SortFieldName) { FieldTitle = x.Title }));

			//Add a new blank sorting field
			var newSortingColumn = new SortDescriptionWrapper(fieldName, direction, remainingColumns);

			//Assign field title
			if (!newSortingColumn.IsBlank)
			{
				//Get field title
				AssignSortingWrapperTitle(newSortingColumn);

				//Remove sorting column from all existing option
				SelectedColumnsSorting.ForEach(x => x.RemainingColumns.Remove(newSortingColumn));
			}

			//Add it to sorting collection
			SelectedColumnsSorting.Add(newSortingColumn);
		}

		/// <summary>
		/// Every other row gets the old field back and loses the new one; the changed row keeps
		/// both in its list and takes the new name and title. For example, with rows A (choices A,
		/// C) and B (choices B, C), changing B to C leaves row A with choices A and B.
		/// </summary>
		private SortDescriptionWrapper ReplaceColumnSorting(String oldFieldName, String newFieldName)
		{
			//Old sort description wrapper
			var oldSortColumn = new SortDescriptionWrapper(oldFieldName);
			var newSortColumn = new SortDescriptionWrapper(newFieldName);
			AssignSortingWrapperTitle(oldSortColumn);
			AssignSortingWrapperTitle(newSortColumn);

			var updatedColumnSorting = new SortDescriptionWrapper();

			foreach (var columnSorting in SelectedColumnsSorting)
			{
				//On replace, we remove old field from remaining column and we add new field in remaining column
				//Exception is when we replace a combobox content with its current one
				if (!oldSortColumn.IsBlank && !columnSorting.Equals(oldSortColumn))
				{
					// A blank old field is never put back, so the empty entry never appears among
					// the choices.
					columnSorting.RemainingColumns.Add(oldSortColumn);
				}

				//We add old field and remove new field
				if(columnSorting.Equals(oldSortColumn))
				{
					columnSorting.FieldName = newSortColumn.FieldName;
					AssignSortingWrapperTitle(columnSorting);
					updatedColumnSorting = columnSorting;
				}
				else
				{
					columnSorting.RemainingColumns.Remove(newSortColumn);
				}

				// Re-sorted by title on every pass, because the Add just above appends to the end
				// of the list.
				columnSorting.RemainingColumns.Sort((x, y) => x.FieldTitle.CompareTo(y.FieldTitle));
			}

			return updatedColumnSorting;
		}

		/// <summary>
		/// The fresh wrapper finds the row to remove through FieldName equality. The freed field
		/// then goes back into the choices of every remaining row.
		/// </summary>
		private void RemoveColumnSorting(String fieldName)
		{
			//Get sort wrapper
			var sortColumn = new SortDescriptionWrapper(fieldName);
			AssignSortingWrapperTitle(sortColumn);

			//Remove old sorting
			SelectedColumnsSorting.Remove(sortColumn);

			//Make sorting available to all current one
			foreach (var columnSorting in SelectedColumnsSorting)
			{
				if (!sortColumn.IsBlank)
				{
					columnSorting.RemainingColumns.Add(sortColumn);
				}

				columnSorting.RemainingColumns.Sort((x, y) => x.FieldTitle.CompareTo(y.FieldTitle));
			}
		}

		/// <summary>
		/// A non-blank name must exist in AllAvailableColumns, since First throws
		/// InvalidOperationException when nothing matches.
		/// </summary>
		private void AssignSortingWrapperTitle(SortDescriptionWrapper sorting)
		{
			if (sorting != null && !sorting.IsBlank)
				sorting.FieldTitle = AllAvailableColumns.First(x => x.SortFieldName == sorting.FieldName).Title;
		}
	}

	/// <summary>
	/// Serves both as a dialog row and as an entry in a row's choice list. Equality looks only at
	/// FieldName, which lets new instances find, remove or index existing ones.
	/// </summary>
	public class SortDescriptionWrapper : DependencyObject, IEquatable<SortDescriptionWrapper>
	{
		public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register("FieldName", typeof(String), typeof(SortDescriptionWrapper));
		public static readonly DependencyProperty FieldTitleProperty = DependencyProperty.Register("FieldTitle", typeof(String), typeof(SortDescriptionWrapper));
		public static readonly DependencyProperty SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof(ListSortDirection), typeof(SortDescriptionWrapper));	
	
		public String FieldName
		{
			get { return (String)GetValue(FieldNameProperty); }
			set { SetValue(FieldNameProperty, value); }
		}

		public String FieldTitle
		{
			get { return (String)GetValue(FieldTitleProperty); }
			set { SetValue(FieldTitleProperty, value); }
		}

		public ListSortDirection SortDirection
		{
			get { return (ListSortDirection)GetValue(SortDirectionProperty); }
			set { SetValue(SortDirectionProperty, value); }
		}

		public Boolean IsBlank { get { return String.IsNullOrEmpty(FieldName); } }
		/// <summary>
		/// Null for choice entries; only rows created by AddColumnSorting receive a list.
		/// </summary>
		public ObservableCollection<SortDescriptionWrapper> RemainingColumns { get; private set; }

		public SortDescriptionWrapper(String fieldName = "", ListSortDirection direction = ListSortDirection.Ascending, ObservableCollection<SortDescriptionWrapper> remainingColumns = null)
		{
			FieldName = fieldName;
			SortDirection = direction;
			RemainingColumns = remainingColumns;
		}

		/// <summary>
		/// Collection Remove, Contains and IndexOf use this through the default equality comparer.
		/// </summary>
		public Boolean Equals(SortDescriptionWrapper other)
		{
			if (other == null) return false;
			return (FieldName == other.FieldName);
		}
	}

	/// <summary>
	/// Expects the row and the full row list. It returns one localized text for the first row and
	/// another for every later row, and null when the inputs are missing or the row is not found.
	/// </summary>
	internal sealed class SortingItemIndexToTextConverter : OneWayMultiValueConverter
	{
		public override Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			//Verify that there are exactly two values
			if (values.Length == 2)
			{
				var value = values[0] as SortDescriptionWrapper;
				if (value != null)
				{
					var list = values[1] as IList<SortDescriptionWrapper>;
					if (list != null)
					{
						int index = list.IndexOf(value);
						if (index > -1)
						{
							// Return if the item is "" or one of the other columns to sort
							// We look for the index column and not for the current item 
							// because of certain virtualization issue on combo box (the layout
							// is static but it displays a different item that the one we select)
							return index > 0 ? TLanguage.GetString(12554) : TLanguage.GetString(7838);
						}
					}
				}
			}

			return null;
		}
	}

	/// <summary>
	/// Only Descending gets its own text; any other value, including a non-direction input, falls
	/// back to the second text.
	/// </summary>
	internal sealed class SortDirectionToTextConverter : OneWayValueConverter
	{
		public override Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is ListSortDirection)
			{
				var direction = (ListSortDirection) value;
				if (direction == ListSortDirection.Descending)
					return TLanguage.GetString(12621);
			}

			return TLanguage.GetString(12620);
		}
	}
}
