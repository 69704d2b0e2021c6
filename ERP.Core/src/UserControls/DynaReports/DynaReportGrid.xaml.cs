using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace ERP.Core.UserControls.DynaReports
{
    public partial class DynaReportGrid : UserControl
    {
        /// <summary>
        /// Set by the first selection column seen and never cleared, so later regenerations on this
        /// instance only cancel the raw column and queue no new insert.
        /// </summary>
        private bool _selectionColumnAdded;

        public DynaReportGrid()
        {
            InitializeComponent();
        }

        private void BaseDynaReportGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            BaseDynaReportViewModel _dataContext = DataContext as BaseDynaReportViewModel;
            
            if (_dataContext.KeyField != null)
            {
                // Header text is matched against both the key field's display name and its
                // database name; a match becomes an empty collapsed template column, so the key
                // stays out of view.
                if (e.Column.Header?.ToString() == _dataContext.KeyField.Name || e.Column.Header?.ToString() == _dataContext.KeyField.DatabaseName)
                {
                    
                    var column = new DataGridTemplateColumn()
                    {
                        Visibility = Visibility.Collapsed
                    };

                    e.Column = column;
                }
            }


            // Non-selectable reports stop here, so any selection field keeps its ordinary
            // generated column.
            if (!_dataContext.IsSelectable)
                return;

            if (e.PropertyName == DynaReportsManager.SelectionColumnName)
            {
                // Cancelling drops the generated column for the selection field; the custom
                // check-box column takes its place.
                e.Cancel = true;

                if (!_selectionColumnAdded)
                {
                    _selectionColumnAdded = true;

                    // Queued at Loaded priority so the insert runs after the current generation
                    // pass instead of changing Columns inside its event.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Skips the insert when a template column whose header text is an empty
                        // string is already present.
                        var existingSelectionColumn = BaseDynaReportGrid.Columns
                            .OfType<DataGridTemplateColumn>()
                            .FirstOrDefault(c => c.Header?.ToString() == string.Empty);

                        if (existingSelectionColumn is not null)
                            return;

                        var selectionColumn = new DataGridTemplateColumn()
                        {
                            Width = new DataGridLength(50),
                            CellTemplate = BuildCheckboxTemplate(),
                            HeaderTemplate = BuildSelectAllHeaderTemplate(),
                            HeaderStyle = BuildSelectAllHeaderStyle()
                        };

                        BaseDynaReportGrid.Columns.Insert(0, selectionColumn);
                    }), DispatcherPriority.Loaded);
                }
            }
        }

        private Style BuildSelectAllHeaderStyle()
        {
            // TryFindResource yields null when the resource is missing, and the style is then
            // based on nothing.
            var baseStyle = TryFindResource("DynaGridViewColumnHeader") as Style;
            var headerStyle = new Style(typeof(DataGridColumnHeader), baseStyle);
            headerStyle.Setters.Add(new Setter(HorizontalContentAlignmentProperty, HorizontalAlignment.Center));

            return headerStyle;
        }

        private DataTemplate BuildCheckboxTemplate()
        {
            var visualTree = new FrameworkElementFactory(typeof(CheckBox));
            // The path is resolved against each row item; PropertyChanged writes every click into
            // the row at once instead of waiting for focus to leave the cell.
            visualTree.SetBinding(ToggleButton.IsCheckedProperty, new Binding(DynaReportsManager.SelectionColumnName)
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            visualTree.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            visualTree.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            return new DataTemplate()
            {
                VisualTree = visualTree
            };
        }

        private DataTemplate BuildSelectAllHeaderTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            // A transparent background, unlike an unset one, keeps the whole header area
            // hit-testable.
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            border.SetValue(Border.PaddingProperty, new Thickness(0));

            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            checkBox.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            checkBox.SetValue(ToolTipService.ToolTipProperty, ERP.Core.Properties.Resources.Entities_Default_Properties_SelectAll_Label);
            // Checked selects every row, while Unchecked and Indeterminate both clear them.
            checkBox.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(SelectAllCheckBox_Checked));
            checkBox.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(SelectAllCheckBox_Unchecked));
            checkBox.AddHandler(ToggleButton.IndeterminateEvent, new RoutedEventHandler(SelectAllCheckBox_Unchecked));

            border.AppendChild(checkBox);

            return new DataTemplate()
            {
                VisualTree = border
            };
        }

        private void SelectAllCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            SetAllRows(true);
        }

        private void SelectAllCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            SetAllRows(false);
        }

        private void SetAllRows(bool value)
        {
            // Does nothing when DataContext is not the report view model or it has no table yet.
            if (DataContext is not BaseDynaReportViewModel context || context.DataTable is null)
                return;

            // Writes straight into the DataTable, and the bound cell check boxes follow; with
            // three rows, checking the header sets the field to true in all three.
            foreach (System.Data.DataRow row in context.DataTable.Rows)
                row[DynaReportsManager.SelectionColumnName] = value;
        }
    }
}
