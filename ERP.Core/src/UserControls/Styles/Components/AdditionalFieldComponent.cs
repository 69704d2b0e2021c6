/*
 * Renders one additional field as a WPF control whose template is chosen from attached values set
 * on it: a type string, a binding path, a hint, and optional combo box, table functionality,
 * setting, group and dialog host values. Each time one of these values changes, OnPropertyChanged
 * checks whether a full set of values is present. If so, it loads the referenced database rows
 * into fields, records whether the field is a combo box or a search list, and rebuilds Template.
 * GetControlTemplate reads those fields and the type string to build a check box, combo box,
 * search list, one or more text boxes or a date picker, bound two-way to BindingPath on the data
 * context. The search list variant builds its view model by reflection and can open a dialog
 * through ShowDialogCommand.
 */
using ERP.Core.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Media;
using System.Reflection;
using ERP.Domain.Helpers;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Holds the database rows and flags set by OnPropertyChanged, which GetControlTemplate reads.
    /// A template is therefore only as complete as the values that had arrived when it was last
    /// built.
    /// </summary>
    public class AdditionalFieldComponent : ContentControl
    {
        /// <summary>
        /// Row loaded from TablesApplicationFunctionalities by id. Its ApplicationFunctionality
        /// name decides search list versus combo box, and its Table.EntityName names the model and
        /// entity types loaded by reflection.
        /// </summary>
        TableApplicationFunctionality _tableApplicationFunctionality;
        /// <summary>
        /// Loaded only in the first OnPropertyChanged branch, where ComboBoxId, DisplayMemberPath
        /// and SelectedValuePath are all set. The integer combo box path reads its Description when
        /// no table functionality row is loaded.
        /// </summary>
        Database.ComboBox _comboBox;
        /// <summary>
        /// Setting row whose Value is shown between the boxes of a grouped numeric field.
        /// </summary>
        Setting _setting;
        /// <summary>
        /// Both flags are only ever set to true in this class. Once a field is marked as a combo
        /// box or search list, it stays so for every later template rebuild.
        /// </summary>
        bool _isComboBox = false;

        /// <summary>
        /// Set when the loaded functionality is named "SearchList". GetControlTemplate checks it
        /// only for integer types, after the combo box branches.
        /// </summary>
        bool _isSearchList = false;

        #region Dependency Property
        /// <summary>
        /// Every value is registered as an attached property owned by DependencyObject, with a
        /// callback that does nothing. This control reacts through its OnPropertyChanged override,
        /// which sees the values only when they are set on this control itself. Inside this class,
        /// Type in an expression means this field, not System.Type.
        /// </summary>
        public static readonly DependencyProperty Type = DependencyProperty.RegisterAttached("Type", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        /// <summary>
        /// Its Count chooses between one text box (null or one entry) and one text box per entry
        /// bound through FieldsGroup[i].
        /// </summary>
        public static DependencyProperty Group = DependencyProperty.RegisterAttached("Group", typeof(IList), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        /// <summary>
        /// Path, relative to the data context, that every generated editor binds to two-way.
        /// </summary>
        public static readonly DependencyProperty BindingPath = DependencyProperty.RegisterAttached("BindingPath", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        public static readonly DependencyProperty Hint = DependencyProperty.RegisterAttached("Hint", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        /// <summary>
        /// Stored as int? but read back by parsing its text, so the getter returns the same number
        /// or null.
        /// </summary>
        public static readonly DependencyProperty TableApplicationFunctionalityId = DependencyProperty.RegisterAttached("TableApplicationFunctionalityId", typeof(int?), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        public static readonly DependencyProperty ComboBoxId = DependencyProperty.RegisterAttached("ComboBoxId", typeof(int?), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        public static readonly DependencyProperty SettingId = DependencyProperty.RegisterAttached("SettingId", typeof(int?), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        public static readonly DependencyProperty DisplayMemberPath = DependencyProperty.RegisterAttached("DisplayMemberPath", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        public static readonly DependencyProperty SelectedValuePath = DependencyProperty.RegisterAttached("SelectedValuePath", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        /// <summary>
        /// Names the DialogHost used by ShowDialog; it is also passed to the search list view model
        /// when the template is built.
        /// </summary>
        public static readonly DependencyProperty DialogHostIdentifier = DependencyProperty.RegisterAttached("DialogHostIdentifier", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));

        /// <summary>
        /// Private holder for the search list's view model, used as the Source of the search list's
        /// bindings.
        /// </summary>
        private static readonly DependencyProperty SearchListViewModel = DependencyProperty.RegisterAttached("SearchListViewModel", typeof(object), typeof(DependencyObject), new PropertyMetadata(DependencyPropertiesPropertyChanged));
        #endregion

        #region Commands
        private DelegateCommand _showDialogCommand;
        /// <summary>
        /// Created lazily once per control and then reused, so every search list template built by
        /// this control gets the same command instance.
        /// </summary>
        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                {
                    _showDialogCommand = new DelegateCommand(param => ShowDialog(param as object[]));
                }
                return _showDialogCommand;
            }
        }

        /// <summary>
        /// Expects an array whose first element is the dialog content; an element that is not a
        /// UserControl becomes null through the as cast. The method is async void, so the dialog
        /// result is discarded and exceptions cannot be caught by the command's caller.
        /// </summary>
        private async void ShowDialog(object[] param)
        {
            await DialogHost.Show(param[0] as UserControl, GetDialogHostIdentifier(this));
        }
        #endregion

        /// <summary>
        /// Does nothing; every reaction to these values happens in OnPropertyChanged.
        /// </summary>
        static void DependencyPropertiesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles each property change on this control and runs at most one of seven branches,
        /// checked in order. They are: combo box id with both paths; combo box id alone; table
        /// functionality with dialog host and both paths; table functionality with both paths;
        /// setting with group, hint, path and type; group with hint, path and type; and hint, path
        /// and type. A branch fires only when the changed property belongs to its set and the
        /// others are already non-null. For example, setting Type, Hint, then BindingPath with no
        /// Group runs the last branch on BindingPath.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "ComboBoxId" && GetDisplayMemberPath(this) != null && GetSelectedValuePath(this) != null ||
                e.Property.Name == "DisplayMemberPath" && GetComboBoxId(this) != null && GetSelectedValuePath(this) != null ||
                e.Property.Name == "SelectedValuePath" && GetDisplayMemberPath(this) != null && GetComboBoxId(this) != null)
            {
                // Uses the shared context from DatabaseContextManager, which is not disposed here.
                ErpDatabaseContainer context = DatabaseContextManager.Get();
                int? id = GetComboBoxId(this);

                if (id != null)
                {
                    _comboBox = context.ComboBoxes.Where(x => x.Id == id.Value).First();
                    _isComboBox = true;
                }

                // Assigning Template makes WPF apply the new visual tree, so each qualifying
                // change rebuilds the editor from scratch.
                Template = GetControlTemplate();
                return;
            }

            // Reached when ComboBoxId changes before both paths exist. It marks the field as a
            // combo box without loading _comboBox; a later change to either path can still reach
            // the first branch and load it.
            if (e.Property.Name == "ComboBoxId" && GetComboBoxId(this) != null)
            {
                _isComboBox = true;
                Template = GetControlTemplate();
                return;
            }


            // Needs DialogHostIdentifier as well as the id and both paths. It is checked before
            // the next branch, which tests the same values without the dialog host.
            if (e.Property.Name == "TableApplicationFunctionalityId" && GetDialogHostIdentifier(this) != null && GetDisplayMemberPath(this) != null && GetSelectedValuePath(this) != null ||
               e.Property.Name == "DisplayMemberPath" && GetDialogHostIdentifier(this) != null && GetTableApplicationFunctionalityId(this) != null && GetSelectedValuePath(this) != null ||
               e.Property.Name == "SelectedValuePath" && GetDialogHostIdentifier(this) != null && GetDisplayMemberPath(this) != null && GetTableApplicationFunctionalityId(this) != null ||
               e.Property.Name == "DialogHostIdentifier" && GetDisplayMemberPath(this) != null && GetTableApplicationFunctionalityId(this) != null && GetSelectedValuePath(this) != null)
            {
                ErpDatabaseContainer context = DatabaseContextManager.Get();
                int? id = GetTableApplicationFunctionalityId(this);

                if (id != null)
                {
                    // A missing row makes First throw before any flag or the template changes.
                    _tableApplicationFunctionality = context.TablesApplicationFunctionalities.Where(x => x.Id == id.Value).First();
                    // The functionality name is compared exactly; any other name makes the field a
                    // combo box.
                    if (_tableApplicationFunctionality.ApplicationFunctionality.Name == "SearchList")
                    {
                        _isSearchList = true;
                    }
                    else
                    {
                        _isComboBox = true;
                    }
                }

                Template = GetControlTemplate();
                return;
            }

            // Same loading as above. It runs only when DialogHostIdentifier is null, since
            // otherwise the previous branch would have matched, so a search list built from here
            // passes a null identifier to its view model.
            if (e.Property.Name == "TableApplicationFunctionalityId" && GetDisplayMemberPath(this) != null && GetSelectedValuePath(this) != null ||
                e.Property.Name == "DisplayMemberPath" && GetTableApplicationFunctionalityId(this) != null && GetSelectedValuePath(this) != null ||
                e.Property.Name == "SelectedValuePath" && GetDisplayMemberPath(this) != null && GetTableApplicationFunctionalityId(this) != null)
            {
                ErpDatabaseContainer context = DatabaseContextManager.Get();
                int? id = GetTableApplicationFunctionalityId(this);

                if (id != null)
                {
                    _tableApplicationFunctionality = context.TablesApplicationFunctionalities.Where(x => x.Id == id.Value).First();
                    if (_tableApplicationFunctionality.ApplicationFunctionality.Name == "SearchList")
                    {
                        _isSearchList = true;
                    }
                    else
                    {
                        _isComboBox = true;
                    }
                }

                Template = GetControlTemplate();
                return;
            }

            // Grouped field with a separator setting: loads the Setting row, and also the table
            // functionality row if its id is set.
            if (e.Property.Name == "Hint" && GetSettingId(this) != null && GetGroup(this) != null && GetBindingPath(this) != null && GetType(this) != null ||
                e.Property.Name == "BindingPath" && GetSettingId(this) != null && GetGroup(this) != null && GetHint(this) != null && GetType(this) != null ||
                e.Property.Name == "Type" && GetSettingId(this) != null && GetGroup(this) != null && GetHint(this) != null && GetBindingPath(this) != null ||
                e.Property.Name == "Group" && GetSettingId(this) != null && GetType(this) != null && GetHint(this) != null && GetBindingPath(this) != null ||
                e.Property.Name == "SettingId" && GetGroup(this) != null && GetType(this) != null && GetHint(this) != null && GetBindingPath(this) != null)
            {
                ErpDatabaseContainer context = DatabaseContextManager.Get();
                // The table functionality id is optional here; a null id leaves both flags as they
                // were.
                int? id = GetTableApplicationFunctionalityId(this);
                int? settingId = GetSettingId(this);

                if (settingId != null)
                {
                    _setting = context.Settings.Where(x => x.Id == settingId.Value).First();
                }

                if (id != null)
                {
                    _tableApplicationFunctionality = context.TablesApplicationFunctionalities.Where(x => x.Id == id.Value).First();
                    if (_tableApplicationFunctionality.ApplicationFunctionality.Name == "SearchList")
                    {
                        _isSearchList = true;
                    }
                    else
                    {
                        _isComboBox = true;
                    }
                }

                Template = GetControlTemplate();
                return;
            }


            // Same as the previous branch without SettingId, so _setting is not loaded here. It
            // runs only when SettingId is null, because with it set the previous branch would have
            // matched the same change.
            if (e.Property.Name == "Hint" && GetGroup(this) != null && GetBindingPath(this) != null && GetType(this) != null ||
               e.Property.Name == "BindingPath" && GetGroup(this) != null && GetHint(this) != null && GetType(this) != null ||
               e.Property.Name == "Type" && GetGroup(this) != null && GetHint(this) != null && GetBindingPath(this) != null ||
               e.Property.Name == "Group" && GetType(this) != null && GetHint(this) != null && GetBindingPath(this) != null)
            {
                ErpDatabaseContainer context = DatabaseContextManager.Get();
                int? id = GetTableApplicationFunctionalityId(this);

                if (id != null)
                {
                    _tableApplicationFunctionality = context.TablesApplicationFunctionalities.Where(x => x.Id == id.Value).First();
                    if (_tableApplicationFunctionality.ApplicationFunctionality.Name == "SearchList")
                    {
                        _isSearchList = true;
                    }
                    else
                    {
                        _isComboBox = true;
                    }
                }

                Template = GetControlTemplate();
                return;
            }


            // Minimal set for a plain field. It runs only when Group is null, since otherwise the
            // previous branch would have matched.
            if (e.Property.Name == "Hint" && GetBindingPath(this) != null && GetType(this) != null ||
               e.Property.Name == "BindingPath" && GetHint(this) != null && GetType(this) != null ||
               e.Property.Name == "Type" && GetHint(this) != null && GetBindingPath(this) != null)
            {
                ErpDatabaseContainer context = DatabaseContextManager.Get();
                int? id = GetTableApplicationFunctionalityId(this);

                if (id != null)
                {
                    _tableApplicationFunctionality = context.TablesApplicationFunctionalities.Where(x => x.Id == id.Value).First();
                    if (_tableApplicationFunctionality.ApplicationFunctionality.Name == "SearchList")
                    {
                        _isSearchList = true;
                    }
                    else
                    {
                        _isComboBox = true;
                    }
                }

                Template = GetControlTemplate();
                return;
            }
        }

        /// <summary>
        /// Builds a fresh ControlTemplate from the current attached values and fields; the first
        /// matching type test wins. Tests use Contains, so "bigint" matches "int" and "datetime"
        /// matches the date branch. A null type, or one matching no branch, yields a template with
        /// no visual tree, which shows nothing.
        /// </summary>
        private ControlTemplate GetControlTemplate()
        {
            ControlTemplate template = new ControlTemplate();
            if (GetType(this) == null)
            {
                return template;
            }
            if (GetType(this).Contains("bit"))
            {
                // Check box and label share the single cell of a Grid without rows or columns; the
                // right and left alignments keep them apart.
                FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
                FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));

                // FindResource throws if the key is missing from the application resources, as do
                // the later lookups of other styles.
                Style checkBoxStyle = Application.Current.FindResource("PopupCheckBox") as Style;

                checkBox.SetValue(StyleProperty, checkBoxStyle);
                // The binding has no Source, so it resolves against the data context the
                // template's elements inherit from this control.
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });
                checkBox.SetValue(HintAssist.HintProperty, GetHint(this));
                checkBox.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                // This assignment is replaced by the grid further down, which holds the check box
                // as a child.
                template.VisualTree = checkBox;

                FrameworkElementFactory label = new FrameworkElementFactory(typeof(Label));

                Style labelStyle = Application.Current.FindResource("CheckBoxLabel") as Style;
                label.SetValue(FrameworkElement.MarginProperty, new Thickness
                {
                    Left = 0,
                    Top = 5,
                    Right = 5,
                    Bottom = 0
                });
                label.SetValue(Label.ContentProperty, GetHint(this));

                label.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);

                grid.SetValue(FrameworkElement.MarginProperty, new Thickness
                {
                    Left = 0,
                    Top = 10,
                    Right = 0,
                    Bottom = 0
                });
                grid.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);

                grid.AppendChild(checkBox);
                grid.AppendChild(label);
                template.VisualTree = grid;
            }
            else if (GetType(this).Contains("int") && _isComboBox)
            {
                // Integer combo box: items come from a view model built either from the table
                // functionality row or from the _comboBox row.
                FrameworkElementFactory comboBox = new FrameworkElementFactory(typeof(System.Windows.Controls.ComboBox));
                Style comboBoxStyle = Application.Current.FindResource("GroupBoxComboBox") as Style;

                comboBox.SetValue(StyleProperty, comboBoxStyle);
                comboBox.SetValue(MarginProperty, new Thickness
                {
                    Left = 5,
                    Top = -2,
                    Right = 5,
                    Bottom = 0
                });

                // dynamic lets the reflected view model and its list be passed on without
                // compile-time types.
                dynamic dynamicViewModel, modelList;

                // A table functionality row takes precedence over a combo box row when both are
                // loaded.
                if (_tableApplicationFunctionality != null)
                {
                    // Type names are built from the table's EntityName. For an EntityName of
                    // Customer, this loads ERP.Core.Models.CustomerModel and
                    // ERP.Database.Customer.
                    var modelType = Domain.Utilities.Reflection.CachedLoader.LoadType("ERP.Core.Models." + _tableApplicationFunctionality.Table.EntityName + "Model", "ERP.Core");
                    var entityType = Domain.Utilities.Reflection.CachedLoader.LoadType("ERP.Database." + _tableApplicationFunctionality.Table.EntityName, "ERP.Database");

                    // System.Type is spelled out because, inside this class, Type in an expression
                    // names the dependency property field.
                    var viewModelGenericType = System.Type.GetType("ERP.Core.ViewModels.ApplicationFunctionalityViewModel`2, ERP.Core");

                    // Invokes the static Build method of ApplicationFunctionalityViewModel, closed
                    // over the model and entity types, passing the row and three nulls. The result
                    // must expose a DynamicViewModel property.
                    var cell = Domain.Utilities.Reflection.CachedLoader.LoadMethod(viewModelGenericType.MakeGenericType(modelType, entityType), "Build", new Type[] { typeof(TableApplicationFunctionality), typeof(List<object>), typeof(List<Type>), typeof(ERP.Domain.Delegates.UnauthorizedAccessCallback) }).Invoke(null, new object[] { _tableApplicationFunctionality, null, null, null });

                    dynamicViewModel = cell.GetType().GetProperty("DynamicViewModel").GetValue(cell);
                }
                else
                {
                    Type type = System.Type.GetType("ERP.Core.ViewModels.ComboBoxItemsListViewModel, ERP.Core");
                    // Requires _comboBox to be loaded; the view model is created from its
                    // Description and the member name "Name".
                    dynamicViewModel = Activator.CreateInstance(type, _comboBox.Description, "Name");
                }

                // Both view model sources must expose ModelsList, which becomes the items source
                // as a fixed value, not a binding.
                modelList = dynamicViewModel.GetType().GetProperty("ModelsList").GetValue(dynamicViewModel);

                comboBox.SetValue(ItemsControl.ItemsSourceProperty, modelList);

                // SelectedValuePath picks which member of each item is written to BindingPath, and
                // DisplayMemberPath picks what the user sees.
                comboBox.SetValue(Selector.SelectedValuePathProperty, GetSelectedValuePath(this));
                comboBox.SetValue(ItemsControl.DisplayMemberPathProperty, GetDisplayMemberPath(this));
                comboBox.SetBinding(Selector.SelectedValueProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });

                comboBox.SetValue(HintAssist.HintProperty, GetHint(this));

                template.VisualTree = comboBox;
            }
            else if ((GetType(this).Contains("char") || GetType(this).Contains("varchar")) && _isComboBox)
            {
                // Text combo box: items are read directly from ComboBoxItems, regardless of which
                // OnPropertyChanged branch set _isComboBox.
                FrameworkElementFactory comboBox = new FrameworkElementFactory(typeof(System.Windows.Controls.ComboBox));
                Style comboBoxStyle = Application.Current.FindResource("GroupBoxComboBox") as Style;

                comboBox.SetValue(StyleProperty, comboBoxStyle);
                comboBox.SetValue(MarginProperty, new Thickness
                {
                    Left = 5,
                    Top = -2,
                    Right = 5,
                    Bottom = 0
                });

                // A separate context is opened and disposed here. AsNoTracking and ToList load the
                // items fully before disposal, so the list stays usable after the block.
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A missing ComboBoxId becomes 0, which selects only items whose ComboBoxId is
                    // 0.
                    int comboBoxId = GetComboBoxId(this).GetValueOrDefault();

                    List<Database.ComboBoxItem> items = context.ComboBoxItems.Where(x => x.ComboBoxId == comboBoxId && !x.IsDeleted).OrderBy(x => x.SortIndex).AsNoTracking().ToList();

                    comboBox.SetValue(ItemsControl.ItemsSourceProperty, items);

                    // The item's Name is stored in the bound value, while NameResourceKey is what
                    // the list displays.
                    comboBox.SetValue(Selector.SelectedValuePathProperty, "Name");
                    comboBox.SetValue(ItemsControl.DisplayMemberPathProperty, "NameResourceKey");
                    comboBox.SetBinding(Selector.SelectedValueProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });

                    comboBox.SetValue(HintAssist.HintProperty, GetHint(this));

                    template.VisualTree = comboBox;
                }
            }
            else if (GetType(this).Contains("int") && GetTableApplicationFunctionalityId(this) != null && GetDialogHostIdentifier(this) != null && GetSelectedValuePath(this) != null && GetDisplayMemberPath(this) != null && _isSearchList
                ||
                GetType(this).Contains("int") && _isSearchList)
            {
                // The condition reduces to an integer type with _isSearchList set, because the
                // second alternative is contained in the first. It needs
                // _tableApplicationFunctionality, which is always loaded before _isSearchList is
                // set.
                FrameworkElementFactory searchList = new FrameworkElementFactory(typeof(BaseSearchList));

                searchList.SetValue(MarginProperty, new Thickness
                {
                    Left = 5,
                    Top = -2,
                    Right = 5,
                    Bottom = 0
                });
                // The wrapping grid's negative top and bottom margins, 7 and 4 units, make the
                // search list take less vertical space than its own size.
                FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
                grid.SetValue(Grid.MarginProperty, new Thickness
                {
                    Left = 0,
                    Top = -7,
                    Right = 0,
                    Bottom = -4
                });

                var modelType = Domain.Utilities.Reflection.CachedLoader.LoadType("ERP.Core.Models." + _tableApplicationFunctionality.Table.EntityName + "Model", "ERP.Core");
                var entityType = Domain.Utilities.Reflection.CachedLoader.LoadType("ERP.Database." + _tableApplicationFunctionality.Table.EntityName, "ERP.Database");

                var viewModelGenericType = System.Type.GetType("ERP.Core.ViewModels.ApplicationFunctionalityViewModel`2, ERP.Core");

                dynamic currentTargetModel;

                // Reads the current value at BindingPath from the data context once, when the
                // template is built; later changes of that value do not rebuild the model.
                var tableValue = DependencyObjectHelper.GetDataContextPropertyValueFromPath(this.DataContext, GetBindingPath(this));

                if (tableValue != null)
                {
                    var dbContext = DatabaseContextManager.Get();

                    var dbset = dbContext.Set(entityType);

                    // The stored value is parsed as an integer id and looked up by its Id column;
                    // int.Parse throws if the value's text is not an integer.
                    var tableModel = Domain.Utilities.Reflection.QueryableMethods.FirstOrDefault<BaseEntity>((IQueryable)dbset, "Id", int.Parse(tableValue.ToString()));

                    // The model type must have a constructor taking one argument; with no current
                    // value, it is built with null.
                    currentTargetModel = Activator.CreateInstance(modelType, tableModel);
                }
                else
                {
                    currentTargetModel = Activator.CreateInstance(modelType, new object[] { null });
                }


                // BuildContentPresenter receives the target model, true and the dialog host
                // identifier, in that order. The returned cell also becomes the dialog content
                // handed to ShowDialogCommand.
                var cell = Domain.Utilities.Reflection.CachedLoader.LoadMethod(viewModelGenericType.MakeGenericType(modelType, entityType), "BuildContentPresenter", new Type[] { typeof(TableApplicationFunctionality), typeof(List<object>), typeof(List<Type>), typeof(ERP.Domain.Delegates.UnauthorizedAccessCallback) }).Invoke(null, new object[] { _tableApplicationFunctionality, new List<object>()
                {
                    currentTargetModel,
                    true,
                    GetDialogHostIdentifier(this)
                }, null, null });

                // The view model is reached through the cell's DataContext and then its
                // DynamicViewModel property.
                var dynamicViewModelObj = cell.GetType().GetProperty("DataContext").GetValue(cell);

                var componentViewModel = dynamicViewModelObj.GetType().GetProperty("DynamicViewModel").GetValue(dynamicViewModelObj);

                // Stored on this control so the bindings below can use it as their Source.
                SetSearchListViewModel(this, componentViewModel);

                // The name lets FilterCommandParameter bind by ElementName to the search list
                // itself.
                searchList.Name = "baseSearchList";
                // ViewCommand and FilterCommand are read from the view model by reflection. If
                // either property is missing, GetProperty returns null and the GetValue call
                // throws.
                searchList.SetValue(BaseSearchList.ShowInformationsCommand, GetSearchListViewModel(this).GetType().GetProperty("ViewCommand").GetValue(GetSearchListViewModel(this)));
                searchList.SetValue(BaseSearchList.FilterCommand, GetSearchListViewModel(this).GetType().GetProperty("FilterCommand").GetValue(GetSearchListViewModel(this)));
                searchList.SetValue(BaseSearchList.FilterCommandParameter, new Binding { ElementName = "baseSearchList" });
                // Opening a dialog shows the cell built above in the DialogHost named by
                // DialogHostIdentifier at the time of the call.
                searchList.SetValue(BaseSearchList.ShowDialogCommand, ShowDialogCommand);
                searchList.SetValue(BaseSearchList.ShowDialogCommandParameter, new object[]
                {
                    cell
                });
                searchList.SetValue(Selector.SelectedValuePathProperty, GetSelectedValuePath(this));
                searchList.SetValue(ItemsControl.DisplayMemberPathProperty, GetDisplayMemberPath(this));
                // SelectedValue is bound to the data context, while ItemsSource, SelectedItem and
                // Text are bound to the view model. The search list thus links the edited record
                // to the view model's selection and filter.
                searchList.SetBinding(Selector.SelectedValueProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });
                searchList.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = GetSearchListViewModel(this), Path = new PropertyPath("ModelsList"), Mode = BindingMode.TwoWay });
                searchList.SetBinding(Selector.SelectedItemProperty, new Binding { Source = GetSearchListViewModel(this), Path = new PropertyPath("SelectedModel"), Mode = BindingMode.TwoWay });
                // PropertyChanged updates MixedFilterString on every keystroke instead of when
                // focus is lost.
                searchList.SetBinding(System.Windows.Controls.ComboBox.TextProperty, new Binding { Source = GetSearchListViewModel(this), Path = new PropertyPath("MixedFilterString"), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

                searchList.SetValue(HintAssist.HintProperty, GetHint(this));

                grid.AppendChild(searchList);

                template.VisualTree = grid;
            }
            else if (GetType(this).Contains("int") || GetType(this).Contains("decimal"))
            {
                // A null Group, or one with a single entry, gives a single text box bound directly
                // to BindingPath.
                if (GetGroup(this) == null || GetGroup(this).Count == 1)
                {
                    FrameworkElementFactory searchListTextBox = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBox));

                    Style textBoxStyle = null;

                    if (GetType(this).Contains("int"))
                    {
                        textBoxStyle = Application.Current.FindResource("AdditionalFieldIntNumberGroupBoxField") as Style;
                        searchListTextBox.SetValue(StyleProperty, textBoxStyle);
                    }
                    else
                    {
                        // Only the decimal places count from the type string is used. Null falls
                        // back to 2, so a missing count gives "N2" and 3 gives "N3". The result is
                        // parsed into a CustomStringFormat member, which must exist or Enum.Parse
                        // throws.
                        AdditionalFieldDefinitionModel.GetFieldInfos(GetType(this), out _, out _, out int? decimalNumbers);
                        textBoxStyle = Application.Current.FindResource("GroupBoxField") as Style;

                        searchListTextBox.SetValue(StyleProperty, textBoxStyle);
                        // Decimal boxes select all their text on each focus and align it to the
                        // right.
                        searchListTextBox.SetValue(TextBox.SelectAllModeProperty, SelectAllMode.OnEveryFocus);
                        searchListTextBox.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                        searchListTextBox.SetValue(TextBox.StringFormatProperty, Enum.Parse(typeof(CustomStringFormat), $"N{(decimalNumbers == null ? 2 : decimalNumbers)}"));
                    }

                    searchListTextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });

                    searchListTextBox.SetValue(HintAssist.HintProperty, GetHint(this));

                    template.VisualTree = searchListTextBox;
                }
                else
                {
                    // Grouped numeric field: one text box per Group entry, 60 units wide, laid out
                    // left to right in a DockPanel, with the hint shown once in a small grey
                    // TextBlock.
                    FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
                    FrameworkElementFactory dockPanel = new FrameworkElementFactory(typeof(DockPanel));
                    // An empty but non-null Group skips the loop and leaves an empty dock panel in
                    // the grid.
                    for (int i = 0; i < GetGroup(this).Count; i++)
                    {
                        if (i == 0)
                        {
                            // The label and the dock panel share the grid's single cell; the label
                            // is top-aligned within it.
                            FrameworkElementFactory FieldLabel = new FrameworkElementFactory(typeof(TextBlock));
                            Thickness FieldLabelMargin = new Thickness(5, 1, 0, 0);
                            FieldLabel.SetValue(MarginProperty, FieldLabelMargin);
                            FieldLabel.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
                            FieldLabel.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                            FieldLabel.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Left);
                            FieldLabel.SetValue(TextBlock.FontSizeProperty, 10.0);
                            FieldLabel.SetValue(TextBlock.ForegroundProperty, (new BrushConverter()).ConvertFromString("#8D8D8D"));
                            FieldLabel.SetValue(TextBlock.TextProperty, GetHint(this));

                            grid.AppendChild(FieldLabel);
                        }

                        FrameworkElementFactory searchListTextBox = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBox));

                        Style textBoxStyle = null;

                        if (GetType(this).Contains("int"))
                        {
                            textBoxStyle = Application.Current.FindResource("AdditionalFieldIntNumberGroupBoxField") as Style;
                        }
                        else
                        {
                            textBoxStyle = Application.Current.FindResource("NumberGroupBoxField") as Style;
                        }

                        searchListTextBox.SetValue(WidthProperty, 60.0);
                        searchListTextBox.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                        searchListTextBox.SetValue(StyleProperty, textBoxStyle);
                        // Each box binds to the matching element of the data context's
                        // FieldsGroup. With BindingPath Value and three entries, the paths are
                        // FieldsGroup[0].Value, FieldsGroup[1].Value and FieldsGroup[2].Value. The
                        // Group list sets only the count; its items are not read.
                        searchListTextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding { Path = new PropertyPath("FieldsGroup[" + i.ToString() + "]." + GetBindingPath(this)), Mode = BindingMode.TwoWay });
                        searchListTextBox.SetValue(DockPanel.DockProperty, Dock.Left);
                        dockPanel.AppendChild(searchListTextBox);

                        // Separators go only between boxes, so n entries give n - 1 separators:
                        // two for three boxes.
                        if (i != GetGroup(this).Count - 1)
                        {
                            FrameworkElementFactory separator = new FrameworkElementFactory(typeof(TextBlock));
                            Thickness SeparatorMargin = new Thickness(0, 10, 0, 0);
                            separator.SetValue(MarginProperty, SeparatorMargin);
                            separator.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                            separator.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                            separator.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
                            separator.SetValue(TextBlock.FontSizeProperty, 13.0);
                            // This reads _setting, which is loaded only by the branch that
                            // requires SettingId. Without it, the separator has no text.
                            separator.SetValue(TextBlock.TextProperty, _setting?.Value);
                            separator.SetValue(DockPanel.DockProperty, Dock.Left);
                            dockPanel.AppendChild(separator);

                        }
                    }

                    // With LastChildFill off, the last box keeps its width of 60 instead of
                    // stretching over the remaining space.
                    dockPanel.SetValue(DockPanel.LastChildFillProperty, false);

                    grid.AppendChild(dockPanel);
                    template.VisualTree = grid;
                }


            }
            else if (GetType(this).Contains("char") || GetType(this).Contains("varchar"))
            {
                // Plain text field for char and varchar types that were not marked as combo boxes.
                FrameworkElementFactory searchListTextBox = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBox));

                Style textBoxStyle = Application.Current.FindResource("GroupBoxField") as Style;

                searchListTextBox.SetValue(StyleProperty, textBoxStyle);
                searchListTextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });

                searchListTextBox.SetValue(HintAssist.HintProperty, GetHint(this));

                template.VisualTree = searchListTextBox;
            }
            else if (GetType(this).Contains("datetime") || GetType(this).Contains("date") || GetType(this).Contains("time"))
            {
                // Any type string containing date or time binds to SelectedDate, so a time-only
                // type is also edited with a date picker.
                FrameworkElementFactory expirationDatePicker = new FrameworkElementFactory(typeof(DatePicker));

                Style datePickerStyle = Application.Current.FindResource("GroupBoxDatePicker") as Style;

                expirationDatePicker.SetValue(StyleProperty, datePickerStyle);
                expirationDatePicker.SetBinding(System.Windows.Controls.DatePicker.SelectedDateProperty, new Binding { Path = new PropertyPath(GetBindingPath(this)), Mode = BindingMode.TwoWay });

                expirationDatePicker.SetValue(HintAssist.HintProperty, GetHint(this));

                Thickness additionalfieldMargin = new Thickness
                {
                    Left = 5,
                    Top = 0,
                    Right = 5,
                    Bottom = 0
                };

                expirationDatePicker.SetValue(MarginProperty, additionalfieldMargin);

                template.VisualTree = expirationDatePicker;
            }

            return template;
        }

        #region Get and Set methods

        /// <summary>
        /// These attributes only affect which elements design tools list this attached property
        /// for.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
        public static string GetType(DependencyObject @object)
        {
            if (@object.GetValue(Type) != null)
            {
                return @object.GetValue(Type).ToString();
            }
            else
            {
                return null;
            }
        }

        public static void SetType(DependencyObject @object, string value)
        {
            @object.SetValue(Type, value);
        }

        /// <summary>
        /// The as cast returns null for a value that is not an IList, which GetControlTemplate
        /// treats like a missing group.
        /// </summary>
        public static IList GetGroup(DependencyObject @object)
        {
            if (@object.GetValue(Group) != null)
            {
                return @object.GetValue(Group) as IList;
            }
            else
            {
                return null;
            }
        }

        public static void SetGroup(DependencyObject @object, IList value)
        {
            @object.SetValue(Group, value);
        }

        public static string GetHint(DependencyObject @object)
        {
            if (@object.GetValue(Hint) != null)
            {
                return @object.GetValue(Hint).ToString();
            }
            else
            {
                return null;
            }
        }

        public static void SetHint(DependencyObject @object, string value)
        {
            @object.SetValue(Hint, value);
        }

        /// <summary>
        /// Parses the stored value's text back to int; a stored null gives null.
        /// </summary>
        public static int? GetTableApplicationFunctionalityId(DependencyObject @object)
        {
            if (@object.GetValue(TableApplicationFunctionalityId) != null)
            {
                return int.Parse(@object.GetValue(TableApplicationFunctionalityId).ToString());
            }
            else
            {
                return null;
            }
        }

        public static void SetTableApplicationFunctionalityId(DependencyObject @object, int? value)
        {
            @object.SetValue(TableApplicationFunctionalityId, value);
        }

        public static int? GetComboBoxId(DependencyObject @object)
        {
            if (@object.GetValue(ComboBoxId) != null)
            {
                return int.Parse(@object.GetValue(ComboBoxId).ToString());
            }
            else
            {
                return null;
            }
        }

        public static void SetComboBoxId(DependencyObject @object, int? value)
        {
            @object.SetValue(ComboBoxId, value);
        }

        public static int? GetSettingId(DependencyObject @object)
        {
            if (@object.GetValue(SettingId) != null)
            {
                return int.Parse(@object.GetValue(SettingId).ToString());
            }
            else
            {
                return null;
            }
        }

        public static void SetSettingId(DependencyObject @object, int? value)
        {
            @object.SetValue(SettingId, value);
        }

        /// <summary>
        /// Returns null when unset, which the branches in OnPropertyChanged treat as not yet
        /// provided.
        /// </summary>
        public static string GetBindingPath(DependencyObject @object)
        {
            if (@object.GetValue(BindingPath) != null)
            {
                return @object.GetValue(BindingPath).ToString();
            }
            else
            {
                return null;
            }
        }

        public static void SetBindingPath(DependencyObject @object, string value)
        {
            @object.SetValue(BindingPath, value);
        }

        public static string GetDisplayMemberPath(DependencyObject @object)
        {
            if (@object.GetValue(DisplayMemberPath) != null)
            {
                return @object.GetValue(DisplayMemberPath).ToString();
            }
            else
            {
                return null;
            }
        }

        public static void SetDisplayMemberPath(DependencyObject @object, string value)
        {
            @object.SetValue(DisplayMemberPath, value);
        }

        public static string GetSelectedValuePath(DependencyObject @object)
        {
            if (@object.GetValue(SelectedValuePath) != null)
            {
                return @object.GetValue(SelectedValuePath).ToString();
            }
            else
            {
                return null;
            }
        }

        public static void SetSelectedValuePath(DependencyObject @object, string value)
        {
            @object.SetValue(SelectedValuePath, value);
        }

        public static string GetDialogHostIdentifier(DependencyObject @object)
        {
            if (@object.GetValue(DialogHostIdentifier) != null)
            {
                return @object.GetValue(DialogHostIdentifier).ToString();
            }
            else
            {
                return null;
            }
        }

        public static void SetDialogHostIdentifier(DependencyObject @object, string value)
        {
            @object.SetValue(DialogHostIdentifier, value);
        }

        /// <summary>
        /// Returns the stored object unchanged, or null before a search list template has been
        /// built.
        /// </summary>
        public static object GetSearchListViewModel(DependencyObject @object)
        {
            return @object.GetValue(SearchListViewModel);
        }

        public static void SetSearchListViewModel(DependencyObject @object, object value)
        {
            @object.SetValue(SearchListViewModel, value);
        }
        #endregion
    }
}
