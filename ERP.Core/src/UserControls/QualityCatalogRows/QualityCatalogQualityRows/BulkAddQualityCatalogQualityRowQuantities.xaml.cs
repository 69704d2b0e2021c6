/*
 * Code-behind for a WPF user control that bulk-adds quantities to quality catalog rows through a
 * view model built from the parent row collection and a shared database context. When a grid cell
 * enters edit mode, its handler finds the cell's TextBox, searching the visual tree if the editing
 * element is not itself one, then focuses it with its text selected.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRows
{
    public partial class BulkAddQualityCatalogQualityRowQuantities : UserControl
    {
        #region Constructors
        public BulkAddQualityCatalogQualityRowQuantities(ObservableCollection<QualityCatalogQualityRow> fatherCollection, ErpDatabaseContainer dbContext)
        {
            this.DataContext = new BulkAddQualityCatalogQualityRowQuantitiesViewModel(fatherCollection, dbContext);
            InitializeComponent();
        }
        #endregion

        #region Manuals
        /// <summary>
        /// Depth-first search that returns the first descendant of type T, testing each child
        /// before descending into that child's subtree. It returns null for a null root or when no
        /// match exists; for example, a Border wrapping a TextBox yields the TextBox.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);

                if (child is T tChild)
                    return tChild;

                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        #endregion

        #region Events
        private void BulkAddQualityCatalogQualityRowQuantitiesDynaGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Get the TextBox inside the editing element
            var tb = e.EditingElement as TextBox ?? FindVisualChild<TextBox>(e.EditingElement);

            // Editing elements with no TextBox, such as a check box cell, are left untouched.
            if (tb == null)
                return;

            // Focus and select text on edit start
            tb.Focus();
            // With all text selected, the first keystroke replaces the old value instead of
            // appending to it.
            tb.SelectAll();

            
        }

        #endregion
    }
}
