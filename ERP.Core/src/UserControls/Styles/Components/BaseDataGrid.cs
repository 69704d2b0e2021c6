/*
 * Extends the WPF DataGrid so its columns are generated at run time from header groups, one
 * template column per group whose cells bind to one or more entity fields, and lets the user
 * rename, delete, add and reorder those columns, saving changes through the shared Entity
 * Framework context. Attached properties supply the groups, the sort command, button columns and
 * hand-written columns. OnPropertyChanged does the first build once ItemsSource, FieldsList,
 * SortCommand and the before-columns list are all set, and afterwards mostly refreshes headers. An
 * isEditing flag switches CreateColumns between a display layout and an edit layout, driven by F2
 * and Escape bindings on the hosting window.
 */
using ERP.Core;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Delegates;
using ERP.Domain.Utilities.Reflection;
using ERP.Domain.Windows;
using Infralution.Localization.Wpf;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Field columns are tagged with a Dynamic{n} name through DataGridUtil, and that tag is how
    /// editing, reordering and header refreshes find them among the expander, button, add and XAML
    /// columns; any column whose name contains Dynamic is counted. The n-th tagged column is paired
    /// by position with the n-th entry of FieldsList, GridHeaderGroups, SortableFields and
    /// CustomizedTableFieldNames, so these must line up in length and order. The DataContext is
    /// reached only by reflection and must expose GridHeaderGroups, SortableFields and Paginator as
    /// public properties.
    /// </summary>
    public class BaseDataGrid : DataGrid
    {
        /// <summary>
        /// The header groups that become field columns, one column per entry in list order. Its
        /// change callback does nothing; the OnPropertyChanged override reacts to the property by
        /// name instead.
        /// </summary>
        public static readonly DependencyProperty FieldsList = DependencyProperty.RegisterAttached("FieldsList", typeof(ObservableCollection<GridHeaderGroup>), typeof(BaseDataGrid), new PropertyMetadata(OnDependencyPropertiesPropertyChanged));
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(BaseDataGrid))]
        public static ObservableCollection<GridHeaderGroup> GetFieldsList(BaseDataGrid dataGrid) => (ObservableCollection<GridHeaderGroup>)dataGrid.GetValue(FieldsList);

        public static void SetFieldsList(BaseDataGrid dataGrid, ObservableCollection<GridHeaderGroup> value) => dataGrid.SetValue(FieldsList, value);

        /// <summary>
        /// Command set on each field column header through a style setter, with that column's
        /// SortableFields entry as its parameter. Sorting goes through it alone, because
        /// CreateColumns turns off the DataGrid's own column sorting.
        /// </summary>
        public static readonly DependencyProperty SortCommand = DependencyProperty.RegisterAttached("SortCommand", typeof(DelegateCommand), typeof(BaseDataGrid), new PropertyMetadata(OnDependencyPropertiesPropertyChanged));
        public static DelegateCommand GetSortCommand(BaseDataGrid dataGrid) => (DelegateCommand)dataGrid.GetValue(SortCommand);

        public static void SetSortCommand(BaseDataGrid dataGrid, DelegateCommand value) => dataGrid.SetValue(SortCommand, value);

        /// <summary>
        /// Extra button columns: entries with IsBeforeColumns go between the expander and the field
        /// columns, the rest after the field columns. A null list means no button columns in
        /// display mode.
        /// </summary>
        public static readonly DependencyProperty Customizations = DependencyProperty.RegisterAttached("Customizations", typeof(List<Customization>), typeof(BaseDataGrid), new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static List<Customization> GetCustomizations(BaseDataGrid dataGrid)
        {
            if (dataGrid.GetValue(Customizations) == null)
            {
                return null;
            }
            else
            {
                return (List<Customization>)dataGrid.GetValue(Customizations);
            }
        }
        public static void SetCustomizations(BaseDataGrid dataGrid, List<Customization> value) => dataGrid.SetValue(Customizations, value);

        /// <summary>
        /// Columns declared in XAML that display mode inserts ahead of the field columns, with
        /// dragging turned off for each. The constructor stores an empty list, so this stays
        /// non-null unless a setter or binding clears it, and OnPropertyChanged will not do the
        /// first build while it is null.
        /// </summary>
        public static readonly DependencyProperty CustomizedXamlColumnsBefore = DependencyProperty.RegisterAttached("CustomizedXamlColumnsBefore", typeof(List<DataGridColumn>), typeof(BaseDataGrid), new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static List<DataGridColumn> GetCustomizedXamlColumnsBefore(BaseDataGrid dataGrid)
        {
            if (dataGrid.GetValue(CustomizedXamlColumnsBefore) == null)
            {
                return null;
            }
            else
            {
                return (List<DataGridColumn>)dataGrid.GetValue(CustomizedXamlColumnsBefore);
            }
        }
        public static void SetCustomizedXamlColumnsBefore(BaseDataGrid dataGrid, List<DataGridColumn> value) => dataGrid.SetValue(CustomizedXamlColumnsBefore, value);

        /// <summary>
        /// Counterpart of CustomizedXamlColumnsBefore, placed after the field columns and the
        /// trailing button columns. The same column objects are added back on every display-mode
        /// rebuild after Columns.Clear.
        /// </summary>
        public static readonly DependencyProperty CustomizedXamlColumnsAfter = DependencyProperty.RegisterAttached("CustomizedXamlColumnsAfter", typeof(List<DataGridColumn>), typeof(BaseDataGrid), new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static List<DataGridColumn> GetCustomizedXamlColumnsAfter(BaseDataGrid dataGrid)
        {
            if (dataGrid.GetValue(CustomizedXamlColumnsAfter) == null)
            {
                return null;
            }
            else
            {
                return (List<DataGridColumn>)dataGrid.GetValue(CustomizedXamlColumnsAfter);
            }
        }
        public static void SetCustomizedXamlColumnsAfter(BaseDataGrid dataGrid, List<DataGridColumn> value) => dataGrid.SetValue(CustomizedXamlColumnsAfter, value);

        /// <summary>
        /// Decides whether display mode binds F2 to EditColumnsCommand. Null is treated the same as
        /// true, so only an explicit false keeps the keyboard from entering edit mode.
        /// </summary>
        public static readonly DependencyProperty CanEdit = DependencyProperty.RegisterAttached("CanEdit", typeof(bool?), typeof(BaseDataGrid), new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static bool? GetCanEdit(BaseDataGrid dataGrid)
        {
            if (dataGrid.GetValue(CanEdit) == null)
            {
                return null;
            }
            else
            {
                return (bool?)dataGrid.GetValue(CanEdit);
            }
        }
        public static void SetCanEdit(BaseDataGrid dataGrid, bool? value) => dataGrid.SetValue(CanEdit, value);

        /// <summary>
        /// True while the grid shows the edit layout with text-box headers, delete buttons and the
        /// add column. EditColumns and ReloadColumns flip it before rebuilding, and
        /// UpdateColumnHeaders reads it to choose which header to build.
        /// </summary>
        private bool isEditing { get; set; }
        /// <summary>
        /// Set after the add-columns dialog opens or after a column drag is saved. The next
        /// FieldsList or SortCommand change, with both set, consumes it and triggers a full rebuild
        /// instead of a header refresh.
        /// </summary>
        private bool columnsChanged { get; set; }
        /// <summary>
        /// Working copy of the header texts in edit mode, one slot per FieldsList entry.
        /// BuildEditingHeaderTemplate seeds slot n and header TextBox n writes it back on each
        /// keystroke; EditColumns compares it with GridHeaderGroups to decide what to save.
        /// OnPropertyChanged replaces it with a fresh array before its builds, so earlier edits are
        /// dropped there.
        /// </summary>
        public string[] CustomizedTableFieldNames { get; set; }

        /// <summary>
        /// Each command is created on first access and reused, so every rebuild wires its buttons
        /// and key bindings to the same instance. The add and edit commands ignore their parameter.
        /// </summary>
        private DelegateCommand _addColumnsCommand;
        public DelegateCommand AddColumnsCommand
        {
            get
            {
                if (_addColumnsCommand == null)
                {
                    _addColumnsCommand = new DelegateCommand(param =>
                    {
                        AddColumns();
                    });
                }
                return _addColumnsCommand;
            }
        }

        private DelegateCommand _editColumnsCommand;
        public DelegateCommand EditColumnsCommand
        {
            get
            {
                if (_editColumnsCommand == null)
                {
                    _editColumnsCommand = new DelegateCommand(param =>
                    {
                        EditColumns();
                    });
                }
                return _editColumnsCommand;
            }
        }

        /// <summary>
        /// The parameter is the field index that BuildEditingHeaderTemplate puts on each delete
        /// button; it is passed straight to RemoveColumns.
        /// </summary>
        private DelegateCommand _removeColumnsCommand;
        public DelegateCommand RemoveColumnsCommand
        {
            get
            {
                if (_removeColumnsCommand == null)
                {
                    _removeColumnsCommand = new DelegateCommand(param =>
                    {
                        RemoveColumns(param);
                    });
                }
                return _removeColumnsCommand;
            }
        }

        /// <summary>
        /// Bound to Escape only in the edit layout, so this is the discard path, while
        /// EditColumnsCommand on F2 is the save path.
        /// </summary>
        private DelegateCommand _reloadColumnsCommand;
        public DelegateCommand ReloadColumnsCommand
        {
            get
            {
                if (_reloadColumnsCommand == null)
                {
                    _reloadColumnsCommand = new DelegateCommand(param =>
                    {
                        ReloadColumns();
                    });
                }
                return _reloadColumnsCommand;
            }
        }

        /// <summary>
        /// Leaves edit mode without saving. Escape is only bound while editing, so the flip takes
        /// isEditing from true to false and the rebuild gives the display layout. Header renames
        /// need no undo here because they only lived in CustomizedTableFieldNames, which the next
        /// build replaces.
        /// </summary>
        private void ReloadColumns()
        {
            if (IsEnabled)
            {
                isEditing = !isEditing;
                // Every Deleted entry in the shared context is reloaded, not just those this grid
                // removed. In Entity Framework 6, Reload refreshes the values from the database
                // and returns the entry to Unchanged, which undoes the deletions made by
                // RemoveColumns before any SaveChanges.
                IEnumerable<System.Data.Entity.Infrastructure.DbEntityEntry> deletedEntries = DatabaseContextManager.Get().ChangeTracker.Entries().Where(x => x.State == EntityState.Deleted).ToList();
                foreach (var entry in deletedEntries)
                {
                    entry.Reload();
                }
                // GridHeaderGroups and SortableFields are set to null on the view model, and
                // SortableFields is then read back, so the Sorter receives whatever the getter
                // returns after the reset rather than null itself.
                this.DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(this.DataContext, null);
                this.DataContext.GetType().GetProperty("SortableFields").SetValue(this.DataContext, null);
                object paginator = this.DataContext.GetType().GetProperty("Paginator").GetValue(this.DataContext);
                object sorter = paginator.GetType().GetProperty("Sorter").GetValue(paginator);
                object value = this.DataContext.GetType().GetProperty("SortableFields").GetValue(this.DataContext);
                sorter.GetType().GetProperty("SortableFields").SetValue(sorter, value);
                CreateColumns(this);
            }
        }

        /// <summary>
        /// Toggles edit mode on F2. When leaving it, each changed header name is written to its
        /// entity and the shared context is saved, which also commits the deletions made by
        /// RemoveColumns. When entering it, nothing is saved and the rebuild produces the edit
        /// layout.
        /// </summary>
        private void EditColumns()
        {
            if (IsEnabled)
            {
                if (isEditing)
                {
                    ObservableCollection<GridHeaderGroup> gridHeaderGroups = this.DataContext.GetType().GetProperty("GridHeaderGroups").GetValue(this.DataContext) as ObservableCollection<GridHeaderGroup>;
                    // i counts field columns only, while j runs over every column, so
                    // CustomizedTableFieldNames and GridHeaderGroups are indexed by field
                    // position, not by column position.
                    int i = 0;
                    for (int j = 0; j < Columns.Count(); j++)
                    {
                        if (DataGridUtil.GetName(Columns[j]).Contains("Dynamic"))
                        {
                            // A slot is written only when it differs from the group's current
                            // name. For example, group 2 shows Qty and the user typed Quantity in
                            // header 2, so TableFieldName becomes Quantity; untouched slots were
                            // seeded with the current name and are skipped.
                            if (gridHeaderGroups[i].CustomizedTableFieldName != CustomizedTableFieldNames[i])
                            {
                                // A cleared text box is stored as null rather than as an empty
                                // string.
                                if (CustomizedTableFieldNames[i] == "")
                                {
                                    gridHeaderGroups[i].UserTableFieldApplicationFunctionality.TableFieldName = null;
                                }
                                else
                                {
                                    gridHeaderGroups[i].UserTableFieldApplicationFunctionality.TableFieldName = CustomizedTableFieldNames[i];
                                }
                            }
                            i++;
                        }
                    }
                    // Saving happens only on the path that leaves edit mode; entering edit mode
                    // skips it.
                    DatabaseContextManager.Get().SaveChanges();
                }

                // From here both directions share the same reset-and-rebuild sequence as
                // ReloadColumns, with SortableFields cleared before GridHeaderGroups.
                isEditing = !isEditing;
                this.DataContext.GetType().GetProperty("SortableFields").SetValue(this.DataContext, null);
                this.DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(this.DataContext, null);
                object paginator = this.DataContext.GetType().GetProperty("Paginator").GetValue(this.DataContext);
                object sorter = paginator.GetType().GetProperty("Sorter").GetValue(paginator);
                object value = this.DataContext.GetType().GetProperty("SortableFields").GetValue(this.DataContext);
                sorter.GetType().GetProperty("SortableFields").SetValue(sorter, value);
                CreateColumns(this);
            }
        }

        /// <summary>
        /// Deletes the field column at field position param. The change shows at once, but the
        /// database is only touched by the next SaveChanges, which EditColumns runs and
        /// ReloadColumns avoids.
        /// </summary>
        private void RemoveColumns(object param)
        {
            if (IsEnabled)
            {
                ObservableCollection<GridHeaderGroup> gridHeaderGroups = this.DataContext.GetType().GetProperty("GridHeaderGroups").GetValue(this.DataContext) as ObservableCollection<GridHeaderGroup>;
                // The Columns index is param + 1 because in the edit layout the add-button column
                // sits at index 0; for example, param 2 removes Columns[3], the third field
                // column.
                Columns.RemoveAt(int.Parse(param.ToString()) + 1);
                // Removing the entity from its DbSet marks it Deleted in the change tracker, which
                // is why ReloadColumns can still restore it.
                DatabaseContextManager.Get().UsersTableFieldApplicationFunctionalities.Remove(gridHeaderGroups[int.Parse(param.ToString())].UserTableFieldApplicationFunctionality);
                // The group is also dropped from the view model's collection, and
                // UpdateColumnHeaders then re-tags the remaining field columns Dynamic0 to n-1
                // from FieldsList, so each delete button's index again matches its position; after
                // index 1 of 3 is removed, the old third column becomes index 1.
                gridHeaderGroups.RemoveAt(int.Parse(param.ToString()));
                UpdateColumnHeaders(this);
            }
        }

        /// <summary>
        /// Opens the add-columns dialog. The generic view model type is found by name and closed
        /// over the model and entity types, and its static BuildContentPresenter, hence the null
        /// target, builds the content for the chosen TableApplicationFunctionality, with the grid's
        /// DataContext as the first element of the argument list.
        /// </summary>
        private void AddColumns()
        {
            Type baseType = Type.GetType("ERP.Core.ViewModels.ApplicationFunctionalityViewModel`2, ERP.Core");
            Type claseGenerica = baseType.MakeGenericType(Type.GetType("ERP.Core.Models.UserTableFieldApplicationFunctionalityModel, ERP.Core"), typeof(ERP.Database.UserTableFieldApplicationFunctionality));
            MethodInfo buildContentPresenter = CachedLoader.LoadMethod(claseGenerica, "BuildContentPresenter", new[] { typeof(TableApplicationFunctionality), typeof(List<object>), typeof(List<Type>), typeof(UnauthorizedAccessCallback) });
            // First throws InvalidOperationException when no TableApplicationFunctionality has
            // this UserControlFullName.
            ERP.Database.TableApplicationFunctionality tableApplicationFunctionality = DatabaseContextManager.Get().TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.Core.UserControls.UsersTableFieldApplicationFunctionalities.GridsUsersTableFieldApplicationFunctionalitiesBulkAdd").First();
            object content = buildContentPresenter.Invoke(null, new object[] { tableApplicationFunctionality, new List<object>() { DataContext, null }, null, null });
            BaseViewModel baseViewModel = this.DataContext as BaseViewModel;
            object applicationFunctionality = CachedLoader.LoadPropertyValue<object>(baseViewModel, "ApplicationFunctionality");
            Dictionary<string, string> dialogHostIdentifiers = CachedLoader.LoadPropertyValue<Dictionary<string, string>>(applicationFunctionality, "DialogHostIdentifiers");
            // The dialog host is looked up under the key Main in the view model's
            // ApplicationFunctionality.DialogHostIdentifiers; a missing key throws
            // KeyNotFoundException.
            baseViewModel.ShowDialog(content as UserControl, dialogHostIdentifiers["Main"]);
            // columnsChanged makes the next FieldsList or SortCommand change rebuild all columns
            // instead of just refreshing headers.
            columnsChanged = true;
        }

        /// <summary>
        /// Shared no-op change callback for every attached property; all reactions live in the
        /// OnPropertyChanged override, which sees these properties by name.
        /// </summary>
        private static void OnDependencyPropertiesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        public BaseDataGrid()
        {
            columnsChanged = false;
            isEditing = false;
            // Storing empty lists here makes both XAML column properties non-null from the start,
            // which one of the first-build conditions in OnPropertyChanged requires. ItemsSource
            // is still null at this point, so these sets do not build anything.
            SetCustomizedXamlColumnsBefore(this, new List<DataGridColumn>());
            SetCustomizedXamlColumnsAfter(this, new List<DataGridColumn>());
            // UICultureChanged is a static event, so the handler added here is removed in
            // BaseDataGrid_Unloaded.
            CultureManager.UICultureChanged += OnCurrentCulturePropertyChanged;
            Unloaded += BaseDataGrid_Unloaded;
            PreviewKeyDown += DataGridPreviewKeyDown;
        }

        /// <summary>
        /// A bare Enter is marked handled, so the DataGrid's own Enter handling does not run. Enter
        /// with Shift, Ctrl or another modifier, and any other key, goes on to OnPreviewKeyDown. In
        /// WPF, Key.Enter and Key.Return are the same enum value, so the second test adds no case.
        /// </summary>
        private void DataGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewKeyDown(e);
        }
        /// <summary>
        /// Detaches both handlers added in the constructor once the grid leaves the tree.
        /// </summary>
        private void BaseDataGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            CultureManager.UICultureChanged -= OnCurrentCulturePropertyChanged;
            PreviewKeyDown -= DataGridPreviewKeyDown;
        }

        /// <summary>
        /// On a UI culture change the view model's GridHeaderGroups is cleared and the headers are
        /// rebuilt in place from FieldsList; columns, cells and order are left as they are.
        /// </summary>
        private void OnCurrentCulturePropertyChanged(object sender, EventArgs e)
        {
            this.DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(this.DataContext, null);
            UpdateColumnHeaders(this);
        }

        /// <summary>
        /// Drives column building from property changes. The first block handles a pending
        /// columnsChanged; the second does the first build or a header refresh. Both can fire on
        /// one change: after the first block rebuilds, Columns is non-empty, so a FieldsList or
        /// SortCommand change then also gets a header refresh from the second block.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Either of the two properties can arrive last; the test waits until the other one is
            // already set before acting on a pending rebuild.
            if ((e.Property.Name == "SortCommand" && GetFieldsList(this) != null) || (e.Property.Name == "FieldsList" && GetSortCommand(this) != null))
            {
                if (columnsChanged)
                {
                    // The flag is cleared before rebuilding, so later changes fall back to header
                    // refreshes until the next add or drag sets it again.
                    columnsChanged = false;
                    CustomizedTableFieldNames = new string[GetFieldsList(this).Count()];
                    this.DataContext.GetType().GetProperty("SortableFields").SetValue(this.DataContext, null);
                    object paginator = this.DataContext.GetType().GetProperty("Paginator").GetValue(this.DataContext);
                    object sorter = paginator.GetType().GetProperty("Sorter").GetValue(paginator);
                    object value = this.DataContext.GetType().GetProperty("SortableFields").GetValue(this.DataContext);
                    sorter.GetType().GetProperty("SortableFields").SetValue(sorter, value);
                    CreateColumns(this);
                }
            }
            // The first build needs ItemsSource, FieldsList, SortCommand and
            // CustomizedXamlColumnsBefore together, whichever of them is set last.
            if ((e.Property.Name == "ItemsSource") || (e.Property.Name == "FieldsList" || e.Property.Name == "SortCommand" || e.Property.Name == "CustomizedXamlColumnsBefore"))
            {
                if (ItemsSource != null && GetFieldsList(this) != null && GetSortCommand(this) != null && GetCustomizedXamlColumnsBefore(this) != null)
                {
                    // If columns already exist, for example after a new ItemsSource, only the
                    // headers are rebuilt and the cell templates are kept.
                    if (this != null && Columns.Count > 0)
                    {
                        UpdateColumnHeaders(this);
                    }
                    else
                    {
                        // First build: the name array is sized to the current FieldsList count,
                        // for example 5 groups give 5 null slots, which BuildEditingHeaderTemplate
                        // fills when edit mode is entered.
                        CustomizedTableFieldNames = new string[GetFieldsList(this).Count()];
                        CreateColumns(this);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every column in one of two layouts chosen by isEditing. The display layout has
        /// the expander, the before buttons, the before-XAML columns, one field column per
        /// FieldsList entry, the after buttons and the after-XAML columns. The edit layout has the
        /// add-button column at index 0 followed only by field columns. The grid must sit inside a
        /// UserControl whose view model exposes ApplicationFunctionality.CurrentWindow, since the
        /// window's key bindings are rewritten here.
        /// </summary>
        private void CreateColumns(BaseDataGrid dataGrid)
        {

            dataGrid.Columns.Clear();
            // Rows are virtualized with recycling, and with deferred scrolling the content moves
            // only when the scroll thumb is released.
            dataGrid.SetValue(VirtualizingStackPanel.VirtualizationModeProperty, VirtualizationMode.Recycling);
            dataGrid.SetValue(VirtualizingStackPanel.IsVirtualizingProperty, true);
            dataGrid.SetValue(ScrollViewer.IsDeferredScrollingEnabledProperty, true);

            dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            dataGrid.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
            dataGrid.Background = Brushes.Transparent;
            // Column generation and built-in sorting are off because columns come only from this
            // method and sorting goes through SortCommand on each header. Users may still drag
            // columns, which raises ColumnReordered.
            dataGrid.AutoGenerateColumns = false;
            dataGrid.CanUserReorderColumns = true;
            dataGrid.CanUserSortColumns = false;
            dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.Horizontal;
            dataGrid.HorizontalGridLinesBrush = Brushes.LightGray;

            // F2 is bound to EditColumnsCommand unless CanEdit is false; in display mode the
            // bindings are cleared and F2 is added again just below.
            if (GetCanEdit(this) == null || GetCanEdit(this) == true)
            {
                (GetParentFromVisualTree(dataGrid) as BaseWindow).InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
            }

            // Every input binding on the window is removed, not only those added here, which also
            // drops the edit layout's Escape binding.
            if (!isEditing)
            {
                (GetParentFromVisualTree(dataGrid) as BaseWindow).InputBindings.Clear();
                if (GetCanEdit(this) == null || GetCanEdit(this) == true)
                {
                    (GetParentFromVisualTree(dataGrid) as BaseWindow).InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
                }

                // The expander column comes first; because RowDetailsVisibilityMode is Collapsed,
                // row details appear only when a row's expander toggles them.
                dataGrid.Columns.Add(BuildExpanderColumn());

                if (GetCustomizations(dataGrid) != null)
                {
                    // buttonIndex names the button templates button1, button2 and so on within the
                    // before group; the after group starts again from button1.
                    int buttonIndex = 0;
                    foreach (Customization customization in GetCustomizations(dataGrid))
                    {
                        if (customization.IsBeforeColumns)
                        {
                            buttonIndex++;
                            dataGrid.Columns.Add(BuildCustomizedColumn(customization, buttonIndex));
                        }
                    }
                }
                if (GetCustomizedXamlColumnsBefore(dataGrid) != null)
                {
                    List<DataGridColumn> customizedXamlColumnsBefore = GetCustomizedXamlColumnsBefore(dataGrid);
                    foreach (DataGridColumn dataGridColumn in customizedXamlColumnsBefore)
                    {
                        // Hand-written columns are pinned against dragging; only field and button
                        // columns can be moved by the user.
                        dataGridColumn.CanUserReorder = false;
                        dataGrid.Columns.Add(dataGridColumn);

                    }
                }
                int i = 0;
                // One field column per header group. Each field in the group adds one binding to a
                // MultiBinding; a single-field group later uses just that binding, while a group
                // of several fields shows the combined value.
                foreach (GridHeaderGroup gridHeaderGroup in GetFieldsList(dataGrid))
                {
                    MultiBinding multiBinding = new MultiBinding();
                    foreach (IGenericTableField<IGenericTable<ITableField>> tableField in gridHeaderGroup.GroupTableFields)
                    {
                        // Paths start at the row item's Entity property. A foreign key without a
                        // NavigationPropertyValue binds to a field of the related entity: for the
                        // ComboBoxItems table, field StatusId gives
                        // Entity.StatusIdComboBoxItem.NameResourceKey; otherwise EntityName plus
                        // the first field flagged isDisplayValue, or the table's first field when
                        // none is flagged, for example Entity.Customer.Name.
                        string bindingName = "Entity.";
                        if (tableField.IsForeignKey)
                        {
                            var tableFields = tableField.ForeignKeyTable.TableFields;
                            if (tableField.NavigationPropertyValue == null)
                            {
                                if (tableField.ForeignKeyTable.Name == "ComboBoxItems")
                                {
                                    bindingName += string.Format("{0}{1}{2}", tableField.Name, "ComboBoxItem", ".NameResourceKey");
                                }
                                else if (tableFields.Where(x => x.isDisplayValue).FirstOrDefault() != null)
                                {
                                    bindingName = bindingName + tableField.ForeignKeyTable.EntityName + "." + (tableFields.Where(x => x.isDisplayValue).FirstOrDefault().Name);
                                }
                                else
                                {
                                    bindingName = bindingName + tableField.ForeignKeyTable.EntityName + "." + (tableFields.FirstOrDefault().Name);
                                }
                            }
                            else
                            {
                                // An explicit NavigationPropertyValue is appended as given, so
                                // Customer.Address.City gives Entity.Customer.Address.City.
                                bindingName += tableField.NavigationPropertyValue;
                            }
                        }
                        else if (tableField.IsVirtualized)
                        {
                            // Virtualized fields drop the Entity prefix and bind against the row
                            // item itself, using NavigationPropertyValue when set and the field
                            // name otherwise.
                            bindingName = tableField.NavigationPropertyValue ?? tableField.Name;
                        }
                        else
                        {
                            bindingName += tableField.Name;
                        }
                        // Formatting is chosen with EntityType first, then Type by case-sensitive
                        // substring: Price uses PriceConverter with N2, ResourceKey uses
                        // ResourceKeyToStringConverter; any Type containing int, such as bigint,
                        // gets N0, or PersonalInformationsConverter when the name contains UserId;
                        // decimal gets N2; datetime gets dd/MM/yyyy. Under comma grouping, 1234 as
                        // int shows 1,234 and 1234.5 as decimal shows 1,234.50. All cell bindings
                        // are OneWay.
                        Binding binding = null;
                        if (tableField.EntityType != null)
                        {
                            if (tableField.EntityType == "Price")
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PriceConverter") as IValueConverter,
                                    StringFormat = "N2",
                                };
                            }
                            else if (tableField.EntityType == "ResourceKey")
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter,
                                };
                            }
                        }
                        else if (tableField.Type.Contains("int"))
                        {
                            if (tableField.Name.Contains("UserId"))
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PersonalInformationsConverter") as IValueConverter,
                                };
                            }
                            else
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    StringFormat = "N0",
                                };
                            }
                        }
                        else if (tableField.Type.Contains("decimal"))
                        {
                            binding = new Binding()
                            {
                                Path = new PropertyPath(bindingName),
                                Mode = BindingMode.OneWay,
                                StringFormat = "N2",
                            };
                        }
                        else if (tableField.Type.Contains("datetime"))
                        {
                            binding = new Binding()
                            {
                                Path = new PropertyPath(bindingName),
                                Mode = BindingMode.OneWay,
                                StringFormat = "dd/MM/yyyy",
                            };
                        }
                        else
                        {
                            binding = new Binding()
                            {
                                Path = new PropertyPath(bindingName),
                                Mode = BindingMode.OneWay,
                            };
                        }
                        multiBinding.Bindings.Add(binding);
                    }
                    DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();

                    // sortableFields[i] pairs this group with the SortableFields entry at the same
                    // position, so SortableFields needs at least as many entries as FieldsList, in
                    // the same order. That entry becomes the sort parameter and sets the header's
                    // direction icon.
                    IList sortableFields = CachedLoader.LoadProperty(dataGrid.DataContext, "SortableFields").GetValue(dataGrid.DataContext) as IList;
                    // BuildDataGridColumnHeader tags the column Dynamic{i} and sets its header
                    // template; the style it returns is then replaced by the matching style built
                    // just below.
                    dataGridTemplateColumn.SetValue(DataGridColumn.HeaderStyleProperty, BuildDataGridColumnHeader(dataGridTemplateColumn, gridHeaderGroup, sortableFields[i], i));

                    Style style = new Style
                    {
                        TargetType = typeof(DataGridColumnHeader),
                        BasedOn = Application.Current.FindResource("DataGridSortHeader") as Style,
                    };
                    style.Setters.Add(new Setter(ButtonBase.CommandProperty, GetSortCommand(this)));
                    style.Setters.Add(new Setter(ButtonBase.CommandParameterProperty, sortableFields[i]));
                    dataGridTemplateColumn.SetValue(DataGridColumn.HeaderStyleProperty, style);

                    // This TextBlock never joins the visual tree; it only carries the NumericField
                    // style and a 15/15/8 margin so that MeasureString can read its font settings.
                    TextBlock textBlock = new TextBlock();
                    textBlock.Text = gridHeaderGroup.CustomizedTableFieldName;
                    style = new Style
                    {
                        TargetType = typeof(TextBlock),
                        BasedOn = Application.Current.FindResource("NumericField") as Style,
                    };
                    Thickness m = new Thickness
                    {
                        Left = 15,
                        Right = 15,
                        Top = 8,
                        Bottom = 0,
                    };
                    style.Setters.Add(new Setter(MarginProperty, m));
                    textBlock.Style = style;

                    // The header text is measured so that numeric cells can be given the same
                    // width as their header.
                    Size columnSize = MeasureString(gridHeaderGroup.CustomizedTableFieldName, textBlock);

                    // The measured width reaches GetDataTemplate, where single-field numeric
                    // columns use it as a fixed cell width for right alignment.
                    dataGridTemplateColumn.CellTemplate = GetDataTemplate(multiBinding, gridHeaderGroup, columnSize.Width);
                    dataGrid.Columns.Add(dataGridTemplateColumn);
                    i++;
                }
                if (GetCustomizations(dataGrid) != null)
                {
                    int buttonIndex = 0;
                    foreach (Customization customization in GetCustomizations(dataGrid))
                    {
                        if (customization.IsBeforeColumns == false)
                        {
                            buttonIndex++;
                            dataGrid.Columns.Add(BuildCustomizedColumn(customization, buttonIndex));
                        }
                    }
                }
                if (GetCustomizedXamlColumnsAfter(dataGrid) != null)
                {
                    List<DataGridColumn> customizedXamlColumnsAfter = GetCustomizedXamlColumnsAfter(dataGrid);
                    foreach (DataGridColumn dataGridColumn in customizedXamlColumnsAfter)
                    {
                        dataGridColumn.CanUserReorder = false;
                        dataGrid.Columns.Add(dataGridColumn);
                    }
                }
            }
            else
            {
                (GetParentFromVisualTree(dataGrid) as BaseWindow).InputBindings.Clear();
                (GetParentFromVisualTree(dataGrid) as BaseWindow).InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
                (GetParentFromVisualTree(dataGrid) as BaseWindow).InputBindings.Add(new KeyBinding(ReloadColumnsCommand, Key.Escape, ModifierKeys.None));

                // Edit layout: F2 now saves and leaves edit mode, and Escape discards through
                // ReloadColumns. Only the add-button column and the field columns are built, so
                // Columns index n + 1 holds field n, which RemoveColumns relies on.
                int i = 0;
                // The add-button column goes in before the loop so it occupies index 0.
                dataGrid.Columns.Add(BuildAddButtonColumn(dataGrid));
                foreach (GridHeaderGroup gridHeaderGroup in GetFieldsList(dataGrid))
                {
                    MultiBinding multiBinding = new MultiBinding();
                    foreach (IGenericTableField<IGenericTable<ITableField>> tableField in gridHeaderGroup.GroupTableFields)
                    {
                        // Cell bindings are built exactly as in the display layout, so cells look
                        // the same while headers are being edited.
                        string bindingName = "Entity.";
                        if (tableField.IsForeignKey)
                        {
                            var tableFields = tableField.ForeignKeyTable.TableFields;
                            if (tableField.NavigationPropertyValue == null)
                            {
                                if (tableField.ForeignKeyTable.Name == "ComboBoxItems")
                                {
                                    bindingName += string.Format("{0}{1}{2}", tableField.Name, "ComboBoxItem", ".NameResourceKey");
                                }
                                else if (tableFields.Where(x => x.isDisplayValue).FirstOrDefault() != null)
                                {
                                    bindingName = bindingName + tableField.ForeignKeyTable.EntityName + "." + (tableFields.Where(x => x.isDisplayValue).FirstOrDefault().Name);
                                }
                                else
                                {
                                    bindingName = bindingName + tableField.ForeignKeyTable.EntityName + "." + (tableFields.FirstOrDefault().Name);
                                }
                            }
                            else
                            {
                                bindingName += tableField.NavigationPropertyValue;
                            }
                        }
                        else if (tableField.IsVirtualized)
                        {
                            bindingName = tableField.NavigationPropertyValue ?? tableField.Name;
                        }
                        else
                        {
                            bindingName += tableField.Name;
                        }
                        Binding binding = null;
                        if (tableField.EntityType != null)
                        {
                            if (tableField.EntityType == "Price")
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PriceConverter") as IValueConverter,
                                    StringFormat = "N2",
                                };
                            }
                            else if (tableField.EntityType == "ResourceKey")
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter,
                                };
                            }
                        }
                        else if (tableField.Type.Contains("int"))
                        {
                            if (tableField.Name.Contains("UserId"))
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PersonalInformationsConverter") as IValueConverter,
                                };
                            }
                            else
                            {
                                binding = new Binding()
                                {
                                    Path = new PropertyPath(bindingName),
                                    Mode = BindingMode.OneWay,
                                    StringFormat = "N0",
                                };
                            }
                        }
                        else if (tableField.Type.Contains("decimal"))
                        {
                            binding = new Binding()
                            {
                                Path = new PropertyPath(bindingName),
                                Mode = BindingMode.OneWay,
                                StringFormat = "N2",
                            };
                        }
                        else if (tableField.Type.Contains("datetime"))
                        {
                            binding = new Binding()
                            {
                                Path = new PropertyPath(bindingName),
                                Mode = BindingMode.OneWay,
                                StringFormat = "dd/MM/yyyy",
                            };
                        }
                        else
                        {
                            binding = new Binding()
                            {
                                Path = new PropertyPath(bindingName),
                                Mode = BindingMode.OneWay,
                            };
                        }
                        multiBinding.Bindings.Add(binding);
                    }
                    DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
                    IList sortableFields = dataGrid.DataContext.GetType().GetProperty("SortableFields").GetValue(dataGrid.DataContext) as IList;
                    // The editing header also turns off dragging for this column and writes the
                    // current header text into CustomizedTableFieldNames[i].
                    dataGridTemplateColumn.SetValue(DataGridColumn.HeaderStyleProperty, BuildEditingDataGridColumnHeader(dataGridTemplateColumn, gridHeaderGroup, sortableFields[i], i));
                    Style style = new Style
                    {
                        TargetType = typeof(DataGridColumnHeader),
                        BasedOn = Application.Current.FindResource("DataGridSortHeader") as Style,
                    };
                    style.Setters.Add(new Setter(ButtonBase.CommandProperty, GetSortCommand(this)));
                    style.Setters.Add(new Setter(ButtonBase.CommandParameterProperty, sortableFields[i]));
                    dataGridTemplateColumn.SetValue(DataGridColumn.HeaderStyleProperty, style);
                    TextBlock textBlock = new TextBlock();
                    textBlock.Text = gridHeaderGroup.CustomizedTableFieldName;
                    style = new Style
                    {
                        TargetType = typeof(TextBlock),
                        BasedOn = Application.Current.FindResource("NumericField") as Style
                    };
                    Thickness m = new Thickness
                    {
                        Left = 15,
                        Right = 15,
                        Top = 8,
                        Bottom = 0
                    };
                    style.Setters.Add(new Setter(MarginProperty, m));
                    textBlock.Style = style;
                    Size columnSize = MeasureString(gridHeaderGroup.CustomizedTableFieldName, textBlock);

                    dataGridTemplateColumn.CellTemplate = GetDataTemplate(multiBinding, gridHeaderGroup, columnSize.Width);
                    dataGrid.Columns.Add(dataGridTemplateColumn);
                    i++;
                }
            }
            // Hooks ColumnReordered so that a drag by the user is written back to each field's
            // SortIndex.
            dataGrid.ColumnReordered += datagrid_ColumnReordered;
        }

        /// <summary>
        /// After a drag, stores each field column's DisplayIndex as its entity's SortIndex. Columns
        /// keeps creation order while only DisplayIndex moves, so the n-th Dynamic column is still
        /// paired with GridHeaderGroups[n]. Example: expander at 0 and fields A, B, C at 1, 2, 3;
        /// dragging C to position 1 gives SortIndex A=2, B=3, C=1, so the reordered groups become
        /// C, A, B. SortIndex counts every column, not only field columns.
        /// </summary>
        private void datagrid_ColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            int lastDisplayIndex = Columns.Count() - 1;
            ObservableCollection<GridHeaderGroup> gridHeaderGroups = this.DataContext.GetType().GetProperty("GridHeaderGroups").GetValue(this.DataContext) as ObservableCollection<GridHeaderGroup>;
            int i = 0;
            foreach (DataGridColumn dataGridColumn in Columns)
            {
                if (DataGridUtil.GetName(dataGridColumn).Contains("Dynamic"))
                {
                    gridHeaderGroups.ElementAt(i).UserTableFieldApplicationFunctionality.SortIndex = dataGridColumn.DisplayIndex;
                    i++;
                }
                // The column displayed last gets a star width and fills the remaining space; every
                // other column, button and XAML columns included, sizes to its content.
                if (dataGridColumn.DisplayIndex == lastDisplayIndex)
                {
                    dataGridColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
                else
                {
                    dataGridColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                }
            }
            // Saving persists the SortIndex values, and columnsChanged makes the next FieldsList
            // or SortCommand change rebuild the columns in the new order.
            columnsChanged = true;
            DatabaseContextManager.Get().SaveChanges();
            // OrderBy is stable, and the sorted groups go to the view model as a new collection
            // rather than being reordered in place.
            this.DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(this.DataContext, new ObservableCollection<GridHeaderGroup>(gridHeaderGroups.OrderBy(x => x.UserTableFieldApplicationFunctionality.SortIndex)));
        }
        /// <summary>
        /// Builds the expander column that opens each row's details in display mode.
        /// </summary>
        private DataGridTemplateColumn BuildExpanderColumn()
        {
            DataGridTemplateColumn expanderColumn = new DataGridTemplateColumn();
            expanderColumn.CanUserResize = false;

            DataTemplate dataTemplate = new DataTemplate();
            FrameworkElementFactory expanderFactory = new FrameworkElementFactory(typeof(Expander));
            expanderFactory.Name = "expander";
            expanderFactory.SetValue(PaddingProperty, new Thickness(0));
            expanderFactory.SetValue(BackgroundProperty, Brushes.Transparent);
            expanderFactory.SetValue(HeightProperty, (double)40);
            expanderFactory.SetValue(WidthProperty, (double)70);
            expanderFactory.SetValue(ForegroundProperty, Brushes.Black);
            expanderFactory.SetValue(MarginProperty, new Thickness
            {
                Left = 0,
                Top = -15,
                Right = 0,
                Bottom = -15
            });
            // Collapsed and Expanded both walk up the visual tree to the owning DataGridRow and
            // flip its DetailsVisibility rather than setting it from the expander's state;
            // starting from collapsed details, expanding shows them and collapsing hides them
            // again.
            expanderFactory.AddHandler(Expander.CollapsedEvent, new RoutedEventHandler((sender, e) =>
            {
                // Find the parent DataGridRow using the VisualTreeHelper class.
                Visual current = sender as Visual;
                while (current != null)
                {
                    if (current is DataGridRow)
                    {
                        DataGridRow row = (DataGridRow)current;
                        row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                        break;
                    }

                    current = VisualTreeHelper.GetParent(current) as Visual;
                }
            }));
            expanderFactory.AddHandler(Expander.ExpandedEvent, new RoutedEventHandler((sender, e) =>
            {
                // Find the parent DataGridRow using the VisualTreeHelper class.
                Visual current = sender as Visual;
                while (current != null)
                {
                    if (current is DataGridRow)
                    {
                        DataGridRow row = (DataGridRow)current;
                        row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                        break;
                    }
                    current = VisualTreeHelper.GetParent(current) as Visual;
                }
            }));
            dataTemplate.VisualTree = expanderFactory;
            expanderColumn.CellTemplate = dataTemplate;
            return expanderColumn;
        }

        /// <summary>
        /// Builds one button column for a Customization. Click runs customization.Click with the
        /// row's item as parameter, and the optional MouseEnter and MouseLeave commands run on
        /// hover. Dragging is turned off for this column.
        /// </summary>
        private DataGridTemplateColumn BuildCustomizedColumn(Customization customization, int buttonIndex)
        {
            DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
            dataGridTemplateColumn.CanUserReorder = false;
            DataTemplate dataTemplate = new DataTemplate();
            FrameworkElementFactory buttonFactory = new FrameworkElementFactory(typeof(Button));
            // Names are button1, button2 and so on, numbered within the before or after group by
            // the caller.
            buttonFactory.Name = "button" + buttonIndex.ToString();
            Style style_button = Application.Current.FindResource("MaterialDesignFlatButton") as Style;
            buttonFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
            buttonFactory.SetValue(StyleProperty, style_button);
            Brush brush_Foreground = Application.Current.FindResource("PrimaryHueMidBrush") as Brush;
            // With a Kind the button shows that PackIcon, coloured through the Foreground binding
            // when one is given and with the primary brush otherwise; without a Kind it shows a
            // 22x22 image looked up as an application resource under customization.Image.
            if (customization.Kind != null)
            {
                FrameworkElementFactory iconFactory = new FrameworkElementFactory(typeof(PackIcon));
                Style style_icon = Application.Current.FindResource("BlueDeleteButtonIcon") as Style;
                iconFactory.SetValue(StyleProperty, style_icon);
                iconFactory.SetValue(PackIcon.KindProperty, customization.Kind);
                if (customization.Foreground != null)
                {
                    iconFactory.SetBinding(Control.ForegroundProperty, customization.Foreground);
                }
                else
                {
                    iconFactory.SetValue(ForegroundProperty, brush_Foreground);
                }
                buttonFactory.AppendChild(iconFactory);
            }
            else
            {
                FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
                object source = Application.Current.FindResource(customization.Image);
                imageFactory.SetValue(HeightProperty, (double)22);
                imageFactory.SetValue(WidthProperty, (double)22);
                imageFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
                imageFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                imageFactory.SetValue(Image.SourceProperty, source);
                buttonFactory.AppendChild(imageFactory);
            }
            if (customization.MouseEnter != null)
            {
                buttonFactory.AddHandler(MouseEnterEvent, new RoutedEventHandler((sender, e) =>
                {
                    // The hover commands receive the DataContext of the nearest ListViewItem
                    // ancestor, or null when the walk reaches the top without finding one;
                    // CanExecute is checked with that same value before Execute.
                    object dataContext = null;
                    Visual current = sender as Visual;
                    while (current != null)
                    {
                        if (current is ListViewItem)
                        {
                            ListViewItem item = (ListViewItem)current;
                            dataContext = item.DataContext;
                            break;
                        }
                        current = VisualTreeHelper.GetParent(current) as Visual;
                    }
                    if (customization.MouseEnter.CanExecute(dataContext))
                    {
                        customization.MouseEnter.Execute(dataContext);
                    }
                }));
            }
            if (customization.MouseLeave != null)
            {
                buttonFactory.AddHandler(MouseLeaveEvent, new RoutedEventHandler((sender, e) =>
                {
                    object dataContext = null;
                    Visual current = sender as Visual;
                    while (current != null)
                    {
                        if (current is ListViewItem)
                        {
                            ListViewItem item = (ListViewItem)current;
                            dataContext = item.DataContext;
                            break;
                        }
                        current = VisualTreeHelper.GetParent(current) as Visual;
                    }
                    if (customization.MouseLeave.CanExecute(dataContext))
                    {
                        customization.MouseLeave.Execute(dataContext);
                    }
                }));
            }
            if (customization.Click != null)
            {
                // The command parameter binds to the DataContext of the first DataGridRow
                // ancestor, which is that row's item.
                buttonFactory.SetValue(ButtonBase.CommandProperty, customization.Click);
                buttonFactory.SetBinding(ButtonBase.CommandParameterProperty,
                                                                       new Binding()
                                                                       {
                                                                           Path = new PropertyPath("DataContext"),
                                                                           RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor,
                                                               typeof(DataGridRow), 1)
                                                                       });
            }
            dataTemplate.VisualTree = buttonFactory;
            dataGridTemplateColumn.CellTemplate = dataTemplate;
            return dataGridTemplateColumn;
        }

        /// <summary>
        /// Builds the first column of the edit layout: its header holds a 25x25 add button wired to
        /// AddColumnsCommand. It is never tagged with a Dynamic name.
        /// </summary>
        private DataGridTemplateColumn BuildAddButtonColumn(BaseDataGrid dataGrid)
        {
            DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
            DataTemplate headerTemplate = new DataTemplate();

            FrameworkElementFactory factoryPanelHeader = new FrameworkElementFactory(typeof(StackPanel));
            factoryPanelHeader.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            factoryPanelHeader.SetValue(BackgroundProperty, Brushes.Transparent);
            factoryPanelHeader.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            factoryPanelHeader.SetValue(WidthProperty, (double)55);

            Thickness thicknessPanel = new Thickness
            {
                Top = 0,
                Right = 0,
                Left = 0,
                Bottom = 0,
            };
            factoryPanelHeader.SetValue(MarginProperty, thicknessPanel);

            FrameworkElementFactory buttonFactory = new FrameworkElementFactory(typeof(Button));
            Style style = Application.Current.FindResource("AddColumn") as Style;
            buttonFactory.SetValue(StyleProperty, style);
            buttonFactory.SetValue(PaddingProperty, new Thickness(0));
            buttonFactory.SetValue(HeightProperty, (double)25);
            buttonFactory.SetValue(WidthProperty, (double)25);
            buttonFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            buttonFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            buttonFactory.SetValue(ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);

            Thickness m = new Thickness
            {
                Top = 5,
                Right = 0,
                Left = 15,
                Bottom = 0,
            };

            buttonFactory.SetValue(MarginProperty, m);
            buttonFactory.SetValue(VisibilityProperty, Visibility.Visible);

            Brush brush_Foreground = Application.Current.FindResource("PrimaryHueMidBrush") as Brush;
            FrameworkElementFactory iconFactory = new FrameworkElementFactory(typeof(PackIcon));
            Style style_icon = Application.Current.FindResource("BlueDeleteButtonIcon") as Style;
            iconFactory.SetValue(StyleProperty, style_icon);
            iconFactory.SetValue(PackIcon.KindProperty, PackIconKind.Add);
            iconFactory.SetValue(ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            buttonFactory.AppendChild(iconFactory);

            buttonFactory.SetValue(ButtonBase.CommandProperty, AddColumnsCommand);

            factoryPanelHeader.AppendChild(buttonFactory);
            headerTemplate.VisualTree = factoryPanelHeader;
            // An empty cell template leaves the rows blank in this column; only its header has
            // content.
            dataGridTemplateColumn.CellTemplate = new DataTemplate();
            dataGridTemplateColumn.SetValue(DataGridColumn.HeaderTemplateProperty, headerTemplate);
            dataGridTemplateColumn.SetValue(DataGridColumn.HeaderStyleProperty, Application.Current.FindResource("DataGridSortHeader") as Style);

            return dataGridTemplateColumn;
        }

        /// <summary>
        /// Tags the column Dynamic{index}, installs the display header template and returns a
        /// header style that sets Command to SortCommand and CommandParameter to the column's
        /// sortable field. DataGridColumnHeader derives from ButtonBase, so a header click invokes
        /// the command.
        /// </summary>
        private Style BuildDataGridColumnHeader(DataGridColumn column, GridHeaderGroup gridHeaderGroup, object sortableField, int index)
        {
            DataGridUtil.SetName(column, "Dynamic" + index.ToString());
            column.SetValue(DataGridColumn.HeaderTemplateProperty, BuildHeaderTemplate(gridHeaderGroup, sortableField, index));
            Style style = new Style
            {
                TargetType = typeof(DataGridColumnHeader),
                BasedOn = Application.Current.FindResource("DataGridSortHeader") as Style
            };
            style.Setters.Add(new Setter(ButtonBase.CommandProperty, GetSortCommand(this)));
            style.Setters.Add(new Setter(ButtonBase.CommandParameterProperty, sortableField));
            return style;
        }

        /// <summary>
        /// Display header: the group's name in the primary brush, followed by a 23x23 sort icon.
        /// </summary>
        private DataTemplate BuildHeaderTemplate(GridHeaderGroup gridHeaderGroup, object sortableField, int index)
        {
            DataTemplate headerTemplate = new DataTemplate();
            FrameworkElementFactory factoryPanelHeader = new FrameworkElementFactory(typeof(StackPanel));
            factoryPanelHeader.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            factoryPanelHeader.SetValue(BackgroundProperty, Brushes.Transparent);
            Thickness thicknessPanel = new Thickness
            {
                Top = 0,
                Right = 0,
                Left = 10,
                Bottom = 10
            };
            factoryPanelHeader.SetValue(MarginProperty, thicknessPanel);
            FrameworkElementFactory factoryTextHeader = new FrameworkElementFactory(typeof(TextBlock));
            factoryTextHeader.SetValue(TextBlock.TextProperty, gridHeaderGroup.CustomizedTableFieldName);
            Style secondaryStylePanel = Application.Current.FindResource("Field") as Style;
            factoryTextHeader.SetValue(StyleProperty, secondaryStylePanel);
            factoryTextHeader.SetValue(TextBlock.FontWeightProperty, FontWeights.DemiBold);
            factoryTextHeader.SetValue(TextBlock.FontSizeProperty, (double)14);
            factoryTextHeader.SetValue(TextBlock.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);

            factoryPanelHeader.AppendChild(factoryTextHeader);

            Style secondaryStyleArrow = Application.Current.FindResource("CheckedIcon") as Style;
            // The icon Kind comes from SortDirectionConverter applied to the sortable field. It is
            // read once here, not bound, so the icon changes only when the headers are rebuilt.
            PackIconKind arrow = (PackIconKind)((IValueConverter)Application.Current.FindResource("SortDirectionConverter")).Convert(sortableField, null, null, CultureInfo.CurrentCulture);
            FrameworkElementFactory factoryIconHeader = new FrameworkElementFactory(typeof(PackIcon));
            factoryIconHeader.SetValue(PackIcon.KindProperty, arrow);
            factoryIconHeader.SetValue(StyleProperty, secondaryStyleArrow);
            factoryIconHeader.SetValue(BackgroundProperty, Brushes.Transparent);
            factoryIconHeader.SetValue(HeightProperty, (double)23);
            factoryIconHeader.SetValue(WidthProperty, (double)23);
            factoryIconHeader.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            factoryIconHeader.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            factoryIconHeader.SetValue(ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);

            Thickness m = new Thickness
            {
                Top = 7,
                Right = 0,
                Left = 15,
                Bottom = 0,
            };

            factoryIconHeader.SetValue(MarginProperty, m);
            factoryPanelHeader.AppendChild(factoryIconHeader);
            // When the converter returns Check, the icon is Hidden rather than Collapsed, so it
            // keeps its space and the header width stays the same.
            if (arrow == PackIconKind.Check)
            {
                factoryIconHeader.SetValue(VisibilityProperty, Visibility.Hidden);
            }
            else
            {
                factoryIconHeader.SetValue(VisibilityProperty, Visibility.Visible);
            }
            headerTemplate.VisualTree = factoryPanelHeader;
            return headerTemplate;
        }

        /// <summary>
        /// Edit-mode counterpart of BuildDataGridColumnHeader: the same Dynamic tag and sort style,
        /// with an editing header template.
        /// </summary>
        private Style BuildEditingDataGridColumnHeader(DataGridColumn column, GridHeaderGroup gridHeaderGroup, object sortableField, int index)
        {
            DataGridUtil.SetName(column, "Dynamic" + index.ToString());
            column.SetValue(DataGridColumn.HeaderTemplateProperty, BuildEditingHeaderTemplate(gridHeaderGroup, sortableField, index));
            // Field columns cannot be dragged while their headers are being edited.
            column.SetValue(DataGridColumn.CanUserReorderProperty, false);
            Style style = new Style
            {
                TargetType = typeof(DataGridColumnHeader),
                BasedOn = Application.Current.FindResource("DataGridSortHeader") as Style,
            };
            style.Setters.Add(new Setter(ButtonBase.CommandProperty, GetSortCommand(this)));
            style.Setters.Add(new Setter(ButtonBase.CommandParameterProperty, sortableField));
            return style;
        }

        /// <summary>
        /// Edit header: a 160-wide TextBox for the new name and a delete button, together in a
        /// 210-wide panel.
        /// </summary>
        private DataTemplate BuildEditingHeaderTemplate(GridHeaderGroup gridHeaderGroup, object sortableField, int index)
        {
            DataTemplate headerTemplate = new DataTemplate();
            // Seeding the slot with the current name means untouched headers compare equal in
            // EditColumns and are not written.
            CustomizedTableFieldNames[index] = gridHeaderGroup.CustomizedTableFieldName;
            FrameworkElementFactory factoryPanelHeader = new FrameworkElementFactory(typeof(StackPanel));
            factoryPanelHeader.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            factoryPanelHeader.SetValue(BackgroundProperty, Brushes.Transparent);
            factoryPanelHeader.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            factoryPanelHeader.SetValue(WidthProperty, (double)210);
            Thickness thicknessPanel = new Thickness
            {
                Top = 5,
                Right = 0,
                Left = 10,
                Bottom = 5
            };
            factoryPanelHeader.SetValue(MarginProperty, thicknessPanel);

            FrameworkElementFactory textboxFactory = new FrameworkElementFactory(typeof(TextBox));
            textboxFactory.SetValue(NameProperty, "TextBox" + index.ToString());

            // The TextBox binds to this slot of the array on the nearest DataGrid ancestor, which
            // is this grid. With UpdateSourceTrigger PropertyChanged each keystroke goes into the
            // array at once, so pressing F2 while the box still has focus saves the typed text.
            textboxFactory.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding
            {
                Path = new PropertyPath("CustomizedTableFieldNames[" + index.ToString() + "]"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                RelativeSource = new RelativeSource
                {
                    AncestorType = typeof(DataGrid)
                }
            });
            textboxFactory.SetValue(WidthProperty, (double)160);
            // While the box is empty, the hint shows the group's DefaultTableFieldName.
            textboxFactory.SetValue(HintAssist.HintProperty, gridHeaderGroup.DefaultTableFieldName);
            textboxFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            textboxFactory.SetValue(ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            factoryPanelHeader.AppendChild(textboxFactory);

            FrameworkElementFactory buttonFactory = new FrameworkElementFactory(typeof(Button));
            Style style = Application.Current.FindResource("ShakingButtonTemplate") as Style;
            buttonFactory.SetValue(StyleProperty, style);
            buttonFactory.SetValue(PaddingProperty, new Thickness(0));
            buttonFactory.SetValue(HeightProperty, (double)25);
            buttonFactory.SetValue(WidthProperty, (double)25);
            buttonFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            buttonFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            buttonFactory.SetValue(ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            Thickness m = new Thickness
            {
                Top = 7,
                Right = 0,
                Left = 15,
                Bottom = 0,
            };
            buttonFactory.SetValue(MarginProperty, m);
            buttonFactory.SetValue(VisibilityProperty, Visibility.Visible);

            Brush brush_Foreground = Application.Current.FindResource("PrimaryHueMidBrush") as Brush;
            FrameworkElementFactory iconFactory = new FrameworkElementFactory(typeof(PackIcon));
            Style style_icon = Application.Current.FindResource("BlueDeleteButtonIcon") as Style;
            iconFactory.SetValue(StyleProperty, style_icon);
            iconFactory.SetValue(PackIcon.KindProperty, PackIconKind.Delete);
            iconFactory.SetValue(ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            buttonFactory.AppendChild(iconFactory);
            // The delete button passes its field index to RemoveColumnsCommand; after each removal
            // UpdateColumnHeaders rebuilds the headers so the indices follow the remaining
            // columns.
            buttonFactory.SetValue(ButtonBase.CommandProperty, RemoveColumnsCommand);
            buttonFactory.SetValue(ButtonBase.CommandParameterProperty, index);
            factoryPanelHeader.AppendChild(buttonFactory);
            headerTemplate.VisualTree = factoryPanelHeader;
            return headerTemplate;
        }

        /// <summary>
        /// Rebuilds only the field-column headers and leaves columns and cell templates in place.
        /// The n-th column in Columns that has a header template and a Dynamic tag gets
        /// FieldsList[n] and SortableFields[n], and isEditing chooses the header kind. The tag is
        /// rewritten from n, so after a removal the names close up again.
        /// </summary>
        private void UpdateColumnHeaders(BaseDataGrid dataGrid)
        {
            int i = 0;
            IList sortableFields = dataGrid.DataContext.GetType().GetProperty("SortableFields").GetValue(dataGrid.DataContext) as IList;
            foreach (DataGridColumn dataGridColumn in dataGrid.Columns)
            {
                if (dataGridColumn.HeaderTemplate != null && DataGridUtil.GetName(dataGridColumn).Contains("Dynamic"))
                {
                    GridHeaderGroup gridHeaderGroup = GetFieldsList(dataGrid)[i];
                    if (isEditing)
                    {
                        dataGridColumn.SetValue(DataGridColumn.HeaderStyleProperty, BuildEditingDataGridColumnHeader(dataGridColumn, gridHeaderGroup, sortableFields[i], i));
                    }
                    else
                    {
                        dataGridColumn.SetValue(DataGridColumn.HeaderStyleProperty, BuildDataGridColumnHeader(dataGridColumn, gridHeaderGroup, sortableFields[i], i));
                    }
                    i++;
                }
            }

        }

        /// <summary>
        /// Builds a field column's cell template. A single field gets its own binding; a group of
        /// several fields shows one TextBlock bound to the whole MultiBinding through
        /// GridsHeaderGroupsConverter. Every text cell is shown at font size 13.
        /// </summary>
        private DataTemplate GetDataTemplate(MultiBinding multiBinding, GridHeaderGroup gridHeaderGroup, double width)
        {
            DataTemplate dataTemplate = new DataTemplate();
            if (gridHeaderGroup.GroupTableFields.Count() == 1)
            {
                IGenericTableField<IGenericTable<ITableField>> tableField = gridHeaderGroup.GroupTableFields.First();
                // Type matching is by case-sensitive substring, with bit tested before int and
                // decimal.
                if (tableField.Type.Contains("bit"))
                {
                    FrameworkElementFactory factoryStackPanel = new FrameworkElementFactory(typeof(StackPanel));
                    factoryStackPanel.Name = "stackPanel";
                    factoryStackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                    Style secondaryStyleIcon = Application.Current.FindResource("CheckedIcon") as Style;

                    FrameworkElementFactory factoryIconClosed = new FrameworkElementFactory(typeof(PackIcon));
                    // The icon names join the field name with 1 and 2, for example IsActive1 and
                    // IsActive2, so the two names differ within the template.
                    factoryIconClosed.Name = tableField.Name + "1";
                    factoryIconClosed.SetValue(PackIcon.KindProperty, PackIconKind.Close);
                    factoryIconClosed.SetValue(StyleProperty, secondaryStyleIcon);
                    factoryIconClosed.SetValue(HeightProperty, (double)20);
                    factoryIconClosed.SetValue(ForegroundProperty, Brushes.Black);
                    // Both icons reuse the path of the field's binding, for example
                    // Entity.IsActive, without its converter or StringFormat. Close goes through
                    // InverseVisibilityConverter and Check through VisibilityConverter.
                    factoryIconClosed.SetBinding(VisibilityProperty,
                   new Binding
                   {
                       Path = new PropertyPath((multiBinding.Bindings[0] as Binding).Path.Path),
                       Mode = BindingMode.OneWay,
                       Converter = Application.Current.FindResource("InverseVisibilityConverter") as IValueConverter
                   });
                    factoryStackPanel.AppendChild(factoryIconClosed);
                    FrameworkElementFactory factoryIconCheck = new FrameworkElementFactory(typeof(PackIcon));
                    factoryIconCheck.Name = tableField.Name + "2";
                    factoryIconCheck.SetValue(PackIcon.KindProperty, PackIconKind.Check);
                    factoryIconCheck.SetValue(StyleProperty, secondaryStyleIcon);
                    factoryIconCheck.SetValue(HeightProperty, (double)20);
                    factoryIconCheck.SetValue(ForegroundProperty, Brushes.Black);
                    factoryIconCheck.SetBinding(VisibilityProperty,
                    new Binding
                    {
                        Path = new PropertyPath((multiBinding.Bindings[0] as Binding).Path.Path),
                        Mode = BindingMode.OneWay,
                        Converter = Application.Current.FindResource("VisibilityConverter") as IValueConverter
                    });
                    factoryStackPanel.AppendChild(factoryIconCheck);

                    dataTemplate.VisualTree = factoryStackPanel;
                }
                else
                {
                    FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
                    factoryText.Name = tableField.Name;
                    // Only numeric fields that are not foreign keys get right alignment and the
                    // fixed width; a numeric foreign key binds to a field of the related entity
                    // and keeps the plain text layout.
                    if (tableField.Type.Contains("int") || tableField.Type.Contains("decimal"))
                    {
                        if (tableField.IsForeignKey == false)
                        {
                            Style stylePrimary = new Style
                            {
                                TargetType = typeof(TextBlock),
                                BasedOn = Application.Current.FindResource("Field") as Style
                            };
                            Thickness m = new Thickness
                            {
                                Left = 15,
                                Right = 15,
                                Top = 8,
                                Bottom = 0
                            };
                            stylePrimary.Setters.Add(new Setter(MarginProperty, m));
                            factoryText.SetValue(StyleProperty, stylePrimary);
                            factoryText.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                            factoryText.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
                            // The width is the measured header width, for example 99 for header
                            // text 64 wide, so right-aligned numbers end within a box as wide as
                            // the header text plus padding.
                            factoryText.SetValue(WidthProperty, width);
                            factoryText.SetValue(StyleProperty, stylePrimary);
                        }
                        else
                        {
                            Style stylePrimary = new Style
                            {
                                TargetType = typeof(TextBlock),
                                BasedOn = Application.Current.FindResource("Field") as Style
                            };
                            Thickness m = new Thickness
                            {
                                Left = 15,
                                Right = 15,
                                Top = 8,
                                Bottom = 0
                            };
                            stylePrimary.Setters.Add(new Setter(MarginProperty, m));
                            factoryText.SetValue(StyleProperty, stylePrimary);
                        }
                    }
                    else
                    {
                        Style stylePrimary = new Style
                        {
                            TargetType = typeof(TextBlock),
                            BasedOn = Application.Current.FindResource("Field") as Style,
                        };
                        Thickness m = new Thickness
                        {
                            Left = 15,
                            Right = 15,
                            Top = 8,
                            Bottom = 0,
                        };
                        stylePrimary.Setters.Add(new Setter(MarginProperty, m));
                        factoryText.SetValue(StyleProperty, stylePrimary);
                    }

                    // The cell uses the field's own Binding, so the converter or StringFormat
                    // chosen in CreateColumns applies here.
                    factoryText.SetBinding(TextBlock.TextProperty, multiBinding.Bindings[0] as Binding);
                    factoryText.SetValue(FontSizeProperty, (double)13);
                    dataTemplate.VisualTree = factoryText;
                }
            }
            else
            {
                FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
                // Any int or decimal field in the group makes the whole cell numeric: NumericField
                // style, right alignment and the measured header width.
                if (gridHeaderGroup.GroupTableFields.Any(x => x.Type.Contains("int")) || gridHeaderGroup.GroupTableFields.Any(x => x.Type.Contains("decimal")))
                {
                    Style stylePrimary = Application.Current.FindResource("NumericField") as Style;
                    factoryText.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                    factoryText.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
                    factoryText.SetValue(WidthProperty, width);
                    factoryText.SetValue(StyleProperty, stylePrimary);
                }
                else
                {
                    Style stylePrimary = Application.Current.FindResource("Field") as Style;
                    factoryText.SetValue(StyleProperty, stylePrimary);
                }
                // The Group of the entity's TableFieldApplicationFunctionality sets the converter
                // parameter. A group containing Discount passes Discount, one containing Dimension
                // passes Dimension, tested in that order, and any other group passes no parameter.
                if (gridHeaderGroup.UserTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group.Contains("Discount"))
                {
                    multiBinding.Converter = Application.Current.FindResource("GridsHeaderGroupsConverter") as IMultiValueConverter;
                    multiBinding.ConverterParameter = "Discount";
                    factoryText.SetBinding(TextBlock.TextProperty, multiBinding);
                }
                else if (gridHeaderGroup.UserTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group.Contains("Dimension"))
                {
                    multiBinding.Converter = Application.Current.FindResource("GridsHeaderGroupsConverter") as IMultiValueConverter;
                    multiBinding.ConverterParameter = "Dimension";
                    factoryText.SetBinding(TextBlock.TextProperty, multiBinding);
                }
                else
                {
                    multiBinding.Converter = Application.Current.FindResource("GridsHeaderGroupsConverter") as IMultiValueConverter;
                    factoryText.SetBinding(TextBlock.TextProperty, multiBinding);
                }
                factoryText.SetValue(FontSizeProperty, (double)13);
                dataTemplate.VisualTree = factoryText;
            }
            return dataTemplate;
        }

        /// <summary>
        /// Returns the rendered size of candidate in the TextBlock's typeface and font size, with
        /// 35 added to the width only; text measuring 64 wide yields 99. The TextBlock's margin is
        /// not part of the measurement.
        /// </summary>
        private Size MeasureString(string candidate, TextBlock textBlock)
        {
            var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize,
                Brushes.Black,
                new NumberSubstitution(),
                TextFormattingMode.Display);

            return new Size(formattedText.Width + 35, formattedText.Height);
        }

        /// <summary>
        /// Depth-first search of the visual tree from root for the first FrameworkElement with the
        /// given Name, root included. Children are pushed in order, so later siblings are searched
        /// first. Children that are not FrameworkElements are never pushed, so their subtrees are
        /// not searched. Returns null when nothing matches.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            Stack<FrameworkElement> tree = new Stack<FrameworkElement>();
            tree.Push(root);

            while (tree.Count > 0)
            {
                FrameworkElement current = tree.Pop();
                if (current.Name == name)
                    return current;

                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; ++i)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (child is FrameworkElement)
                        tree.Push((FrameworkElement)child);
                }
            }
            return null;
        }

        /// <summary>
        /// Walks up the logical tree, not the visual tree, from source to the first UserControl,
        /// then follows DataContext.ApplicationFunctionality.CurrentWindow by reflection and
        /// returns that window. The source must have such a UserControl ancestor with that chain of
        /// properties; callers cast the result to BaseWindow to rewrite its key bindings.
        /// </summary>
        private static DependencyObject GetParentFromVisualTree(object source)
        {
            DependencyObject parent = source as UIElement;

            while (parent != null && !(parent is UserControl))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            object dataContext = parent.GetType().GetProperty("DataContext").GetValue(parent);
            object applicationFunctionality = dataContext.GetType().GetProperty("ApplicationFunctionality").GetValue(dataContext);
            object currentWindow = applicationFunctionality.GetType().GetProperty("CurrentWindow").GetValue(applicationFunctionality);
            return currentWindow as DependencyObject;
        }
    }
}
