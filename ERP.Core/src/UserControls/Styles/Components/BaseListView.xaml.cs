/*
 * Extends the WPF ListView so that its GridView columns are generated at runtime from a collection
 * of header groups supplied through attached properties. Users can rename, remove, add and
 * drag-reorder those columns, and the layout is saved through the Entity Framework context.
 * OnPropertyChanged waits until ItemsSource, FieldsList and SortCommand are all set, then either
 * builds every column with CreateColumns or only swaps headers with UpdateColumnHeaders. The data
 * context is reached by reflection and must expose GridHeaderGroups, SortableFields and a
 * Paginator with a Sorter; the commands clear the two lists, read SortableFields back and hand it
 * to the sorter before rebuilding. The isEditing and columnsChanged flags and the
 * CustomizedTableFieldNames buffer carry state between the edit commands, the header builders and
 * the reorder handler.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Delegates;
using ERP.Domain.Utilities.Reflection;
using ERP.Domain.Windows;
using FluentValidation.Results;
using Humanizer;
using LinqKit;
using MaterialDesignThemes.Wpf;
using System;
using ComboBoxItem = ERP.Database.ComboBoxItem;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace ERP.Core.UserControls.Styles.Components
{
    public partial class BaseListView : ListView
    {
        #region FieldsListProperty

        /// <summary>
        /// Header groups that define the generated columns, one field column per group in list
        /// order. The registered name must stay equal to nameof(FieldsList), because
        /// OnPropertyChanged recognises the change by comparing e.Property.Name with that string.
        /// CreateColumns and UpdateColumnHeaders index this list with the same counter they use for
        /// SortableFields and CustomizedTableFieldNames, so the three must agree in length and
        /// order.
        /// </summary>
        public static readonly DependencyProperty FieldsList =
            DependencyProperty.RegisterAttached(
              nameof(FieldsList), typeof(ObservableCollection<GridHeaderGroup>), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        /// <summary>
        /// The browsable attributes only affect designer tooling: the property is offered on
        /// BaseListView elements themselves and not on their children. The getter returns null
        /// until a value is set, and OnPropertyChanged checks for that before it builds anything.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(BaseListView))]
        public static ObservableCollection<GridHeaderGroup> GetFieldsList(BaseListView listView)
        {
            return (ObservableCollection<GridHeaderGroup>)listView.GetValue(FieldsList);
        }

        /// <summary>
        /// Setting the value raises OnPropertyChanged on this same control, so both the typed
        /// setter and a XAML binding lead into the column-building checks.
        /// </summary>
        public static void SetFieldsList(
            BaseListView listView, ObservableCollection<GridHeaderGroup> value)
        {
            listView.SetValue(FieldsList, value);
        }

        #endregion FieldsListProperty

        #region SortCommandProperty

        /// <summary>
        /// Command that each sortable field header runs when clicked; BuildGridViewColumnHeader
        /// hands it the SortableFields entry at the header's position. Together with FieldsList it
        /// gates both the rebuild after AddColumns and the first column build.
        /// </summary>
        public static readonly DependencyProperty SortCommand =
            DependencyProperty.RegisterAttached(
                nameof(SortCommand), typeof(DelegateCommand), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        /// <summary>
        /// A plain cast is enough because DelegateCommand is a reference type, so an unset property
        /// casts to null without error.
        /// </summary>
        public static DelegateCommand GetSortCommand(BaseListView listView)
        {
            return (DelegateCommand)listView.GetValue(SortCommand);
        }

        public static void SetSortCommand(BaseListView listView, DelegateCommand value)
        {
            listView.SetValue(SortCommand, value);
        }

        #endregion SortCommandProperty

        #region EditCommandProperty

        /// <summary>
        /// Stored like the other attached properties, but OnPropertyChanged checks none of the
        /// names this one raises, so setting it triggers no rebuild. The column editing here goes
        /// through EditColumnsCommand and the other command properties below.
        /// </summary>
        public static readonly DependencyProperty EditCommand =
            DependencyProperty.RegisterAttached(
                nameof(EditCommand), typeof(DelegateCommand), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static DelegateCommand GetEditCommand(BaseListView listView)
        {
            return (DelegateCommand)listView.GetValue(EditCommand);
        }

        public static void SetEditCommand(BaseListView listView, DelegateCommand value)
        {
            listView.SetValue(EditCommand, value);
        }

        #endregion EditCommandProperty

        #region CheckBoxBindingPathProperty

        /// <summary>
        /// Path on the row item that the leading checkbox column binds to. When it is null no
        /// checkbox column is built. The path is read when CreateColumns runs, so a later change
        /// only takes effect at the next rebuild.
        /// </summary>
        public static readonly DependencyProperty CheckBoxBindingPath =
            DependencyProperty.RegisterAttached(
                nameof(CheckBoxBindingPath), typeof(string), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static string GetCheckBoxBindingPath(BaseListView listView)
        {
            // The stored value is turned into a string with ToString, so this null check prevents
            // a NullReferenceException when the path was never set.
            if (listView.GetValue(CheckBoxBindingPath) is null)
            {
                return null;
            }
            else
            {
                return listView.GetValue(CheckBoxBindingPath).ToString();
            }
        }

        public static void SetCheckBoxBindingPath(BaseListView listView, string value)
        {
            listView.SetValue(CheckBoxBindingPath, value);
        }

        #endregion CheckBoxBindingPathProperty

        #region CheckBoxCheckedCommandProperty

        /// <summary>
        /// Command run with the row item when a row's checkbox becomes checked. BuildCheckBoxColumn
        /// attaches the handler only if this command is non-null while the column is being built,
        /// and the handler reads the property again each time it fires.
        /// </summary>
        public static readonly DependencyProperty CheckBoxCheckedCommand =
            DependencyProperty.RegisterAttached(
                nameof(CheckBoxCheckedCommand), typeof(DelegateCommand), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static DelegateCommand GetCheckBoxCheckedCommand(BaseListView listView)
        {
            if (listView.GetValue(CheckBoxCheckedCommand) is null)
            {
                return null;
            }
            else
            {
                return (DelegateCommand)listView.GetValue(CheckBoxCheckedCommand);
            }
        }

        public static void SetCheckBoxCheckedCommand(
            BaseListView listView, DelegateCommand value)
        {
            listView.SetValue(CheckBoxCheckedCommand, value);
        }

        #endregion CheckBoxCheckedCommandProperty

        #region CheckBoxUncheckedCommandProperty

        /// <summary>
        /// Counterpart of CheckBoxCheckedCommand for the Unchecked event. The same rule applies:
        /// the handler exists only if the command was set when the column was built.
        /// </summary>
        public static readonly DependencyProperty CheckBoxUncheckedCommand =
            DependencyProperty.RegisterAttached(
                nameof(CheckBoxUncheckedCommand), typeof(DelegateCommand), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static DelegateCommand GetCheckBoxUncheckedCommand(BaseListView listView)
        {
            if (listView.GetValue(CheckBoxUncheckedCommand) is null)
            {
                return null;
            }
            else
            {
                return (DelegateCommand)listView.GetValue(CheckBoxUncheckedCommand);
            }
        }

        public static void SetCheckBoxUncheckedCommand(
            BaseListView listView, DelegateCommand value)
        {
            listView.SetValue(CheckBoxUncheckedCommand, value);
        }

        #endregion CheckBoxUncheckedCommandProperty

        #region CustomizationsProperty

        /// <summary>
        /// Action button columns built by BuildCustomizedColumn. Each item's IsBeforeColumns
        /// decides whether it is placed before or after the field columns, and list order is kept
        /// within each side.
        /// </summary>
        public static readonly DependencyProperty Customizations =
            DependencyProperty.RegisterAttached(
                nameof(Customizations), typeof(List<Customization>), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static List<Customization> GetCustomizations(BaseListView listView)
        {
            if (listView.GetValue(Customizations) is null)
            {
                return null;
            }
            else
            {
                return (List<Customization>)listView.GetValue(Customizations);
            }
        }

        public static void SetCustomizations(BaseListView listView, List<Customization> value)
        {
            listView.SetValue(Customizations, value);
        }

        #endregion CustomizationsProperty

        #region CustomizedXamlColumnsBeforeProperty

        /// <summary>
        /// Columns declared in XAML that appear after the checkbox and before-customization columns
        /// and ahead of the field columns. They are never added themselves: CreateColumns copies
        /// their CellTemplate, Header and Width into new columns on every rebuild.
        /// </summary>
        public static readonly DependencyProperty CustomizedXamlColumnsBefore =
            DependencyProperty.RegisterAttached(
                nameof(CustomizedXamlColumnsBefore), typeof(List<GridViewColumn>), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static List<GridViewColumn> GetCustomizedXamlColumnsBefore(BaseListView listView)
        {
            if (listView.GetValue(CustomizedXamlColumnsBefore) is null)
            {
                return null;
            }
            else
            {
                return (List<GridViewColumn>)listView.GetValue(CustomizedXamlColumnsBefore);
            }
        }

        public static void SetCustomizedXamlColumnsBefore(
            BaseListView listView, List<GridViewColumn> value)
        {
            listView.SetValue(CustomizedXamlColumnsBefore, value);
        }

        #endregion CustomizedXamlColumnsBeforeProperty

        #region CustomizedXamlColumnsAfterProperty

        /// <summary>
        /// Columns declared in XAML that are copied in after the field columns and the
        /// after-customization columns, in the same way as CustomizedXamlColumnsBefore.
        /// </summary>
        public static readonly DependencyProperty CustomizedXamlColumnsAfter =
            DependencyProperty.RegisterAttached(
                nameof(CustomizedXamlColumnsAfter), typeof(List<GridViewColumn>), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static List<GridViewColumn> GetCustomizedXamlColumnsAfter(BaseListView listView)
        {
            if (listView.GetValue(CustomizedXamlColumnsAfter) is null)
            {
                return null;
            }
            else
            {
                return (List<GridViewColumn>)listView.GetValue(CustomizedXamlColumnsAfter);
            }
        }

        public static void SetCustomizedXamlColumnsAfter(
            BaseListView listView, List<GridViewColumn> value)
        {
            listView.SetValue(CustomizedXamlColumnsAfter, value);
        }

        #endregion CustomizedXamlColumnsAfterProperty

        #region CanEditProperty

        /// <summary>
        /// Edit permission for the column layout. Null counts as allowed, so only an explicit false
        /// suppresses the F2 binding and the middle-click binding on headers. The F2 and Escape
        /// bindings added while editing ignore it.
        /// </summary>
        public static readonly DependencyProperty CanEdit =
            DependencyProperty.RegisterAttached(
                nameof(CanEdit), typeof(bool?), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static bool? GetCanEdit(BaseListView listView)
        {
            if (listView.GetValue(CanEdit) is null)
            {
                return null;
            }
            else
            {
                // A bool? stored in a dependency property is boxed as a plain bool when it has a
                // value, so unboxing to bool is valid once null has been excluded.
                return (bool)listView.GetValue(CanEdit);
            }
        }

        public static void SetCanEdit(BaseListView listView, bool? value)
        {
            listView.SetValue(CanEdit, value);
        }

        #endregion CanEditProperty

        #region IsInnerListView

        /// <summary>
        /// Chooses where the F2 and Escape key bindings live. True puts them on this list view, so
        /// a nested grid answers the keys only while focus is inside it; null or false puts them on
        /// the window found by GetParentFromVisualTree.
        /// </summary>
        public static readonly DependencyProperty IsInnerListView =
            DependencyProperty.RegisterAttached(
                nameof(IsInnerListView), typeof(bool?), typeof(BaseListView),
                new PropertyMetadata(OnDependencyPropertiesPropertyChanged));

        public static bool? GetIsInnerListView(BaseListView listView)
        {
            if (listView.GetValue(IsInnerListView) is null)
            {
                return null;
            }
            else
            {
                return (bool)listView.GetValue(IsInnerListView);
            }
        }

        public static void SetIsInnerListView(BaseListView listView, bool? value)
        {
            listView.SetValue(IsInnerListView, value);
        }

        #endregion IsInnerListView

        /// <summary>
        /// True while the field columns show text boxes and remove buttons. EditColumns and
        /// ReloadColumns flip it, and CreateColumns, UpdateColumnHeaders and
        /// gridView_CollectionChanged branch on it.
        /// </summary>
        private bool isEditing { get; set; }
        /// <summary>
        /// Set by AddColumns and by a drag reorder. OnPropertyChanged clears it the first time
        /// FieldsList or SortCommand changes while the other is already set, and only that change
        /// triggers the full rebuild.
        /// </summary>
        private bool columnsChanged { get; set; }
        /// <summary>
        /// Caption buffer with one slot per field column, indexed by group position. It is public
        /// because the editing text boxes bind to it by path. OnPropertyChanged sizes it from
        /// FieldsList, BuildEdititingGridViewHeaderTemplate seeds each slot, the text boxes
        /// overwrite slots as the user types, and EditColumns reads it when the edit is saved.
        /// </summary>
        public string[] CustomizedTableFieldNames { get; set; }

        #region Commands

        private DelegateCommand _addColumnsCommand;
        /// <summary>
        /// Created on first read and then cached, so every key binding, header button and rebuild
        /// refers to the same command instance.
        /// </summary>
        public DelegateCommand AddColumnsCommand
        {
            get
            {
                if (_addColumnsCommand == null)
                {
                    _addColumnsCommand = new DelegateCommand(
                        (param) =>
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
                    _editColumnsCommand = new DelegateCommand(
                        (param) =>
                        {
                            EditColumns();
                        });
                }
                return _editColumnsCommand;
            }
        }

        private DelegateCommand _removeColumnsCommand;
        public DelegateCommand RemoveColumnsCommand
        {
            get
            {
                if (_removeColumnsCommand == null)
                {
                    _removeColumnsCommand = new DelegateCommand(
                        (param) =>
                        {
                            // The parameter is the group index that
                            // BuildEdititingGridViewHeaderTemplate set as CommandParameter on the
                            // remove button.
                            RemoveColumns(param);
                        });
                }
                return _removeColumnsCommand;
            }
        }

        private DelegateCommand _reloadColumnsCommand;
        /// <summary>
        /// Bound to Escape only while editing, which makes it the cancel path for edit mode.
        /// </summary>
        public DelegateCommand ReloadColumnsCommand
        {
            get
            {
                if (_reloadColumnsCommand == null)
                {
                    _reloadColumnsCommand = new DelegateCommand(
                        (param) =>
                        {
                            ReloadColumns();
                        });
                }
                return _reloadColumnsCommand;
            }
        }

        /// <summary>
        /// Cancels edit mode. It restores deleted layout rows, asks the data context for fresh
        /// lists and rebuilds; the caption buffer is never read here, so typed captions are
        /// dropped. The IsEnabled check makes the command do nothing on a disabled grid.
        /// </summary>
        private void ReloadColumns()
        {
            if (this.IsEnabled)
            {
                // Toggling here ends edit mode, so the rebuild below draws the normal sortable
                // headers.
                isEditing = !isEditing;
                // Cancelling an edit reloads every entity marked deleted, which restores the
                // columns removed with the remove button since the last save.
                List<DbEntityEntry> deletedEntries = DatabaseContextManager.Get().ChangeTracker.Entries().Where(x => x.State == EntityState.Deleted).ToList();
                foreach (DbEntityEntry entry in deletedEntries)
                {
                    entry.Reload();
                }

                // Clearing GridHeaderGroups and SortableFields makes the view model rebuild them
                // on next read; the fresh SortableFields is then pushed into the paginator's
                // sorter so sorting uses the same list the headers are built from.
                DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(DataContext, null);
                DataContext.GetType().GetProperty("SortableFields").SetValue(DataContext, null);
                // Paginator and its Sorter are reached by reflection, so the data context must
                // expose both as public properties. GetProperty returns null for a missing name,
                // and the chained call on the next line then throws.
                var paginatorBeforeCultureChange = DataContext.GetType().GetProperty("Paginator").GetValue(DataContext);
                var sorterBeforeCultureChange = paginatorBeforeCultureChange.GetType().GetProperty("Sorter").GetValue(paginatorBeforeCultureChange);
                var sortableFieldsBeforeCultureChange = DataContext.GetType().GetProperty("SortableFields").GetValue(DataContext);
                sorterBeforeCultureChange.GetType().GetProperty("SortableFields").SetValue(sorterBeforeCultureChange, sortableFieldsBeforeCultureChange);

                // Because isEditing has just been flipped, CreateColumns takes the normal branch
                // and puts back the single F2 binding in place of the F2 and Escape pair.
                CreateColumns(this);
            }
        }

        /// <summary>
        /// F2 and middle-click on a header both land here. Entering edit mode skips straight to the
        /// toggle and rebuild. Leaving it first copies changed captions into the layout entities
        /// and saves the context, then toggles and rebuilds.
        /// </summary>
        private void EditColumns()
        {
            if (this.IsEnabled)
            {
                if (isEditing == true)
                {

                    // The groups are taken from the data context rather than from FieldsList, and
                    // they are indexed with the same counter as CustomizedTableFieldNames.
                    var gridHeaderGroups = DataContext.GetType().GetProperty("GridHeaderGroups").GetValue(DataContext) as ObservableCollection<GridHeaderGroup>;
                    var j = 0;
                    // Only columns named "Dynamic" hold header groups; j counts them so it stays
                    // aligned with gridHeaderGroups and CustomizedTableFieldNames while other
                    // columns are skipped.
                    for (int i = 0; i < (View as GridView).Columns.Count(); i++)
                    {
                        if (ListViewUtil.GetName((View as GridView).Columns[i]).Contains("Dynamic"))
                        {
                            // Only captions that differ from the group's displayed name are
                            // written. Example: the second field column shows Qty and its text box
                            // now holds Quantity, so j is 1 and group 1's TableFieldName becomes
                            // Quantity; a box still holding Qty leaves its entity untouched.
                            if (gridHeaderGroups[j].CustomizedTableFieldName != CustomizedTableFieldNames[j])
                            {
                                // An empty caption stores null as the field name, so the header
                                // falls back to its default name.
                                if (CustomizedTableFieldNames[j] == "")
                                {
                                    gridHeaderGroups[j].UserTableFieldApplicationFunctionality.TableFieldName = null;
                                }
                                else
                                {
                                    gridHeaderGroups[j].UserTableFieldApplicationFunctionality.TableFieldName = CustomizedTableFieldNames[j];
                                }
                            }
                            j++;
                        }
                    }

                    // Saving here also writes any removals and reorders made while editing.
                    DatabaseContextManager.Get().SaveChanges();
                }
                // The flag flips after saving, so F2 both enters and leaves edit mode; entering
                // skips the save block.
                isEditing = !isEditing;
                // Both lists are cleared before either is read back, and the new SortableFields is
                // then handed to the paginator's sorter. ReloadColumns uses the same sequence with
                // the two clears in the other order.
                DataContext.GetType().GetProperty("SortableFields").SetValue(DataContext, null);
                DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(DataContext, null);
                var paginatorBeforeCultureChange = DataContext.GetType().GetProperty("Paginator").GetValue(DataContext);
                var sorterBeforeCultureChange = paginatorBeforeCultureChange.GetType().GetProperty("Sorter").GetValue(paginatorBeforeCultureChange);
                var sortableFieldsBeforeCultureChange = DataContext.GetType().GetProperty("SortableFields").GetValue(DataContext);
                sorterBeforeCultureChange.GetType().GetProperty("SortableFields").SetValue(sorterBeforeCultureChange, sortableFieldsBeforeCultureChange);
                // Rebuilds in the mode just entered: editing headers with text boxes and remove
                // buttons after entering, sortable headers after leaving.
                CreateColumns(this);
            }
        }

        /// <summary>
        /// Deletes one field column while editing. The parameter is the group index, and the column
        /// index is one higher because the add button column sits at position 0 in edit mode.
        /// Example: the remove button of group 2 drops column 3, marks group 2's layout entity for
        /// deletion and removes group 2 from GridHeaderGroups.
        /// </summary>
        private void RemoveColumns(object param)
        {
            if (this.IsEnabled)
            {
                // The parameter arrives as a boxed value from CommandParameter. Each time it is
                // used below it is turned back into an int with ToString and int.Parse.
                var gridHeaderGroups = DataContext.GetType().GetProperty("GridHeaderGroups").GetValue(DataContext) as ObservableCollection<GridHeaderGroup>;
                (View as GridView).Columns.RemoveAt(int.Parse(param.ToString()) + 1);
                // The removed layout row is only marked deleted here; it is written on the next
                // save and restored from the database by ReloadColumns if the edit is cancelled.
                DatabaseContextManager.Get().UsersTableFieldApplicationFunctionalities.Remove(gridHeaderGroups[int.Parse(param.ToString())].UserTableFieldApplicationFunctionality);
                // The entity was taken from this same index on the previous line. Removing the
                // list item first would shift a different group into that slot.
                gridHeaderGroups.RemoveAt(int.Parse(param.ToString()));
                // UpdateColumnHeaders renumbers the remaining Dynamic columns and rebuilds their
                // editing headers. Each remaining remove button and text box therefore gets its
                // new group index.
                UpdateColumnHeaders(this);
            }
        }

        /// <summary>
        /// Opens the bulk-add dialog for new columns. The view model type is resolved by name: the
        /// open generic ApplicationFunctionalityViewModel`2 is closed over the layout model and
        /// entity types, and BuildContentPresenter is loaded from it through CachedLoader.
        /// </summary>
        private void AddColumns()
        {

            var genericBaseViewModelType = Type.GetType("ERP.Core.ViewModels.ApplicationFunctionalityViewModel`2, ERP.Core");
            var readViewModelType = genericBaseViewModelType.MakeGenericType(Type.GetType("ERP.Core.Models.UserTableFieldApplicationFunctionalityModel, ERP.Core"), typeof(UserTableFieldApplicationFunctionality));
            // Invoke below passes null as the target, so the method found here has to be static.
            MethodInfo buildContentPresenter = CachedLoader.LoadMethod(readViewModelType, "BuildContentPresenter", new[] { typeof(TableApplicationFunctionality), typeof(List<object>), typeof(List<Type>), typeof(UnauthorizedAccessCallback) });

            // First throws if no functionality row names the bulk-add user control, so that row
            // must exist in the database.
            TableApplicationFunctionality TableApplicationFunctionality =
            DatabaseContextManager.Get().TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.Core.UserControls.UsersTableFieldApplicationFunctionalities.GridsUsersTableFieldApplicationFunctionalitiesBulkAdd").First();

            // The view model is passed in as the first argument list item so the bulk-add dialog
            // can work against this grid's data context.
            var content = buildContentPresenter.Invoke(null, new object[] { TableApplicationFunctionality, new List<object>() { this.DataContext, null }, null, null });
            // The data context must derive from BaseViewModel. The dialog is shown on the host
            // named MainWindow_DialogHost.
            BaseViewModel baseViewModel = this.DataContext as BaseViewModel;

            baseViewModel.ShowDialog(content as UserControl, "MainWindow_DialogHost");
            // Marks the layout as changed so the next FieldsList or SortCommand change rebuilds
            // the columns instead of only refreshing headers.
            columnsChanged = true;
        }

        #endregion Commands

        /// <summary>
        /// Both flags start false, so the first build shows normal sortable headers and the first
        /// F2 enters edit mode.
        /// </summary>
        public BaseListView()
        {
            columnsChanged = false;
            isEditing = false;

            // Each instance gets its own empty lists here. The registered metadata has no default
            // value, so without this the getters would return null until XAML sets them.
            SetCustomizedXamlColumnsBefore(this, new List<GridViewColumn>());
            SetCustomizedXamlColumnsAfter(this, new List<GridViewColumn>());
            // Subscribed per instance and removed on Unloaded, so a grid that is unloaded and
            // loaded again stops following culture changes.
            Infralution.Localization.Wpf.CultureManager.UICultureChanged
+= OnCurrentCulturePropertyChanged;
            this.Unloaded += BaseListView_Unloaded;
        }

        private void BaseListView_Unloaded(object sender, RoutedEventArgs e)
        {
            Infralution.Localization.Wpf.CultureManager.UICultureChanged
-= OnCurrentCulturePropertyChanged;
        }

        /// <summary>
        /// Runs on a UI culture change. Only headers are rebuilt, so cell templates and the widths
        /// measured at build time are kept.
        /// </summary>
        private void OnCurrentCulturePropertyChanged(object sender, EventArgs e)
        {
            // Clearing the groups lets the view model rebuild them with names in the new culture
            // before the headers are redrawn.
            DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(DataContext, null);

            UpdateColumnHeaders(this);
        }

        /// <summary>
        /// Called for every dependency property change on this control, including the attached
        /// properties registered above, which is why their shared change callback is empty. In the
        /// first condition &amp;&amp; binds tighter than ||, so it reads as (SortCommand changed
        /// and FieldsList set) or (FieldsList changed and SortCommand set).
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Rebuilds only after AddColumns set columnsChanged, and only once both FieldsList and
            // SortCommand are set.
            if (e.Property.Name == nameof(SortCommand) && GetFieldsList(this) != null || e.Property.Name == nameof(FieldsList) && GetSortCommand(this) != null)
            {
                if (columnsChanged)
                {
                    // Cleared before the rebuild, so one AddColumns or one reorder leads to at
                    // most one rebuild through this path.
                    columnsChanged = false;
                    // The caption buffer is resized to the new field count before CreateColumns
                    // fills it through the editing headers.
                    CustomizedTableFieldNames = new string[GetFieldsList(this).Count()];

                    // Only SortableFields is cleared here; GridHeaderGroups is left as the data
                    // context holds it.
                    DataContext.GetType().GetProperty("SortableFields").SetValue(DataContext, null);
                    var paginatorBeforeCultureChange = DataContext.GetType().GetProperty("Paginator").GetValue(DataContext);
                    var sorterBeforeCultureChange = paginatorBeforeCultureChange.GetType().GetProperty("Sorter").GetValue(paginatorBeforeCultureChange);
                    var sortableFieldsBeforeCultureChange = DataContext.GetType().GetProperty("SortableFields").GetValue(DataContext);
                    sorterBeforeCultureChange.GetType().GetProperty("SortableFields").SetValue(sorterBeforeCultureChange, sortableFieldsBeforeCultureChange);
                    CreateColumns(this);
                }
            }
            // Runs once ItemsSource, FieldsList and SortCommand are all set, in whatever order
            // they arrive.
            if (e.Property.Name == nameof(ItemsSource) && GetFieldsList(this) != null &&
                GetSortCommand(this) != null ||
                (e.Property.Name == nameof(FieldsList) && ItemsSource != null && GetSortCommand(this) != null) ||
                (e.Property.Name == nameof(SortCommand) && GetFieldsList(this) != null && ItemsSource != null))
            {
                // With columns already present only headers are rebuilt, so cell templates and
                // widths are kept; the first time the full column set is built.
                if (View is GridView && (View as GridView).Columns.Count > 0)
                {
                    // Both blocks can run for the same change. After a columnsChanged rebuild
                    // above the columns already exist, so this branch only replaces headers.
                    UpdateColumnHeaders(this);
                }
                else
                {
                    // First build: the buffer is sized to the group count before CreateColumns
                    // runs, which matches the indexes the editing headers use.
                    CustomizedTableFieldNames = new string[GetFieldsList(this).Count()];
                    CreateColumns(this);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole GridView. Normal order: checkbox column, customizations marked
        /// before, XAML columns before, the field columns, then customizations and XAML columns
        /// after. While editing only the add button and field columns are shown.
        /// </summary>
        private void CreateColumns(BaseListView listView)
        {
            // These settings are reapplied on every rebuild: transparent background, no border and
            // recycled row containers. Deferred scrolling updates the rows only when the scroll
            // thumb is released.
            listView.SetValue(Control.BackgroundProperty, Brushes.Transparent);
            listView.SetValue(Control.BorderThicknessProperty, new Thickness(0));
            listView.SetValue(VirtualizingStackPanel.VirtualizationModeProperty, VirtualizationMode.Recycling);
            listView.SetValue(VirtualizingStackPanel.IsVirtualizingProperty, true);
            listView.SetValue(ScrollViewer.IsDeferredScrollingEnabledProperty, true);
            // An inner list view takes F2 on itself; otherwise the keys go on the owning window,
            // whose bindings are cleared first so repeated rebuilds do not stack duplicates.
            if (GetIsInnerListView(this) == true)
            {
                listView.InputBindings.Clear();
                // Both branches below clear and re-add these bindings, so what is set here is
                // overwritten later in the same call.
                if (GetCanEdit(this) == null || (bool)GetCanEdit(this))
                    listView.InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
            }
            else
            {
                (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Clear();
                // The line above clears the window's input bindings in full, including any placed
                // there by other code, not only those added by this control.
                if (GetCanEdit(this) == null || (bool)GetCanEdit(this))
                    (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
            }
            // The old view is detached before the new GridView is built.
            listView.View = null;
            // Reordering is allowed in both modes. Each drag raises a Move on Columns, which
            // gridView_CollectionChanged handles.
            var gridView = new GridView { AllowsColumnReorder = true };
            gridView.SetValue(Control.BackgroundProperty, Brushes.Transparent);
            if (isEditing)
            {
                if (GetIsInnerListView(this) == true)
                {
                    listView.InputBindings.Clear();
                    listView.InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
                    // Escape cancels the edit through ReloadColumns and F2 saves it; both are
                    // bound whatever CanEdit says, so an edit in progress can always be ended.
                    listView.InputBindings.Add(new KeyBinding(ReloadColumnsCommand, Key.Escape, ModifierKeys.None));
                }
                else
                {
                    (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Clear();
                    (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
                    (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Add(new KeyBinding(ReloadColumnsCommand, Key.Escape, ModifierKeys.None));
                }
                // i counts field columns only, so it equals the group index even though the add
                // button column comes first.
                var i = 0;
                // This add button column at index 0 is the reason RemoveColumns adds one to the
                // group index.
                gridView.Columns.Add(BuildAddButtonColumn(listView));
                foreach (var gridHeaderGroup in GetFieldsList(listView))
                {
                    // One child binding per field in the group. GetDataTemplate uses the first
                    // binding alone for single-field groups and the whole MultiBinding with a
                    // converter otherwise.
                    var multiBinding = new MultiBinding();

                    foreach (var groupTableField in gridHeaderGroup.GroupTableFields)
                    {
                        // Paths start at the row's Entity, except virtualized fields, which bind
                        // straight on the row item.
                        var path = "Entity.";
                        // For foreign keys, NavigationPropertyValue is appended after Entity.
                        // unchanged when it is set; otherwise the path is built from the related
                        // table.
                        if (groupTableField.IsForeignKey)
                        {
                            var foreignFields = groupTableField.ForeignKeyTable.TableFields;
                            if (groupTableField.NavigationPropertyValue == null)
                            {
                                // Fields pointing at the ComboBoxItems table bind to the localized
                                // resource key of the related item.
                                if (groupTableField.ForeignKeyTable.Name == nameof(ComboBoxItem) + "s")
                                {
                                    // Example: a field named Status whose foreign table is
                                    // ComboBoxItems and which has no NavigationPropertyValue gets
                                    // the path Entity.StatusComboBoxItem.NameResourceKey.
                                    path += groupTableField.Name + nameof(ComboBoxItem) + ".NameResourceKey";
                                }
                                else if (foreignFields.Where(x => x.isDisplayValue).FirstOrDefault() != null)
                                {
                                    // Other foreign keys show the display-value field of the
                                    // related table, or its first field when none is marked.
                                    path += groupTableField.ForeignKeyTable.EntityName + "." + foreignFields.Where(x => x.isDisplayValue).FirstOrDefault().Name;
                                }
                                else
                                {
                                    // Example: a related table with EntityName Customer, first
                                    // field Code and no field marked as display value gives
                                    // Entity.Customer.Code. FirstOrDefault returns null for a
                                    // table without fields, so such a table must have at least one
                                    // field.
                                    path += groupTableField.ForeignKeyTable.EntityName + "." + foreignFields.FirstOrDefault().Name;
                                }
                            }
                            else
                            {
                                // Example: NavigationPropertyValue Customer.Address gives
                                // Entity.Customer.Address.
                                path += groupTableField.NavigationPropertyValue;
                            }
                        }
                        else if (groupTableField.IsVirtualized)
                        {
                            // A virtualized field binds to NavigationPropertyValue when it is set
                            // and to its Name otherwise, both relative to the row item.
                            path = groupTableField.NavigationPropertyValue ?? groupTableField.Name;
                        }
                        else
                        {
                            path += groupTableField.Name;
                        }
                        Binding binding = null;
                        if (groupTableField.EntityType != null)
                        {
                            // EntityType takes precedence over the SQL type; an EntityType other
                            // than Price or ResourceKey leaves the binding null.
                            if (groupTableField.EntityType == "Price")
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PriceConverter") as IValueConverter,
                                    StringFormat = "N2"
                                };
                            }
                            else if (groupTableField.EntityType == "ResourceKey")
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter
                                };
                            }
                        }
                        else if (groupTableField.Type.Contains("int"))
                        {
                            // Type is matched by substring and tested before decimal and datetime,
                            // so bigint, smallint and tinyint also land in this branch. A field
                            // whose name contains UserId, such as CreatedUserId, goes through
                            // PersonalInformationsConverter instead of number formatting.
                            if (groupTableField.Name.Contains("UserId"))
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PersonalInformationsConverter") as IValueConverter
                                };
                            }
                            else
                            {
                                // N0 shows a whole number with group separators; for example,
                                // 12345 shows as 12,345 under an English culture.
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    StringFormat = "N0"
                                };
                            }
                        }
                        else if (groupTableField.Type.Contains("decimal"))
                        {
                            // N2 keeps two decimals; for example, 3.5 shows as 3.50.
                            binding = new Binding
                            {
                                Path = new PropertyPath(path),
                                Mode = BindingMode.OneWay,
                                StringFormat = "N2"
                            };
                        }
                        else if (groupTableField.Type.Contains("datetime"))
                        {
                            // Dates use a fixed day/month/year pattern regardless of culture.
                            binding = new Binding
                            {
                                Path = new PropertyPath(path),
                                Mode = BindingMode.OneWay,
                                StringFormat = "dd/MM/yyyy"
                            };
                        }
                        else
                        {
                            binding = new Binding
                            {
                                Path = new PropertyPath(path),
                                Mode = BindingMode.OneWay
                            };
                        }
                        multiBinding.Bindings.Add(binding);
                    }

                    var gridViewColumn = new GridViewColumn();
                    var sortableFields = listView.DataContext.GetType().GetProperty("SortableFields").GetValue(listView.DataContext) as IList;

                    // Editing headers carry no sort command, so clicking them does not sort while
                    // the layout is being edited. The index i ties the header's text box and
                    // remove button to this group.
                    gridViewColumn.Header = BuildEditingGridViewColumnHeader(gridHeaderGroup, i, gridViewColumn);

                    var textBlock = new TextBlock();
                    textBlock.Text = gridHeaderGroup.CustomizedTableFieldName;
                    textBlock.Style = Application.Current.FindResource("NumericField") as Style;
                    // The column width comes from the header text measured in the NumericField
                    // style plus a margin, so numeric cells line up under their caption.
                    Size width = this.MeasureString(gridHeaderGroup.CustomizedTableFieldName, textBlock);
                    // GetDataTemplate applies the measured width only to right-aligned numeric
                    // cells; other cells size to their content.
                    gridViewColumn.CellTemplate = GetDataTemplate(multiBinding, gridHeaderGroup, width.Width);
                    gridView.Columns.Add(gridViewColumn);
                    i++;
                }
            }
            else
            {
                if (GetIsInnerListView(this) == true)
                {
                    listView.InputBindings.Clear();
                    if (GetCanEdit(this) == null || (bool)GetCanEdit(this))
                        listView.InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
                }
                else
                {
                    (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Clear();
                    if (GetCanEdit(this) == null || (bool)GetCanEdit(this))
                        (GetParentFromVisualTree(listView) as BaseWindow).InputBindings.Add(new KeyBinding(EditColumnsCommand, Key.F2, ModifierKeys.None));
                }
                // Example of the resulting order with a checkbox path, one before-customization,
                // one XAML before column and three groups: checkbox, button, XAML copy, Dynamic0,
                // Dynamic1, Dynamic2, then the after columns.
                if (GetCheckBoxBindingPath(listView) != null)
                {
                    gridView.Columns.Add(BuildCheckBoxColumn(listView));
                }
                if (GetCustomizations(listView) != null)
                {
                    var index = 0;
                    foreach (var customization in GetCustomizations(listView))
                    {
                        if (customization.IsBeforeColumns)
                        {
                            // Index starts at 1 and counts only the columns of this group; it only
                            // makes the button template names distinct.
                            index++;
                            gridView.Columns.Add(BuildCustomizedColumn(customization, index));
                        }
                    }
                }
                if (GetCustomizedXamlColumnsBefore(listView) != null)
                {
                    var customizedXamlColumns = GetCustomizedXamlColumnsBefore(listView);
                    foreach (var column in customizedXamlColumns)
                    {
                        // The XAML columns are copied rather than added directly, because a
                        // GridViewColumn can belong to only one GridView and the view is rebuilt
                        // often.
                        GridViewColumn gridViewColumn = new GridViewColumn();
                        gridViewColumn.CellTemplate = column.CellTemplate;
                        gridViewColumn.Header = column.Header;
                        gridViewColumn.Width = column.Width;
                        gridView.Columns.Add(gridViewColumn);
                    }
                }
                // i restarts at 0 here even though fixed columns come first, because it counts
                // groups rather than columns.
                var i = 0;
                foreach (var gridHeaderGroup in GetFieldsList(listView))
                {
                    var multiBinding = new MultiBinding();

                    foreach (var groupTableField in gridHeaderGroup.GroupTableFields)
                    {
                        var path = "Entity.";
                        if (groupTableField.IsForeignKey)
                        {
                            var foreignFields = groupTableField.ForeignKeyTable.TableFields;
                            if (groupTableField.NavigationPropertyValue == null)
                            {
                                if (groupTableField.ForeignKeyTable.Name == nameof(ComboBoxItem) + "s")
                                {
                                    path += groupTableField.Name + nameof(ComboBoxItem) + ".NameResourceKey";
                                }
                                else if (foreignFields.Where(x => x.isDisplayValue).FirstOrDefault() != null)
                                {
                                    path += groupTableField.ForeignKeyTable.EntityName + "." + foreignFields.Where(x => x.isDisplayValue).FirstOrDefault().Name;
                                }
                                else
                                {
                                    path += groupTableField.ForeignKeyTable.EntityName + "." + foreignFields.FirstOrDefault().Name;
                                }
                            }
                            else
                            {
                                path += groupTableField.NavigationPropertyValue;
                            }
                        }
                        else if (groupTableField.IsVirtualized)
                        {
                            path = groupTableField.NavigationPropertyValue ?? groupTableField.Name;
                        }
                        else
                        {
                            path += groupTableField.Name;
                        }
                        Binding binding = null;
                        if (groupTableField.EntityType != null)
                        {
                            if (groupTableField.EntityType == "Price")
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PriceConverter") as IValueConverter,
                                    StringFormat = "N2"
                                };
                            }
                            else if (groupTableField.EntityType == "ResourceKey")
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter
                                };
                            }
                        }
                        else if (groupTableField.Type.Contains("int"))
                        {
                            if (groupTableField.Name.Contains("UserId"))
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    Converter = Application.Current.FindResource("PersonalInformationsConverter") as IValueConverter
                                };
                            }
                            else
                            {
                                binding = new Binding
                                {
                                    Path = new PropertyPath(path),
                                    Mode = BindingMode.OneWay,
                                    StringFormat = "N0"
                                };
                            }
                        }
                        else if (groupTableField.Type.Contains("decimal"))
                        {
                            binding = new Binding
                            {
                                Path = new PropertyPath(path),
                                Mode = BindingMode.OneWay,
                                StringFormat = "N2"
                            };
                        }
                        else if (groupTableField.Type.Contains("datetime"))
                        {
                            // In a .NET format string the slash stands for the date separator of
                            // the formatting culture. The day, month, year order is fixed, but the
                            // separator shown can differ.
                            binding = new Binding
                            {
                                Path = new PropertyPath(path),
                                Mode = BindingMode.OneWay,
                                StringFormat = "dd/MM/yyyy"
                            };
                        }
                        else
                        {
                            binding = new Binding
                            {
                                Path = new PropertyPath(path),
                                Mode = BindingMode.OneWay
                            };
                        }
                        multiBinding.Bindings.Add(binding);
                    }

                    var gridViewColumn = new GridViewColumn();
                    // SortableFields must hold an entry for every group, since it is indexed by i
                    // in step with FieldsList.
                    var sortableFields = listView.DataContext.GetType().GetProperty("SortableFields").GetValue(listView.DataContext) as IList;

                    // sortableFields is indexed in step with the header groups, so both lists must
                    // have the same order and length.
                    gridViewColumn.Header = BuildGridViewColumnHeader(gridHeaderGroup, sortableFields[i], i, gridViewColumn);

                    var textBlock = new TextBlock();
                    textBlock.Text = gridHeaderGroup.CustomizedTableFieldName;
                    textBlock.Style = Application.Current.FindResource("NumericField") as Style;
                    Size width = this.MeasureString(gridHeaderGroup.CustomizedTableFieldName, textBlock);
                    gridViewColumn.CellTemplate = GetDataTemplate(multiBinding, gridHeaderGroup, width.Width);

                    gridView.Columns.Add(gridViewColumn);
                    i++;
                }
                if (GetCustomizations(listView) != null)
                {
                    var index = 0;
                    foreach (var customization in GetCustomizations(listView))
                    {
                        if (!customization.IsBeforeColumns)
                        {
                            index++;
                            gridView.Columns.Add(BuildCustomizedColumn(customization, index));
                        }
                    }
                }
                if (GetCustomizedXamlColumnsAfter(listView) != null)
                {
                    var customizedXamlColumns = GetCustomizedXamlColumnsAfter(listView);
                    foreach (var column in customizedXamlColumns)
                    {
                        GridViewColumn gridViewColumn = new GridViewColumn();
                        gridViewColumn.CellTemplate = column.CellTemplate;
                        gridViewColumn.Header = column.Header;
                        gridViewColumn.Width = column.Width;
                        gridView.Columns.Add(gridViewColumn);
                    }
                }
            }
            // Assigning the new view replaces the old GridView. The handler below is attached only
            // to this new column collection.
            listView.View = gridView;
            // Attached after the view is set, so columns added while building do not raise reorder
            // handling.
            gridView.Columns.CollectionChanged += gridView_CollectionChanged;
        }

        /// <summary>
        /// Keeps the stored order in step with a drag. For each field column, in its new position,
        /// it writes that position into the SortIndex of the group named by the column, then
        /// renames the column.
        /// </summary>
        private void gridView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only drag-reorders are handled; add and remove raise other actions.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                var gridHeaderGroups = DataContext.GetType().GetProperty("GridHeaderGroups").GetValue(DataContext) as ObservableCollection<GridHeaderGroup>;
                var i = 0;
                foreach (var column in (View as GridView).Columns)
                {
                    var name = ListViewUtil.GetName(column);
                    if (name.Contains("Dynamic"))
                    {
                        // The column name still holds the group's old position; after writing the
                        // new SortIndex the name is renumbered so later moves and
                        // UpdateColumnHeaders read current positions. Example: moving Dynamic2 to
                        // the front gives groups 2, 0, 1 SortIndex 0, 1, 2.
                        var index = int.Parse(name.Replace("Dynamic", string.Empty));
                        // ElementAt reads the group list in the order it had before this move,
                        // which is the order the old Dynamic numbers refer to.
                        gridHeaderGroups.ElementAt(index).UserTableFieldApplicationFunctionality.SortIndex = i;
                        ListViewUtil.SetName(column, "Dynamic" + i.ToString());
                        i++;
                    }
                }
                // columnsChanged makes the next FieldsList or SortCommand change rebuild the
                // columns in full.
                columnsChanged = true;
                // While editing, the reorder is written with the other edits when F2 saves.
                if (!isEditing)
                {
                    DatabaseContextManager.Get().SaveChanges();
                }
                // The groups are replaced by a copy sorted by the saved SortIndex so the list
                // order matches the columns.
                DataContext.GetType().GetProperty("GridHeaderGroups").SetValue(DataContext, new ObservableCollection<GridHeaderGroup>(gridHeaderGroups.OrderBy(x => x.UserTableFieldApplicationFunctionality.SortIndex)));
            }
        }

        /// <summary>
        /// Builds an action button column from a Customization: an icon when Kind is set, otherwise
        /// an image resource, with its commands given the row's item.
        /// </summary>
        private GridViewColumn BuildCustomizedColumn(Customization customization, int buttonIndex)
        {
            // The column has no header, so UpdateColumnHeaders skips it. Its cell is a single
            // button created for each row from the template below.
            var gridViewColumn = new GridViewColumn();
            var dataTemplate = new DataTemplate();
            var buttonFactory = new FrameworkElementFactory(typeof(Button));
            // The name is scoped to this column's template, so each row gets its own button with
            // that name.
            buttonFactory.Name = "button" + buttonIndex.ToString();
            var baseButtonTemplate = Application.Current.FindResource("MaterialDesignFlatButton") as Style;
            buttonFactory.SetValue(Button.VerticalAlignmentProperty, VerticalAlignment.Top);
            buttonFactory.SetValue(Button.StyleProperty, baseButtonTemplate);
            var buttonForeground = Application.Current.FindResource("PrimaryHueMidBrush") as Brush;
            // A Kind takes priority over Image; the image is used only when Kind is null.
            if (customization.Kind != null)
            {
                var packIconFactory = new FrameworkElementFactory(typeof(PackIcon));
                // The icon uses the BlueDeleteButtonIcon style whatever the Kind. Its foreground
                // is either bound through the customization's own binding or fixed to
                // PrimaryHueMidBrush.
                var packIconStyle = Application.Current.FindResource("BlueDeleteButtonIcon") as Style;
                packIconFactory.SetValue(FrameworkElement.StyleProperty, packIconStyle);
                packIconFactory.SetValue(PackIcon.KindProperty, customization.Kind);
                if (customization.Foreground != null)
                {
                    // A binding set on the factory resolves against each cell's data context,
                    // which is the row item.
                    packIconFactory.SetBinding(Control.ForegroundProperty, customization.Foreground);
                }
                else
                {
                    packIconFactory.SetValue(Control.ForegroundProperty, buttonForeground);
                }
                buttonFactory.AppendChild(packIconFactory);
            }
            else
            {
                var imageFactory = new FrameworkElementFactory(typeof(Image));
                // FindResource throws when no resource has the key in customization.Image. The
                // value found is used directly as the image source, so it must be an ImageSource.
                var myResourceDictionary = Application.Current.FindResource(customization.Image);
                imageFactory.SetValue(FrameworkElement.HeightProperty, 22.0);
                imageFactory.SetValue(FrameworkElement.WidthProperty, 22.0);
                imageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                imageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                imageFactory.SetValue(Image.SourceProperty, myResourceDictionary);
                buttonFactory.AppendChild(imageFactory);
            }
            if (customization.MouseEnter != null)
            {
                // The handler finds the row item by walking up from the button to its ListViewItem
                // and passes it to MouseEnter. When CanExecute returns false for that item,
                // nothing runs.
                buttonFactory.AddHandler(Button.MouseEnterEvent, new RoutedEventHandler((object sender, RoutedEventArgs e) =>
                {
                    object Entity = null;
                    Visual v = (sender as Visual);
                    // Walks up the visual tree to the row's ListViewItem to pass its item to the
                    // command; Entity stays null if none is found.
                    while (v != null)
                    {
                        if (v is ListViewItem)
                        {
                            var l = v as ListViewItem;
                            Entity = l.DataContext;
                            break;
                        }
                        v = VisualTreeHelper.GetParent(v as DependencyObject) as Visual;
                    }
                    if (customization.MouseEnter.CanExecute(Entity))
                    {
                        customization.MouseEnter.Execute(Entity);
                    }
                }));
            }
            if (customization.MouseLeave != null)
            {
                // Same walk as in the MouseEnter handler, passing the row item to MouseLeave.
                buttonFactory.AddHandler(Button.MouseLeaveEvent, new RoutedEventHandler((object sender, RoutedEventArgs e) =>
                {
                    object Entity = null;
                    Visual v = (sender as Visual);
                    while (v != null)
                    {
                        if (v is ListViewItem)
                        {
                            var l = v as ListViewItem;
                            Entity = l.DataContext;
                            break;
                        }
                        v = VisualTreeHelper.GetParent(v as DependencyObject) as Visual;
                    }
                    if (customization.MouseLeave.CanExecute(Entity))
                    {
                        customization.MouseLeave.Execute(Entity);
                    }
                }));
            }
            if (customization.Click != null)
            {
                // Unlike the mouse handlers, Click goes through the button's Command, so the
                // button disables itself when CanExecute is false for the row item.
                buttonFactory.SetValue(ButtonBase.CommandProperty, customization.Click);
                // The click parameter is the DataContext of the row that holds the button.
                buttonFactory.SetBinding(ButtonBase.CommandParameterProperty, new Binding
                {
                    Path = new PropertyPath("DataContext"),
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListViewItem), 1)
                });
            }
            dataTemplate.VisualTree = buttonFactory;
            gridViewColumn.CellTemplate = dataTemplate;
            return gridViewColumn;
        }

        /// <summary>
        /// Leading checkbox column with no header. The factory builds a CheckBox, and each checked
        /// or unchecked change is reported to the matching command with the row item found by
        /// walking up the visual tree.
        /// </summary>
        private GridViewColumn BuildCheckBoxColumn(BaseListView listView)
        {
            var gridViewColumn = new GridViewColumn();
            var dataTemplate = new DataTemplate();
            var buttonFactory = new FrameworkElementFactory(typeof(CheckBox));
            buttonFactory.Name = "checkBox";
            // Two-way, so ticking the box writes to the row item at CheckBoxBindingPath before the
            // checked or unchecked command runs.
            buttonFactory.SetValue(ToggleButton.IsCheckedProperty, new Binding
            {
                Path = new PropertyPath(GetCheckBoxBindingPath(this)),
                Mode = BindingMode.TwoWay
            });
            // The checkbox is centred horizontally and placed at the bottom of the cell, with an 8
            // unit top margin.
            buttonFactory.SetValue(Button.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            buttonFactory.SetValue(Button.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            var margin = new Thickness { Top = 8, Right = 0, Left = 0, Bottom = 0 };
            buttonFactory.SetValue(Button.MarginProperty, margin);
            if (GetCheckBoxCheckedCommand(listView) != null)
            {
                // Checked is raised whenever IsChecked becomes true, whether from a click or from
                // the binding loading a row whose value is already true. The command can therefore
                // also run as rows are created or recycled.
                buttonFactory.AddHandler(CheckBox.CheckedEvent, new RoutedEventHandler((object sender, RoutedEventArgs e) =>
                {
                    object Entity = null;
                    Visual v = (sender as Visual);
                    while (v != null)
                    {
                        if (v is ListViewItem)
                        {
                            var l = v as ListViewItem;
                            Entity = l.DataContext;
                            break;
                        }
                        v = VisualTreeHelper.GetParent(v as DependencyObject) as Visual;
                    }
                    if (GetCheckBoxCheckedCommand(listView).CanExecute(Entity))
                    {
                        GetCheckBoxCheckedCommand(listView).Execute(Entity);
                    }
                }));
            }
            if (GetCheckBoxUncheckedCommand(listView) != null)
            {
                // Counterpart of the Checked handler for Unchecked, with the same lookup of the
                // row item.
                buttonFactory.AddHandler(CheckBox.UncheckedEvent, new RoutedEventHandler((object sender, RoutedEventArgs e) =>
                {
                    object Entity = null;
                    Visual v = (sender as Visual);
                    while (v != null)
                    {
                        if (v is ListViewItem)
                        {
                            var l = v as ListViewItem;
                            Entity = l.DataContext;
                            break;
                        }
                        v = VisualTreeHelper.GetParent(v as DependencyObject) as Visual;
                    }
                    if (GetCheckBoxUncheckedCommand(listView).CanExecute(Entity))
                    {
                        GetCheckBoxUncheckedCommand(listView).Execute(Entity);
                    }
                }));
            }
            dataTemplate.VisualTree = buttonFactory;
            gridViewColumn.CellTemplate = dataTemplate;
            return gridViewColumn;
        }


        /// <summary>
        /// Header-only column holding the add button; its empty cell template shows nothing in the
        /// rows.
        /// </summary>
        private GridViewColumn BuildAddButtonColumn(BaseListView listView)
        {
            // The header's own template replaces the usual header content, so only the 55 unit
            // wide panel with the plus button shows.
            var gridViewColumn = new GridViewColumn();

            var gridViewColumnHeader = new GridViewColumnHeader();
            gridViewColumnHeader.Style = Application.Current.FindResource("GridViewSortHeader") as Style;
            var controlTemplate = new ControlTemplate();
            var stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            stackPanelFactory.SetValue(StackPanel.BackgroundProperty, Brushes.Transparent);
            stackPanelFactory.SetValue(StackPanel.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            stackPanelFactory.SetValue(StackPanel.WidthProperty, 55.0);
            var margin = new Thickness { Top = 5, Right = 0, Left = 0, Bottom = 10 };
            stackPanelFactory.SetValue(StackPanel.MarginProperty, margin);

            var buttonFactory = new FrameworkElementFactory(typeof(Button));
            var buttonFactoryStyle = Application.Current.FindResource("AddColumn") as Style;
            buttonFactory.SetValue(Button.StyleProperty, buttonFactoryStyle);
            buttonFactory.SetValue(Button.PaddingProperty, new Thickness(0.0));
            buttonFactory.SetValue(Button.HeightProperty, 25.0);
            buttonFactory.SetValue(Button.WidthProperty, 25.0);
            buttonFactory.SetValue(Button.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            buttonFactory.SetValue(Button.VerticalAlignmentProperty, VerticalAlignment.Center);
            buttonFactory.SetValue(Button.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            var buttonMargin = new Thickness { Top = 10, Right = 0, Left = 20, Bottom = 0 };
            buttonFactory.SetValue(MarginProperty, buttonMargin);
            buttonFactory.SetValue(Button.VisibilityProperty, Visibility.Visible);

            var buttonForeground = Application.Current.FindResource("PrimaryHueMidBrush") as Brush;

            var packIconFactory = new FrameworkElementFactory(typeof(PackIcon));
            var packIconStyle = Application.Current.FindResource("BlueDeleteButtonIcon") as Style;
            packIconFactory.SetValue(FrameworkElement.StyleProperty, packIconStyle);
            packIconFactory.SetValue(PackIcon.KindProperty, PackIconKind.PlusThick);
            packIconFactory.SetValue(Control.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);

            buttonFactory.AppendChild(packIconFactory);
            // Clicking runs AddColumnsCommand, which opens the bulk-add dialog and marks the
            // layout as changed.
            buttonFactory.SetValue(Button.CommandProperty, AddColumnsCommand);
            stackPanelFactory.AppendChild(buttonFactory);
            controlTemplate.VisualTree = stackPanelFactory;
            gridViewColumnHeader.Template = controlTemplate;
            gridViewColumn.CellTemplate = new DataTemplate();
            gridViewColumn.Header = gridViewColumnHeader;
            return gridViewColumn;
        }

        #region Methods

        /// <summary>
        /// Builds a sortable header for one field column. It names the column by position, runs
        /// SortCommand with the matching SortableFields entry on click, draws the caption and sort
        /// icon through BuildHeaderTemplate, and adds middle-click editing when CanEdit allows it.
        /// </summary>
        private GridViewColumnHeader BuildGridViewColumnHeader(GridHeaderGroup gridHeaderGroup, object sortableField,
            int index, GridViewColumn gridViewColumn)
        {
            // The "Dynamic" plus position name is how the other methods tell field columns from
            // the fixed ones and find their group index.
            ListViewUtil.SetName(gridViewColumn, "Dynamic" + index.ToString());
            var gridViewColumnHeader = new GridViewColumnHeader();

            gridViewColumnHeader.Style = Application.Current.FindResource("GridViewSortHeader") as Style;

            // SortCommand is read when the header is built, so a later change of the property
            // reaches clicks only after the header is rebuilt.
            gridViewColumnHeader.Command = GetSortCommand(this);
            gridViewColumnHeader.CommandParameter = sortableField;
            gridViewColumnHeader.Template = BuildHeaderTemplate(gridHeaderGroup, sortableField, index);
            // Middle-clicking a header starts editing, like F2, only when CanEdit is null or true.
            if (GetCanEdit(this) == null || (bool)GetCanEdit(this))
            {
                var remove = new MouseBinding();
                remove.MouseAction = MouseAction.MiddleClick;
                remove.Command = EditColumnsCommand;
                gridViewColumnHeader.InputBindings.Add(remove);
            }

            return gridViewColumnHeader;
        }

        /// <summary>
        /// Climbs the logical tree to the nearest UserControl and reads its view model's
        /// ApplicationFunctionality.CurrentWindow by reflection to find the owning window.
        /// </summary>
        private static DependencyObject GetParentFromVisualTree(object source)
        {
            // If no UserControl ancestor exists, the loop ends with null and the property lookups
            // below throw. The list view must therefore sit inside a UserControl whose data
            // context has ApplicationFunctionality.CurrentWindow.
            DependencyObject parent = source as UIElement;
            while (parent != null && !(parent is UserControl))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            var view = parent.GetType().GetProperty("DataContext").GetValue(parent);
            var applicationFunctionality = view.GetType().GetProperty("ApplicationFunctionality").GetValue(view);
            var currentWindow = applicationFunctionality.GetType().GetProperty("CurrentWindow").GetValue(applicationFunctionality);
            // Callers cast the result to BaseWindow, so CurrentWindow must hold one for the key
            // bindings to be placed.
            return currentWindow as DependencyObject;
        }

        /// <summary>
        /// Header visual for sortable mode: the caption in the Field style followed by a 23 by 23
        /// sort direction icon, laid out horizontally.
        /// </summary>
        private ControlTemplate BuildHeaderTemplate(GridHeaderGroup gridHeaderGroup, object sortableField, int index)
        {
            var controlTemplate = new ControlTemplate();
            var stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            stackPanelFactory.SetValue(StackPanel.BackgroundProperty, Brushes.Transparent);
            var margin = new Thickness { Top = 5, Right = 0, Left = 10, Bottom = 10 };
            stackPanelFactory.SetValue(StackPanel.MarginProperty, margin);

            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            // The caption is copied in as a fixed value, not bound, so a rename or culture change
            // shows only after the header is rebuilt. That is why those paths call
            // UpdateColumnHeaders or CreateColumns.
            textBlockFactory.SetValue(TextBlock.TextProperty, gridHeaderGroup.CustomizedTableFieldName);
            var textBlockStyle = Application.Current.FindResource("Field") as Style;
            textBlockFactory.SetValue(TextBlock.StyleProperty, textBlockStyle);
            textBlockFactory.SetValue(TextBlock.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            stackPanelFactory.AppendChild(textBlockFactory);

            var iconSortStyle = Application.Current.FindResource("CheckedIcon") as Style;
            var converter = Application.Current.FindResource("SortDirectionConverter") as IValueConverter;
            // The converter maps the field's sort state to an icon; Blank means unsorted, and the
            // icon is then hidden but keeps its space so header widths stay the same.
            var isEmpty = converter.Convert(sortableField, null, null, CultureInfo.CurrentCulture);
            var iconSortDirectionFactory = new FrameworkElementFactory(typeof(PackIcon));
            // The converter's result is used directly as the icon kind. It is fixed when the
            // template is built, and the cast further down requires it to be a PackIconKind value.
            iconSortDirectionFactory.SetValue(PackIcon.KindProperty, isEmpty);
            iconSortDirectionFactory.SetValue(FrameworkElement.StyleProperty, iconSortStyle);
            iconSortDirectionFactory.SetValue(Control.BackgroundProperty, Brushes.Transparent);
            iconSortDirectionFactory.SetValue(FrameworkElement.HeightProperty, 23.0);
            iconSortDirectionFactory.SetValue(FrameworkElement.WidthProperty, 23.0);
            iconSortDirectionFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            iconSortDirectionFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            iconSortDirectionFactory.SetValue(Control.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);

            var marginSort = new Thickness { Top = 7, Right = 0, Left = 15, Bottom = 0 };
            iconSortDirectionFactory.SetValue(FrameworkElement.MarginProperty, marginSort);
            stackPanelFactory.AppendChild(iconSortDirectionFactory);
            // Button.VisibilityProperty is the UIElement visibility property, so setting it
            // through that name applies to the PackIcon.
            if (((MaterialDesignThemes.Wpf.PackIconKind)isEmpty)
                ==
                (MaterialDesignThemes.Wpf.PackIconKind.Blank))
            {
                iconSortDirectionFactory.SetValue(Button.VisibilityProperty, Visibility.Hidden);
            }
            else
            {
                iconSortDirectionFactory.SetValue(Button.VisibilityProperty, Visibility.Visible);
            }

            controlTemplate.VisualTree = stackPanelFactory;
            return controlTemplate;
        }

        /// <summary>
        /// Editing header: it names the column by position like the sortable header, but it sets no
        /// command and no middle-click binding, so clicking a header does nothing while editing.
        /// </summary>
        private GridViewColumnHeader BuildEditingGridViewColumnHeader(GridHeaderGroup gridHeaderGroup, int index, GridViewColumn gridViewColumn)
        {
            ListViewUtil.SetName(gridViewColumn, "Dynamic" + index.ToString());
            var gridViewColumnHeader = new GridViewColumnHeader();

            gridViewColumnHeader.Style = Application.Current.FindResource("GridViewSortHeader") as Style;

            gridViewColumnHeader.Template = BuildEdititingGridViewHeaderTemplate(gridHeaderGroup, index);

            return gridViewColumnHeader;
        }

        private ControlTemplate BuildEdititingGridViewHeaderTemplate(GridHeaderGroup gridHeaderGroup, int index)
        {
            // CustomizedTableFieldNames must already have more than index slots. OnPropertyChanged
            // sizes it from FieldsList, while EditColumns and ReloadColumns rebuild without
            // resizing it.
            var controlTemplate = new ControlTemplate();
            // Seeds the caption buffer with the current name so the text box starts with it;
            // EditColumns compares the buffer with the groups to find renames.
            this.CustomizedTableFieldNames[index] = gridHeaderGroup.CustomizedTableFieldName;
            var stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            stackPanelFactory.SetValue(StackPanel.BackgroundProperty, Brushes.Transparent);
            stackPanelFactory.SetValue(StackPanel.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            stackPanelFactory.SetValue(StackPanel.WidthProperty, 210.0);
            var margin = new Thickness { Top = 5, Right = 0, Left = 10, Bottom = 10 };
            stackPanelFactory.SetValue(StackPanel.MarginProperty, margin);

            var textBoxFactory = new FrameworkElementFactory(typeof(TextBox));
            textBoxFactory.SetValue(FrameworkElement.NameProperty, "TextBox" + index.ToString());
            // Binds to this control's caption array by index, so an edit writes straight into
            // CustomizedTableFieldNames.
            var textBoxBinding = new Binding("CustomizedTableFieldNames[" + index.ToString() + "]");
            // PropertyChanged writes each keystroke into the array at once rather than when focus
            // leaves. EditColumns therefore sees the latest text even if F2 is pressed while the
            // box has focus.
            textBoxBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With only AncestorType set, the relative source searches the ancestors for the
            // nearest ListView. That is this control, since it derives from ListView.
            textBoxBinding.RelativeSource = new RelativeSource();
            textBoxBinding.RelativeSource.AncestorType = typeof(ListView);
            textBoxFactory.SetBinding(System.Windows.Controls.TextBox.TextProperty, textBoxBinding);
            textBoxFactory.SetValue(FrameworkElement.WidthProperty, 160.0);
            // The hint shows DefaultTableFieldName whenever the box is empty.
            textBoxFactory.SetValue(HintAssist.HintProperty, gridHeaderGroup.DefaultTableFieldName);
            textBoxFactory.SetValue(System.Windows.Controls.TextBox.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            textBoxFactory.SetValue(System.Windows.Controls.TextBox.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            stackPanelFactory.AppendChild(textBoxFactory);

            var buttonFactory = new FrameworkElementFactory(typeof(Button));
            var buttonFactoryStyle = Application.Current.FindResource("ShakingButtonTemplate") as Style;
            buttonFactory.SetValue(Button.StyleProperty, buttonFactoryStyle);
            buttonFactory.SetValue(Button.PaddingProperty, new Thickness(0.0));
            buttonFactory.SetValue(Button.HeightProperty, 25.0);
            buttonFactory.SetValue(Button.WidthProperty, 25.0);
            buttonFactory.SetValue(Button.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            buttonFactory.SetValue(Button.VerticalAlignmentProperty, VerticalAlignment.Center);
            buttonFactory.SetValue(Button.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);
            var buttonMargin = new Thickness { Top = 7, Right = 0, Left = 15, Bottom = 0 };
            buttonFactory.SetValue(FrameworkElement.MarginProperty, buttonMargin);
            buttonFactory.SetValue(Button.VisibilityProperty, Visibility.Visible);

            var buttonForeground = Application.Current.FindResource("PrimaryHueMidBrush") as Brush;

            var packIconFactory = new FrameworkElementFactory(typeof(PackIcon));
            var packIconStyle = Application.Current.FindResource("BlueDeleteButtonIcon") as Style;
            packIconFactory.SetValue(FrameworkElement.StyleProperty, packIconStyle);
            packIconFactory.SetValue(PackIcon.KindProperty, PackIconKind.CloseThick);
            packIconFactory.SetValue(Control.ForegroundProperty, Application.Current.FindResource("PrimaryHueMidBrush") as Brush);

            buttonFactory.AppendChild(packIconFactory);

            buttonFactory.SetValue(Button.CommandProperty, RemoveColumnsCommand);
            // The command parameter is the group index; RemoveColumns adds one to reach the
            // column.
            buttonFactory.SetValue(Button.CommandParameterProperty, index);
            stackPanelFactory.AppendChild(buttonFactory);

            controlTemplate.VisualTree = stackPanelFactory;
            return controlTemplate;
        }

        /// <summary>
        /// Replaces only the field-column headers, in column order, leaving cell templates
        /// untouched; i counts field columns and indexes FieldsList and SortableFields.
        /// </summary>
        private void UpdateColumnHeaders(BaseListView listView)
        {
            var gridView = listView.View as GridView;
            var i = 0;
            // sortableFields is read in both modes but only indexed when building sortable
            // headers.
            var sortableFields = listView.DataContext.GetType().GetProperty("SortableFields").GetValue(listView.DataContext) as IList;
            if (isEditing)
            {
                gridView.AllowsColumnReorder = true;
            }
            foreach (var column in gridView.Columns)
            {
                // Columns without a header, such as the checkbox and button columns, are skipped
                // before the name is read. Among the rest, only names containing Dynamic count,
                // which leaves the field columns in their on-screen order.
                if (column.Header != null && ListViewUtil.GetName(column).Contains("Dynamic"))
                {
                    // Groups are taken from FieldsList by on-screen order, so after a reorder the
                    // list must already match the new column order for the headers to land on the
                    // right columns.
                    var gridHeaderGroup = GetFieldsList(listView)[i];
                    if (isEditing)
                    {
                        // Rebuilding an editing header reseeds slot i of CustomizedTableFieldNames
                        // from the group, so text typed into that slot before this call is
                        // replaced.
                        column.Header = BuildEditingGridViewColumnHeader(gridHeaderGroup, i, column);
                    }
                    else
                    {
                        column.Header = BuildGridViewColumnHeader(GetFieldsList(listView)[i], sortableFields[i], i, column);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Chooses the cell visuals for one field column from its group: check icons for a single
        /// bit field, a text block with the first binding for any other single field, or a text
        /// block over the whole MultiBinding for a group. The width is applied only to
        /// right-aligned numeric cells.
        /// </summary>
        private DataTemplate GetDataTemplate(MultiBinding multiBinding,
            GridHeaderGroup gridHeaderGroup, double width)
        {
            var dataTemplate = new DataTemplate();
            // A single bit field shows one of two icons chosen by visibility converters; a single
            // text field uses the first binding directly; groups go through
            // GridsHeaderGroupsConverter.
            if (gridHeaderGroup.GroupTableFields.Count == 1)
            {
                var tableField = gridHeaderGroup.GroupTableFields.First();
                // Type is matched by substring, so any SQL type name containing bit takes this
                // branch.
                if (tableField.Type.Contains("bit"))
                {
                    var stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
                    stackPanelFactory.Name = "stackPanel";
                    stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                    var iconSortStyle = Application.Current.FindResource("CheckedIcon") as Style;

                    var checkedIconFactory = new FrameworkElementFactory(typeof(PackIcon));
                    checkedIconFactory.Name = tableField.Name + "1";
                    checkedIconFactory.SetValue(PackIcon.KindProperty, PackIconKind.CheckboxBlankOutline);
                    checkedIconFactory.SetValue(FrameworkElement.StyleProperty, iconSortStyle);
                    checkedIconFactory.SetValue(FrameworkElement.HeightProperty, 20.0);
                    // A fresh binding is made from the first binding's path only, so any converter
                    // or format chosen in CreateColumns is not used for bit fields.
                    var binding = new Binding
                    {
                        Path = new PropertyPath(((multiBinding.Bindings[0] as Binding).Path.Path)),
                        Mode = BindingMode.OneWay
                    };
                    // The blank box icon takes InverseVisibilityConverter and the check icon takes
                    // VisibilityConverter, so the two converters together decide which icon a
                    // row's value shows.
                    binding.Converter = Application.Current.FindResource("InverseVisibilityConverter") as IValueConverter;
                    checkedIconFactory.SetValue(Control.ForegroundProperty, Brushes.Black);
                    checkedIconFactory.SetBinding(Button.VisibilityProperty, binding);
                    stackPanelFactory.AppendChild(checkedIconFactory);

                    var notCheckedIconFactory = new FrameworkElementFactory(typeof(PackIcon));
                    notCheckedIconFactory.Name = tableField.Name + "2";
                    notCheckedIconFactory.SetValue(PackIcon.KindProperty, PackIconKind.Check);
                    notCheckedIconFactory.SetValue(FrameworkElement.StyleProperty, iconSortStyle);
                    notCheckedIconFactory.SetValue(FrameworkElement.HeightProperty, 20.0);
                    binding = new Binding
                    {
                        Path = new PropertyPath(((multiBinding.Bindings[0] as Binding).Path.Path)),
                        Mode = BindingMode.OneWay
                    };
                    binding.Converter = Application.Current.FindResource("VisibilityConverter") as IValueConverter;
                    notCheckedIconFactory.SetValue(Control.ForegroundProperty, Brushes.Black);
                    notCheckedIconFactory.SetBinding(Button.VisibilityProperty, binding);
                    stackPanelFactory.AppendChild(notCheckedIconFactory);

                    dataTemplate.VisualTree = stackPanelFactory;
                }
                else
                {
                    var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
                    textBlockFactory.Name = tableField.Name;
                    if (tableField.Type.Contains("int") ||
                        tableField.Type.Contains("decimal"))
                    {
                        // Numeric non-key fields are right-aligned to the measured width; numeric
                        // foreign keys show related text and use the plain style.
                        if (!tableField.IsForeignKey)
                        {
                            var testRes = Application.Current.FindResource("NumericField") as Style;
                            textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                            textBlockFactory.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                            // The width already includes MeasureString's padding. Example: a
                            // caption measuring 60 units comes back as 95, so the text block is 95
                            // wide and the value sits at its right edge.
                            textBlockFactory.SetValue(Control.WidthProperty, width);
                            textBlockFactory.SetValue(Control.StyleProperty, testRes);
                        }
                        else
                        {
                            var testRes = Application.Current.FindResource("Field") as Style;
                            textBlockFactory.SetValue(FrameworkElement.StyleProperty, testRes);
                        }
                    }
                    else
                    {
                        var testRes = Application.Current.FindResource("Field") as Style;
                        textBlockFactory.SetValue(FrameworkElement.StyleProperty, testRes);
                    }

                    // The first binding keeps the converter and string format picked for the field
                    // type, such as N2 for decimals.
                    textBlockFactory.SetBinding(TextBlock.TextProperty, multiBinding.Bindings[0] as Binding);
                    textBlockFactory.SetValue(Control.FontSizeProperty, 13.0);
                    dataTemplate.VisualTree = textBlockFactory;
                }
            }
            else
            {
                var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));

                // A group counts as numeric when any of its fields is int-like or decimal, and
                // then the whole combined text is right-aligned in the measured width.
                if (gridHeaderGroup.GroupTableFields.Any(x => x.Type.Contains("int")) || gridHeaderGroup.GroupTableFields.Any(x => x.Type.Contains("decimal")))
                {
                    var testRes = Application.Current.FindResource("NumericField") as Style;
                    textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                    textBlockFactory.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                    textBlockFactory.SetValue(Control.WidthProperty, width);
                    textBlockFactory.SetValue(Control.StyleProperty, testRes);
                }
                else
                {
                    var testRes = Application.Current.FindResource("Field") as Style;
                    textBlockFactory.SetValue(FrameworkElement.StyleProperty, testRes);
                }

                // The group name picks the converter parameter: Discount, Dimension or none.
                if (gridHeaderGroup.UserTableFieldApplicationFunctionality.
                    TableFieldApplicationFunctionality.Group.Contains("Discount"))
                {
                    // Discount is tested before Dimension, so a group name containing both gets
                    // the Discount parameter. Group must be non-null for Contains to run.
                    multiBinding.Converter = Application.Current.
                        FindResource("GridsHeaderGroupsConverter") as IMultiValueConverter;
                    multiBinding.ConverterParameter = "Discount";
                    textBlockFactory.SetBinding(TextBlock.TextProperty, multiBinding);
                }
                else if (gridHeaderGroup.UserTableFieldApplicationFunctionality.
                    TableFieldApplicationFunctionality.Group.Contains("Dimension"))
                {
                    multiBinding.Converter = Application.Current.
                        FindResource("GridsHeaderGroupsConverter") as IMultiValueConverter;
                    multiBinding.ConverterParameter = "Dimension";
                    textBlockFactory.SetBinding(TextBlock.TextProperty, multiBinding);
                }
                else
                {
                    // Without a parameter, the converter receives null as ConverterParameter.
                    multiBinding.Converter = Application.Current.FindResource("GridsHeaderGroupsConverter") as IMultiValueConverter;
                    textBlockFactory.SetBinding(TextBlock.TextProperty, multiBinding);
                }
                textBlockFactory.SetValue(Control.FontSizeProperty, 13.0);
                dataTemplate.VisualTree = textBlockFactory;
            }

            return dataTemplate;
        }

        /// <summary>
        /// Measures the caption as laid out with the text block's font family, style, weight,
        /// stretch and size in the current culture, left to right. FormattedText rejects a null
        /// string, so CustomizedTableFieldName must be set for every group.
        /// </summary>
        private Size MeasureString(string candidate, TextBlock textBlock)
        {
            // Example: a caption 62 units wide and 17 high returns a size of 97 by 17.
            var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize,
                Brushes.Black,
                new NumberSubstitution(),
                TextFormattingMode.Display);

            // 35 units are added to the measured text width as padding.
            return new Size(formattedText.Width + 35, formattedText.Height);
        }

        /// <summary>
        /// Shared change callback for every attached property above. It does nothing, and all
        /// reactions happen in OnPropertyChanged, which sees the same changes.
        /// </summary>
        private static void OnDependencyPropertiesPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion Methods
    }
}
