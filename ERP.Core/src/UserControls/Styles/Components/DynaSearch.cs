using ERP.Core.Interfaces;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Classe de combobox pour recherches, utilisée en général dans les vues de type liste.
    /// Comprend la recherche, la liste filtrée, le filtre et les informations du modèle sélectionné
    /// 
    /// SelectedItem pour combobox
    /// SelectedModel pour les VM
    /// SelectedValue pour la valeur de la clé primaire
    /// le but de DynaSearch est de mettre à jour le model, si le SelectedModel change mettre à jour la SelectedValue
    /// </summary>
    public class DynaSearch : System.Windows.Controls.TextBox
    {
        /// <summary>
        /// Le modåle sÕlectionnÕ d'une liste
        /// </summary>
        public static readonly DependencyProperty SelectedModelProperty = DependencyProperty.RegisterAttached("SelectedModel", typeof(object), typeof(DynaSearch), new PropertyMetadata(OnDynaSearchPropertyChanged));

        /// <summary>
        /// Le chemin de la propriÕtÕ d'affichage du dynaSearch.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.RegisterAttached("DisplayMemberPath", typeof(string), typeof(DynaSearch), new PropertyMetadata(OnDynaSearchPropertyChanged));

        /// <summary>
        /// Le chemin de la propriÕtÕ unique d'un modÕle. GÕnÕralement Õgal Ó [NomModÕleClassÕ]Id
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.RegisterAttached("SelectedValuePath", typeof(string), typeof(DynaSearch), new PropertyMetadata(OnDynaSearchPropertyChanged));

        /// <summary>
        /// La valeur unique du modÕle actuellement sÕlectionnÕ
        /// A utiliser dans le cas oª nous n'avons pas accÀs au model mais uniquement Ó son Id.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.RegisterAttached("SelectedValue", typeof(int?), typeof(DynaSearch), new PropertyMetadata(OnDynaSearchPropertyChanged));

        /// <summary>
        /// Active True: La recherche principale met pas ÕcrasÕ le SelectedValue quand SelectedModelChange
        /// Option pour intercepter les modifications de bindings entres les DynaSearch externes et la recherche normale
        /// </summary>
        public static readonly DependencyProperty ShouldHotReloadProperty = DependencyProperty.RegisterAttached("ShouldHotReload", typeof(bool?), typeof(DynaSearch), new PropertyMetadata(OnDynaSearchPropertyChanged));

        /// <summary>
        /// Le SelectedModel en propriÕtÕ naturel
        /// 
        /// Peut crÕer une exception car il ne conserver pas l'objet en mÕmoire
        /// </summary>
        public object SelectedModel
        {
            // Reads go straight to the dependency property; bindings that set SelectedModel bypass
            // this wrapper, so the sync below runs only for code that assigns the CLR property.
            get
            {
                return GetValue(SelectedModelProperty);
            }
            set
            {
                // The value is stored before syncing because SetSelectedValueAndText reads
                // SelectedModel back through GetValue.
                SetValue(SelectedModelProperty, value);
                // Keeps SelectedValue and Text aligned with the new model when the setter is used
                // from code; OnDynaSearchPropertyChanged performs the same sync for binding-driven
                // changes.
                SetSelectedValueAndText(this);
            }
        }

        /// <summary>
        /// La privilÕgiation des propriÕtÕs
        /// DisplayMemberPath mav pas SelectedValuePath
        /// </summary>
        public static List<DependencyProperty> PriorityProperties = new List<DependencyProperty>()
        {
            DisplayMemberPathProperty,
            SelectedValuePathProperty,
        };

        /// <summary>
        /// Le nullable de SelectedValue
        /// </summary>
        public int? SelectedValue
        {
            get
            {
                return (int?)GetValue(SelectedValueProperty);
            }
            set
            {
                SetValue(SelectedValueProperty, value);
            }
        }

        /// <summary>
        /// Le SelectedValuePath nullable
        /// </summary>
        public string SelectedValuePath
        {
            get
            {
                return (string)GetValue(SelectedValuePathProperty);
            }
            set
            {
                SetValue(SelectedValuePathProperty, value);
            }
        }

        /// <summary>
        /// Le DispayMemberPath nullable
        /// </summary>
        public string DisplayMemberPath
        {
            get
            {
                return (string)GetValue(DisplayMemberPathProperty);
            }
            set
            {
                SetValue(DisplayMemberPathProperty, value);
            }
        }

        /// <summary>
        /// La valeur de la propriÕtÕ unique Le SelectedModel sÕlectionnÕ dans la liste
        /// </summary>
        public object SelectedModelSelectedValue
        {
            get
            {
                // Resolves SelectedValuePath on the current model; if the model or the path is
                // null, callers receive whatever the helper returns for that case and treat null
                // as "no key".
                return DependencyObjectHelper.GetDataContextPropertyValueFromPath(SelectedModel, (string)GetValue(SelectedValuePathProperty));
            }
        }

        /// <summary>
        /// La valeur de la propriÕtÕ DisplayMemberPath du SelectedModel sÕlectionnÕ
        /// </summary>
        public object SelectedModelText
        {
            get
            {
                return DependencyObjectHelper.GetDataContextPropertyValueFromPath(SelectedModel, (string)GetValue(DisplayMemberPathProperty));
            }
        }

        /// <summary>
        /// Permet de dÕterminer si toutes les propriÕtÕs DependencyProperty sont validÕes
        /// il se peut que les DependencyProperty se situe dans le DataContext.FilterViewModel ou est sans accÀs
        /// c'est le cas du DisplayMemberPath qui est sans accÀs dans toutes les vues MAIS PAS dans le dialog de crÕation et de modification
        /// 
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                // Only DisplayMemberPath and SelectedValuePath decide readiness; SelectedModel and
                // SelectedValue may legitimately be null.
                foreach(DependencyProperty prop in PriorityProperties)
                {
                    if (GetValue(prop) == null)
                    {
                        return false;
                    }
                }
                return true;
            }
            
        }

        /// <summary>
        /// Si False, un changement de SelectedValue ne met pas à jour le SelectedModel
        /// </summary>
        public bool? ShouldHotReload
        {
            get
            {
                return (bool?)GetValue(ShouldHotReloadProperty);
            }
            set
            {
                SetValue(ShouldHotReloadProperty, value);
            }
        }

        /// <summary>
        /// Constructeur de la recherche dynamique
        /// </summary>
        public DynaSearch() : base()
        {
            // The Ctrl+R binding is added each time the DataContext changes, so a control whose
            // DataContext changes several times gathers several identical key bindings.
            DataContextChanged += OnDataContextChanged;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Permet d'enlever les event handler et les keyBindings afin de dÕtruire la recherche
        /// Le Dispose Existe pas, je n'ai pas crÕÕ de classe abstraite ou interface
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Only the DataContextChanged handler is detached here; input bindings already added
            // remain in InputBindings.
            DataContextChanged -= OnDataContextChanged;
        }

        /// <summary>
        /// Initialise le style du Dynasearch ainsi que son
        /// KeyBinding pour la recherche de filtre avec CTRL R
        /// </summary>
        /// <param name="e"></param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DynaSearch dynaSearch = (DynaSearch)sender;
            if (dynaSearch.DataContext is IDynaSearch)
            {
                // Reflection requires an IDynaSearch DataContext to expose a public FilterCommand
                // property; if it does not, GetProperty returns null and the call throws.
                DelegateCommand FilterCommand = dynaSearch.DataContext.GetType().GetProperty("FilterCommand").GetValue(dynaSearch.DataContext) as DelegateCommand;
                KeyBinding DradatecFilterKeyBinding = new KeyBinding(FilterCommand, Key.R, ModifierKeys.Control);
                // The parameter true is passed to FilterCommand on Ctrl+R, the same value
                // BaseSearchList uses for its own Ctrl+R binding.
                DradatecFilterKeyBinding.CommandParameter = true;
                dynaSearch.InputBindings.Add(DradatecFilterKeyBinding);
            }
        }

        /// <summary>
        /// Cette methode est appelÕe une fois que l'objet est chargÕ.
        /// Elle est appelÕ en mõme temps que la methode OnPropertyChange mais une fois l'objet chargÕ
        /// c'est sÕcurisÕ.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnDynaSearchPropertyChanged(DependencyObject dynaSearchDependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DynaSearch dynaSearch = (DynaSearch)dynaSearchDependencyObject;
            // A path arriving late, once the other is already set, triggers the sync only if a
            // model is already present, so a model bound before its paths still shows its key and
            // text.
            if (PriorityProperties.Contains(e.Property) && dynaSearch.IsLoaded && dynaSearch.GetValue(SelectedModelProperty) != null)
            {
                SetSelectedValueAndText(dynaSearch);
            }
            if (e.Property == SelectedModelProperty && dynaSearch.IsLoaded)
            {
                SetSelectedValueAndText(dynaSearch);
            }
            // ShouldHotReload false means a new SelectedValue does not reload the model; null and
            // true both reload it.
            if (dynaSearch.ShouldHotReload != false && e.Property == SelectedValueProperty && dynaSearch.IsLoaded)
            {
                SetSelectedModel(dynaSearch);
            }
        }

        /// <summary>
        /// Event qui est dÕclarÕ lors d'un changement de text dans la combobox
        /// Si il manque un charactõre, on supprime le SelectedModel, sinon on fait un
        /// textSearch avec la bonne propriÕtÕ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // A change that only removes characters, such as Backspace or Delete, drops the
            // selection, so the next keystrokes act as a free-text search again.
            if (e.Changes.Any((x) => { return x.RemovedLength > 0 && x.AddedLength == 0; }))
            {
                if (SelectedModel != null)
                {
                    SelectedModel = null;
                }
            }
            // The free text goes to the filter only while nothing is selected; text written by
            // SetSelectedValueAndText for a model is never pushed as a filter string.
            if (SelectedModel == null)
            {
                if (this.DataContext != null)
                {
                    // The DataContext must expose FilterViewModel with a writable
                    // MixedFilterString; if FilterViewModel is missing or null, GetProperty
                    // returns null and this throws.
                    object filterViewModel = this.DataContext.GetType().GetProperty("FilterViewModel").GetValue(this.DataContext);
                    filterViewModel.GetType().GetProperty("MixedFilterString").SetValue(filterViewModel, Text);
                }
            }
        }

        /// <summary>
        /// Event qui permet d'intercepter les KeyEvent, par exemple il intercepte les keyEvent selectiveInput
        /// on ne peut pas mettre ‡ => rentrer dans la recherche si le filter string Effacer = supprimer de la string
        /// si le filter string est supprimer = mettre a null le SelectedModel
        /// par consÕquence le SelectedModel = null met la recherche standard
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // While a model is selected, Ctrl combinations other than A, C and V are swallowed, so
            // the shown text can be selected and copied but not edited by shortcut.
            if (SelectedModel != null && e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key != Key.A && e.Key != Key.C && e.Key != Key.V)
            {
                e.Handled = true;
                return;
            }
            // With a model selected, only Back, Delete, Tab and Return pass through; deleting is
            // therefore the only way to start typing, because it clears SelectedModel through
            // OnTextChanged.
            if (this.SelectedModel != null && e.KeyboardDevice.Modifiers != ModifierKeys.Control && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Tab && e.Key != Key.Return)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// event gotFocus pour mettre la valeur entiõre saisie par l'utilisateur d'office
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Selecting everything on focus lets the first Backspace clear the whole selection in
            // one keystroke.
            SelectAll();
        }

        /// <summary>
        /// MÕthode statique, permet de mettre ‡ jour le SelectedModel du DataContext depuis le SelectedValue
        /// </summary>
        /// <param name="dynaSearch"></param>
        public static void SetSelectedModel(DynaSearch dynaSearch)
        {
            if (dynaSearch.DataContext != null)
            {
                // Both keys are compared as ints, and a missing or unparsable key becomes 0; for
                // example null against a model whose Id is 0 counts as equal, so no reload
                // happens.
                string newSelectedValue = !dynaSearch.SelectedValue.HasValue ? string.Empty : dynaSearch.SelectedValue.ToString();
                string oldSelectedValue = dynaSearch.SelectedModelSelectedValue == null ? string.Empty : dynaSearch.SelectedModelSelectedValue.ToString();
                _ = int.TryParse(newSelectedValue, out int intNewSelectedValue);
                _ = int.TryParse(oldSelectedValue, out int intOldSelectedValue);
                // Comparing first stops the loop SelectedValue to model to SelectedValue when both
                // already agree.
                if (intNewSelectedValue != intOldSelectedValue)
                {
                    // 0 is treated as "nothing selected": the DataContext model is cleared instead
                    // of being looked up.
                    if (intNewSelectedValue != 0)
                    {
                        // The DataContext must have a public SetSelectedModel method that takes
                        // the nullable int key.
                        dynaSearch.DataContext.GetType().GetMethod("SetSelectedModel").Invoke(dynaSearch.DataContext, new object[] { dynaSearch.SelectedValue });
                    }
                    else
                    {
                        dynaSearch.DataContext.GetType().GetProperty("SelectedModel").SetValue(dynaSearch.DataContext, null);
                    }
                }
            }
        }

        /// <summary>
        /// MÕthode statique, permet de mettre ‡ jour le SelectedValue et le text (to string) 
        /// </summary>
        /// <param name="dynaSearch"></param>
        public static void SetSelectedValueAndText(DynaSearch dynaSearch, bool setValue = true)
        {
            //on met tout ‡ null quand le SelectedModel disparait
            if (dynaSearch.SelectedModel == null)
            {
                // Values are cleared only while the control is visible; a hidden DynaSearch keeps
                // its last key and text when its model becomes null.
                if (dynaSearch.IsVisible)
                {
                    dynaSearch.SetValue(SelectedValueProperty, null);
                    dynaSearch.SetValue(System.Windows.Controls.TextBox.TextProperty, null);
                }
            }
            else
            {
                // setValue false refreshes only the text, leaving SelectedValue as it is.
                if (setValue)
                {
                    //on met le selectedValue ‡ jour Õgalement
                    string newSelectedValue = !dynaSearch.SelectedValue.HasValue ? string.Empty : dynaSearch.SelectedValue.ToString();
                    string oldSelectedValue = dynaSearch.SelectedModelSelectedValue == null ? string.Empty : dynaSearch.SelectedModelSelectedValue.ToString();
                    _ = int.TryParse(newSelectedValue, out int intNewSelectedValue);
                    _ = int.TryParse(oldSelectedValue, out int intOldSelectedValue);
                    if (intNewSelectedValue != intOldSelectedValue)
                    {
                        // SelectedValue is typed int?, so SetValue fails unless the model's key
                        // property is an int or null.
                        dynaSearch.SetValue(SelectedValueProperty, dynaSearch.SelectedModelSelectedValue);
                    }
                }
                //on met le text pour afficher la propriÕtÕ choisie 
                if ((string)dynaSearch.GetValue(TextProperty) != dynaSearch.SelectedModelText)
                {
                    // Text is replaced only when it differs, which avoids a redundant TextChanged
                    // event.
                    dynaSearch.SetValue(TextProperty, dynaSearch.SelectedModelText); ;
                }
            }
        }
    }
}
