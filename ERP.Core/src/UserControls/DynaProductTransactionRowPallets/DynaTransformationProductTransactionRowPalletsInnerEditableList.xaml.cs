using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaProductTransactionRowPallets {
    /// <summary>
    /// Lógica de interacción para DynaTransformationProductTransactionRowPalletsInnerEditableList.xaml
    /// </summary>
    public partial class DynaTransformationProductTransactionRowPalletsInnerEditableList : UserControl, DynaUserControl {
        // Columnas donde se permite editar (si estuvieran readonly, se saltan)
        private readonly DataGridTemplateColumn[] _unskippables;

        public DynaTransformationProductTransactionRowPalletsInnerEditableList() {
            InitializeComponent();
            // Filled after InitializeComponent because the named columns are null until the XAML
            // has been loaded.
            _unskippables = new[] {
                PalletQuantity,
                AlternativeQuantity,
                ExternalReference
            };
        }

        private void TransformationProductTransactionRowPalletsDynaGridList_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key != Key.Tab) return;

            // commit edición actual
            TransformationProductTransactionRowPalletsDynaGridList.CommitEdit(DataGridEditingUnit.Cell, true);
            // Committing the row as well as the cell pushes the edited value to the item before
            // focus moves, so it is not lost when the current cell changes.
            TransformationProductTransactionRowPalletsDynaGridList.CommitEdit(DataGridEditingUnit.Row, true);

            // --- Determinar dirección: Shift + Tab -> izquierda, si no -> derecha
            bool moveRight = (Keyboard.Modifiers & ModifierKeys.Shift) == 0;

            // Shift+Tab searches backwards, plain Tab forwards.
            var next = GetNextEditableCell(TransformationProductTransactionRowPalletsDynaGridList, moveRight);
            // When no target is found, e.Handled stays false and the DataGrid's own Tab handling
            // runs.
            if (next == null) return; // no siguiente -> dejar comportamiento por defecto

            // Marking handled only after a target exists stops the default Tab from moving focus a
            // second time.
            e.Handled = true;

            // mover foco
            TransformationProductTransactionRowPalletsDynaGridList.CurrentCell = next.Value;
            TransformationProductTransactionRowPalletsDynaGridList.ScrollIntoView(
                TransformationProductTransactionRowPalletsDynaGridList.CurrentItem,
                TransformationProductTransactionRowPalletsDynaGridList.CurrentCell.Column
            );

            // entrar en modo edición de la nueva celda
            TransformationProductTransactionRowPalletsDynaGridList.Dispatcher.BeginInvoke(
                new Action(() => {
                    // Deferred at Input priority so the grid has applied the new CurrentCell and
                    // scrolled before editing starts; calling BeginEdit directly could open the
                    // old cell.
                    TransformationProductTransactionRowPalletsDynaGridList.BeginEdit();
                }),
                DispatcherPriority.Input
            );
        }

        /// <summary>
        /// Devuelve la próxima celda editable según dirección. Salta celdas readonly.
        /// Devuelve null si no hay siguiente (dejamos que el comportamiento por defecto maneje Tab).
        /// </summary>
        private DataGridCellInfo? GetNextEditableCell(DataGrid grid, bool moveRight) {
            // No current column means there is no starting point, so the default behaviour is
            // used.
            if (grid.CurrentCell.Column == null) return null;

            // columnas ordenadas por DisplayIndex
            var visibleColumns = grid.Columns.OrderBy(c => c.DisplayIndex).ToList();

            // items (excluye el placeholder de nuevo item)
            var items = grid.Items.Cast<object>().Where(x => x != CollectionView.NewItemPlaceholder).ToList();

            // función local para comprobar editable
            bool IsCellEditable(object rowItem, DataGridColumn col) {
                if (col.IsReadOnly) return false;
                if (!(rowItem is ERP.Core.ViewModels.DynaTransformationProductTransactionRowPalletCollectionItemViewModel))
                    return false;
                return _unskippables.Contains(col);
            }

            // Checked before indexing so the modulo-style wrap never works on an empty list.
            if (visibleColumns.Count == 0 || items.Count == 0) return null;

            int colIndex = visibleColumns.IndexOf(grid.CurrentCell.Column);
            int rowIndex = items.IndexOf(grid.CurrentItem);

            // The current item can be the new-item placeholder, which is excluded from items,
            // giving -1 here.
            if (colIndex < 0 || rowIndex < 0) return null;

            // iteramos sobre todas las posiciones posibles (cíclico)
            int total = items.Count * visibleColumns.Count;

            // partir de la posición actual y avanzar/retroceser en bucles
            int r = rowIndex;
            int c = colIndex;

            // At most one full lap: with 3 rows and 5 columns, 15 steps visit every cell once,
            // ending back on the starting cell, so the current cell can be returned if it is the
            // only editable one.
            for (int step = 0; step < total; step++) {
                if (moveRight) {
                    c++;
                    if (c >= visibleColumns.Count) {
                        c = 0;
                        r++;
                        // Wrapping past the last row goes back to the first, so Tab cycles rather
                        // than leaving the grid.
                        if (r >= items.Count) r = 0;
                    }
                } else {
                    c--;
                    if (c < 0) {
                        c = visibleColumns.Count - 1;
                        r--;
                        if (r < 0) r = items.Count - 1;
                    }
                }

                var rowItem = items[r];
                var col = visibleColumns[c];

                // Cells whose column header matches AlternativeQuantity's are never returned, so
                // Tab passes over that column even though it is listed as editable.
                if (IsCellEditable(rowItem, col) && col.Header != AlternativeQuantity.Header) {
                    // devolvemos la celda siguiente y dejamos que el llamador gestione "no next" si null
                    return new DataGridCellInfo(rowItem, col);
                }
                // si no editable, continuar buscando hasta volver al punto inicial
            }

            // si no hemos encontrado nada (todas no editables) devolvemos null
            return null;
        }

        private void TransformationProductTransactionRowPalletsDynaGridList_BeginningEdit(object sender, DataGridBeginningEditEventArgs e) {
            // Rows of other item types keep the grid's normal editing rules.
            if (!(e.Row.Item is ERP.Core.ViewModels.DynaTransformationProductTransactionRowPalletCollectionItemViewModel))
                return;
            if (!_unskippables.Contains(e.Column)) {
                // No es editable → cancelar edición y quedarse donde está
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// Focusing and selecting the text lets the user overwrite the quantity straight away after
        /// Tab.
        /// </summary>
        private void TransformationProductTransactionRowPalletsDynaGridList_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e) {
            // buscar el TextBox dentro de la celda en edición
            var textBox = e.EditingElement as TextBox
                          ?? FindVisualChild<TextBox>(e.EditingElement);

            if (textBox != null) {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Depth-first search; returns the first match in child order, or null when obj is null or
        /// has no such descendant.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject {
            if (obj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
                var child = VisualTreeHelper.GetChild(obj, i);

                if (child is T t)
                    return t;

                var result = FindVisualChild<T>(child);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
