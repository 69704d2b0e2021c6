/*
 * Hosts the quality catalog recalculator, whose DataContext is a view model built on the given
 * database container. Expander events show or hide the enclosing grid row's details. Cell-edit
 * handlers commit the whole row as soon as a cell edit is committed.
 */
using ERP.Core.ViewModels.QualityCatalogs;
using ERP.Database;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ERP.Core.UserControls.QualityCatalogs
{
    public partial class QualityCatalogsRecalculator : UserControl
    {
        public QualityCatalogsRecalculator(ErpDatabaseContainer dbContext)
        {
            DataContext = new QualityCatalogsRecalculatorViewModel(dbContext);
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the visual tree from the expander to the first DataGridRow ancestor and flips
        /// its DetailsVisibility. If the sender is not a Visual or has no row ancestor, nothing
        /// changes.
        /// </summary>
        void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual child;
            for (child = sender as Visual; child != null; child = VisualTreeHelper.GetParent(child) as Visual)
            {
                if (child is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)child;
                    // The value is toggled, not set to Visible, so the result depends on the row's
                    // current state.
                    dgr.DetailsVisibility = dgr.DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    return;
                }
            }
        }

        /// <summary>
        /// Does the same flip as exp_Expanded, so an expand followed by a collapse puts the row's
        /// details back where they started.
        /// </summary>
        void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            Visual child;
            for (child = sender as Visual; child != null; child = VisualTreeHelper.GetParent(child) as Visual)
            {
                if (child is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)child;
                    dgr.DetailsVisibility = dgr.DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    return;
                }
            }
        }

        /// <summary>
        /// Cancelled edits are ignored. The row commit is queued at Background priority so it runs
        /// after the cell edit has finished. Without the delay, the cell edit would still be in
        /// progress during the commit, and the row would stay in edit mode until the user left it.
        /// </summary>
        void QualityCatalogQualityRowsGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    QualityCatalogQualityRowsGrid.CommitEdit(DataGridEditingUnit.Row, true);
                }));
            }
        }

        /// <summary>
        /// Same deferred row commit, but the grid is taken from sender, so this handler works for
        /// whichever grid raised the event.
        /// </summary>
        void QualityCatalogQualityRowQuantitiesGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    DataGrid dataGrid = (DataGrid)sender;
                    dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                }));
            }
        }
    }
}
