/*
 * Supplies two ComboBox bases: BaseComboBox only adds a PropertyChanged event, while
 * BaseSearchList is an editable search list. BaseSearchList stores its search settings and command
 * attached properties. When a filter or information command arrives, its OnPropertyChanged
 * override runs SetUpBaseSearchList, which sets the CanFilter and CanShowInformations flags, binds
 * Ctrl+R to the filter command and fixes the layout. While the list is loaded, typing text that
 * differs from the selected item's display text clears the selection but keeps the typed text. A
 * selection change refreshes the information command's CanExecute. The SelectionChanged handler is
 * detached on Unloaded and attached again on Loaded.
 */
using ERP.Core.Interfaces;
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ZetaLongPaths;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// ComboBox that can raise PropertyChanged for its own CLR properties, in addition to its
    /// dependency property notifications.
    /// </summary>
    public class BaseComboBox : ComboBox, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseComboBox()
        {
            this.PropertyChanged += onBaseComboBoxPropertyChanged;
        }

        void onBaseComboBoxPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// With CallerMemberName, a call with no argument from a property setter passes that
        /// property's name, so NotifyPropertyChanged() inside a setter named Value raises "Value".
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// Editable search combo box whose style and template come from application resources, and
    /// whose command wiring is set up from the attached properties below.
    /// </summary>
    public class BaseSearchList : ComboBox, INotifyPropertyChangedExtension
    {
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Registered without metadata, so no callback runs on change and the value is only stored
        /// for bindings and the template to read.
        /// </summary>
        public static readonly DependencyProperty SearchPageSizeProperty =
            DependencyProperty.Register(nameof(SearchPageSize), typeof(int), typeof(BaseSearchList));

        /// <summary>
        /// How many results a search of the list asks for.
        /// </summary>
        public int SearchPageSize
        {
            get { return (int)GetValue(SearchPageSizeProperty); }
            set { SetValue(SearchPageSizeProperty, value); }
        }

        public static readonly DependencyProperty SearchUrlProperty =
            DependencyProperty.Register(nameof(SearchUrl), typeof(string), typeof(BaseSearchList));

        /// <summary>
        /// Where a search of the list is sent.
        /// </summary>
        public string SearchUrl
        {
            get { return (string)GetValue(SearchUrlProperty); }
            set { SetValue(SearchUrlProperty, value); }
        }

        public static readonly DependencyProperty ExternalSearchUrlProperty =
            DependencyProperty.Register(nameof(ExternalSearchUrl), typeof(string), typeof(BaseSearchList));

        /// <summary>
        /// Where the full search screen of the list is opened.
        /// </summary>
        public string ExternalSearchUrl
        {
            get { return (string)GetValue(ExternalSearchUrlProperty); }
            set { SetValue(ExternalSearchUrlProperty, value); }
        }

        public static readonly DependencyProperty AllowRawValueProperty =
            DependencyProperty.Register(nameof(AllowRawValue), typeof(bool), typeof(BaseSearchList));

        /// <summary>
        /// Whether a typed value that matches no result is kept.
        /// </summary>
        public bool AllowRawValue
        {
            get { return (bool)GetValue(AllowRawValueProperty); }
            set { SetValue(AllowRawValueProperty, value); }
        }

        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.Register(nameof(Key), typeof(string), typeof(BaseSearchList));

        /// <summary>
        /// The member of a result that is its value.
        /// </summary>
        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(object), typeof(BaseSearchList));

        /// <summary>
        /// The caption shown with the list.
        /// </summary>
        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// The callback given in this metadata has an empty body, so the reaction to these values
        /// comes from the OnPropertyChanged override, which matches them by their registered names.
        /// </summary>
        public static readonly DependencyProperty FilterCommand =
            DependencyProperty.RegisterAttached("FilterCommand", typeof(DelegateCommand), typeof(BaseSearchList), new PropertyMetadata(OnBaseSearchListPropertyChanged));

        public static readonly DependencyProperty FilterCommandParameter =
            DependencyProperty.RegisterAttached("FilterCommandParameter", typeof(object), typeof(BaseSearchList), new PropertyMetadata(OnBaseSearchListPropertyChanged));

        public static readonly DependencyProperty ShowDialogCommand =
            DependencyProperty.RegisterAttached("ShowDialogCommand", typeof(DelegateCommand), typeof(BaseSearchList), new PropertyMetadata(OnBaseSearchListPropertyChanged));

        public static readonly DependencyProperty ShowDialogCommandParameter =
            DependencyProperty.RegisterAttached("ShowDialogCommandParameter", typeof(object), typeof(BaseSearchList), new PropertyMetadata(OnBaseSearchListPropertyChanged));

        /// <summary>
        /// Propriete attachée booléenne et PropertyChanged du composant.
        /// </summary>
        public static readonly DependencyProperty CanShowInformations =
            DependencyProperty.RegisterAttached("CanShowInformations", typeof(bool), typeof(BaseSearchList), new PropertyMetadata(false, OnBaseSearchListPropertyChanged));

        /// <summary>
        /// CanFilter and CanShowInformations default to false and, in this class, are written only
        /// by SetUpBaseSearchList. Their getters are public and their setters private, so outside
        /// code can read them but not set them.
        /// </summary>
        public static readonly DependencyProperty CanFilter =
            DependencyProperty.RegisterAttached("CanFilter", typeof(bool), typeof(BaseSearchList), new PropertyMetadata(false, OnBaseSearchListPropertyChanged));

        /// <summary>
        /// Propriete attachée et PropertyChanged du composant.
        /// </summary>
        public static readonly DependencyProperty ShowInformationsCommand =
            DependencyProperty.RegisterAttached("ShowInformationsCommand", typeof(DelegateCommand), typeof(BaseSearchList), new PropertyMetadata(OnBaseSearchListPropertyChanged));

        /// <summary>
        /// Propriete attachée booléenneet PropertyChanged du composant.
        /// </summary>
        private static readonly DependencyProperty SetUp = DependencyProperty.RegisterAttached("SetUp", typeof(bool), typeof(BaseSearchList), new PropertyMetadata(OnBaseSearchListPropertyChanged));

        /// <summary>
        /// These attributes limit where a designer offers this attached property to BaseSearchList
        /// elements themselves, not their children.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(BaseSearchList))]
        public static DelegateCommand GetFilterCommand(BaseSearchList baseSearchList)
        {
            return (DelegateCommand)baseSearchList.GetValue(FilterCommand);
        }
        public static void SetFilterCommand(BaseSearchList baseSearchList, DelegateCommand value)
        {
            baseSearchList.SetValue(FilterCommand, value);
        }
        public static object GetFilterCommandParameter(BaseSearchList baseSearchList)
        {
            return baseSearchList.GetValue(FilterCommandParameter);
        }
        public static void SetFilterCommandParameter(BaseSearchList baseSearchList, object value)
        {
            baseSearchList.SetValue(FilterCommandParameter, value);
        }
        public static DelegateCommand GetShowDialogCommand(BaseSearchList baseSearchList)
        {
            return (DelegateCommand)baseSearchList.GetValue(ShowDialogCommand);
        }
        public static void SetShowDialogCommand(BaseSearchList baseSearchList, DelegateCommand value)
        {
            baseSearchList.SetValue(ShowDialogCommand, value);
        }
        public static object GetShowDialogCommandParameter(BaseSearchList baseSearchList)
        {
            return baseSearchList.GetValue(ShowDialogCommandParameter);
        }
        public static void SetShowDialogCommandParameter(BaseSearchList baseSearchList, object value)
        {
            baseSearchList.SetValue(ShowDialogCommandParameter, value);
        }

        public static bool GetCanShowInformations(BaseSearchList baseSearchList)
        {
            return (bool)baseSearchList.GetValue(CanShowInformations);
        }

        private static void _setCanShowInformations(BaseSearchList baseSearchList, bool value)
        {
            baseSearchList.SetValue(CanShowInformations, value);
        }

        /// <summary>
        /// Getter et setter CanFilter permettant de définir si la combobox peut éxecuter ShowFilterView.
        /// </summary>
        public static bool GetCanFilter(BaseSearchList baseSearchList)
        {
            return (bool)baseSearchList.GetValue(CanFilter);
        }
        private static void _setCanFilter(BaseSearchList baseSearchList, bool value)
        {
            baseSearchList.SetValue(CanFilter, value);
        }

        /// <summary>
        /// Getter et setter ShowInformationsCommand utile lors de l'actualisation d'un BaseSearchList en cas de changement 
        /// de viewModel parent dans le DataContext.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(BaseSearchList))]
        public static DelegateCommand GetShowInformationsCommand(BaseSearchList baseSearchList)
        {
            return (DelegateCommand)baseSearchList.GetValue(ShowInformationsCommand);
        }
        public static void SetShowInformationsCommand(BaseSearchList baseSearchList, DelegateCommand value)
        {
            baseSearchList.SetValue(ShowInformationsCommand, value);
        }

        /// <summary>
        /// Getter et setter SetUp utile dans la méthode PropertyChanged attachée au BaseSearchList pour setter automatiquement les ICommands 
        /// ShowInformationsCommand, FilterCommand lors du changement du modèle du DataContext.
        /// </summary>
        /// <param name="baseSearchList"></param>
        /// <returns></returns>
        public static bool GetSetUp(BaseSearchList baseSearchList)
        {
            return (bool)baseSearchList.GetValue(SetUp);
        }
        public static void SetSetUp(BaseSearchList baseSearchList, bool value)
        {
            baseSearchList.SetValue(SetUp, value);
        }


        private static void OnBaseSearchListPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs for every dependency property change, including the attached command properties
        /// stored on this instance.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Setup runs when a filter command and its parameter are both non-null, or when an
            // information command is present, and only while SetUp is false. For example, setting
            // FilterCommand alone leaves nothing done until FilterCommandParameter is also set.
            if ((e.Property.Name == "FilterCommand" || e.Property.Name == "FilterCommandParameter" || e.Property.Name == "ShowInformationsCommand") &&
                ((GetFilterCommand(this) != null && GetFilterCommandParameter(this) != null) || GetShowInformationsCommand(this) != null) && !GetSetUp(this))
            {
                SetUpBaseSearchList(this);
            }
        }

        /// <summary>
        /// SetUp starts false, so the first qualifying command assignment triggers
        /// SetUpBaseSearchList.
        /// </summary>
        public BaseSearchList() : base()
        {
            SetSetUp(this, false);
            // FindResource throws if the key is missing; the "as" cast yields null if the resource
            // has a different type.
            this.Style = Application.Current.FindResource("GroupBoxComboBox") as Style;
            this.Template = Application.Current.FindResource("BaseSearchListTemplate") as ControlTemplate;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Turning off prefix auto-selection leaves the typed text as raw search input instead
            // of jumping to a matching item.
            this.IsTextSearchEnabled = false;
            // ComboBox has no TextChanged event of its own, so this listens for the routed
            // TextChanged that bubbles up from the template's editable text box.
            this.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnBaseSearchListTextChanged));
            this.SelectionChanged += OnBaseSearchListSelectionChanged;
            this.Unloaded += OnBaseSearchListUnloaded;
            this.Loaded += OnBaseSearchListLoaded;
        }

        /// <summary>
        /// Removing before adding leaves exactly one subscription. On first load the constructor
        /// has already subscribed; after a reload, Unloaded has removed it.
        /// </summary>
        private void OnBaseSearchListLoaded(object sender, RoutedEventArgs e)
        {
            this.SelectionChanged -= OnBaseSearchListSelectionChanged;
            this.SelectionChanged += OnBaseSearchListSelectionChanged;
        }

        /// <summary>
        /// Detects when the user edits away from the selected item's text and turns that into a
        /// free-text search with no selection.
        /// </summary>
        private void OnBaseSearchListTextChanged(object sender, TextChangedEventArgs e)
        {

            if (this.IsLoaded && (sender as BaseSearchList).SelectedItem != null)
            {
                string displayMemberPath = (sender as BaseSearchList).DisplayMemberPath;
              

                // A dotted DisplayMemberPath is followed one property at a time. For example,
                // "Customer.Name" reads item.Customer, then that object's Name.
                string[] displayMemberPathArray = displayMemberPath.Split('.');

                object item = (sender as BaseSearchList).SelectedItem;

                object result = null;
                // Without a display path, ComboBox shows the item's ToString, so the comparison
                // uses the same value.
                if (displayMemberPath.IsNullOrEmpty())
                {
                    result = item.ToString();
                }
                else
                {
                    // Each step replaces item with the value just read, so the last result is the
                    // leaf property's value.
                    foreach (string str in displayMemberPathArray)
                    {
                        result = item.GetType().GetProperty(str).GetValue(item);
                        item = result;
                    }
                }

                // Example: the selected item displays "Acme" and the user types to get "Acmex".
                // The texts differ, so the selection is cleared.
                if ((sender as BaseSearchList).Text != (result?.ToString() ?? string.Empty) && (sender as BaseSearchList).Text != null)
                {
                    // The typed text is saved first because clearing SelectedItem can change Text.
                    // It is then written back so the user's input survives.
                    string newText = (sender as BaseSearchList).Text;
                    (sender as BaseSearchList).SelectedItem = null;
                    (sender as BaseSearchList).Text = newText;
                    // PART_EditableTextBox is the editable box inside the template. Moving its
                    // caret to the end of the restored text, here to 5 for "Acmex", lets typing
                    // continue where it was.
                    System.Windows.Controls.TextBox textBox = (sender as BaseSearchList).Template.FindName("PART_EditableTextBox", this) as System.Windows.Controls.TextBox;
                    textBox.CaretIndex = newText.Length;
                }
            }
        }

        /// <summary>
        /// Before the control is loaded, a lone removal or a lone addition is written back as
        /// SelectedItem, so the selection survives an unloaded period. Once loaded, the only effect
        /// is a CanExecute refresh.
        /// </summary>
        private void OnBaseSearchListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var searchListItemsSource = sender as BaseSearchList;
            if (!searchListItemsSource.IsLoaded)
            {
                // One item removed and none added means the selection was lost; the removed item
                // is set back as the selection.
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count == 1) 
                {
                    (sender as BaseSearchList).SelectedItem = e.RemovedItems[0];
                }
                else if (e.AddedItems.Count == 1 && e.RemovedItems.Count == 0)
                {
                    (sender as BaseSearchList).SelectedItem = e.AddedItems[0];
                }
            }
            else if (GetShowInformationsCommand(this) != null)
            {
                // The information command's availability depends on the current selection, so
                // bound buttons are re-evaluated after every change.
                GetShowInformationsCommand(this).RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Pairs with OnBaseSearchListLoaded, so an unloaded list reacts to no selection changes
        /// until it is loaded again.
        /// </summary>
        private void OnBaseSearchListUnloaded(object sender, RoutedEventArgs e)
        {
            this.SelectionChanged -= OnBaseSearchListSelectionChanged;
        }

        /// <summary>
        /// Méthode privée permettant de définir le style ControlTemplate et les styles de commandes globalement 
        /// pour le BaseSearchList.
        /// </summary>
        /// <param name="baseSearchList"></param>
        private void SetUpBaseSearchList(BaseSearchList baseSearchList)
        {
            // Clearing first means repeated setup never stacks more than one Ctrl+R binding.
            baseSearchList.InputBindings.Clear();
            // Both checks must pass. A null command leaves CanFilter false and adds no key
            // binding.
            if (GetFilterCommand(baseSearchList) != DependencyProperty.UnsetValue && GetFilterCommand(baseSearchList) != null)
            {
                baseSearchList.SetValue(CanFilter, true);
                // Ctrl+R runs the filter command with true as its parameter, whatever
                // FilterCommandParameter holds.
                KeyBinding FilterKeyBinding = new KeyBinding(GetFilterCommand(baseSearchList), System.Windows.Input.Key.R, ModifierKeys.Control);
                FilterKeyBinding.CommandParameter = true;
                baseSearchList.InputBindings.Add(FilterKeyBinding);
            }
            else
            {
                baseSearchList.SetValue(CanFilter, false);
            }

            // CanShowInformations simply mirrors whether an information command is present.
            if (GetShowInformationsCommand(baseSearchList) != DependencyProperty.UnsetValue && GetShowInformationsCommand(baseSearchList) != null)
            {
                baseSearchList.SetValue(CanShowInformations, true);
            }
            else
            {
                baseSearchList.SetValue(CanShowInformations, false);
            }

            // Layout is forced on every setup: stretched, bottom-aligned, with 5 units of margin
            // on the left and right and none above or below.
            baseSearchList.HorizontalAlignment = HorizontalAlignment.Stretch;
            baseSearchList.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            baseSearchList.Margin = new Thickness()
            {
                Left = 5,
                Top = 0,
                Right = 5,
                Bottom = 0
            };
        }
    }
}
