/*
 * Turns a WPF text box into a path picker whose look depends on whether a dialog command is
 * attached. Setting ShowDialogCommand or ShowDialogCommandParameter reaches the OnPropertyChanged
 * override, which calls SetUpBasePathPicker. That method applies the application-level
 * BasePathPickerStyle resource, a floating hint, stretch layout and a fixed margin. It also sets
 * CanEdit to true only when a non-null command is present. Static Get/Set accessors wrap the three
 * dependency properties, and NotifyPropertyChanged raises PropertyChanged for the calling member.
 */
using ERP.Core.Interfaces;
using ERP.Domain.Interfaces;
using MaterialDesignThemes.Wpf;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.Styles.Components
{
    public class BasePathPicker : System.Windows.Controls.TextBox, INotifyPropertyChangedExtension, INotifyPropertyChanged
    {
        #region DependencyProperty
        /// <summary>
        /// Registered as attached with this class as owner; the shared metadata callback has an
        /// empty body, so reactions to changes happen in the OnPropertyChanged override instead.
        /// </summary>
        public static readonly DependencyProperty ShowDialogCommand =
            DependencyProperty.RegisterAttached("ShowDialogCommand", typeof(DelegateCommand), typeof(BasePathPicker), new PropertyMetadata(OnBasePathPickerPropertyChanged));

        public static readonly DependencyProperty ShowDialogCommandParameter =
            DependencyProperty.RegisterAttached("ShowDialogCommandParameter", typeof(object), typeof(BasePathPicker), new PropertyMetadata(OnBasePathPickerPropertyChanged));

        /// <summary>
        /// Defaults to false and is written only by SetUpBasePathPicker, which derives it from
        /// whether a dialog command is set.
        /// </summary>
        public static readonly DependencyProperty CanEdit =
            DependencyProperty.RegisterAttached("CanEdit", typeof(bool), typeof(BasePathPicker), new PropertyMetadata(false, OnBasePathPickerPropertyChanged));

        private static void OnBasePathPickerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs for every dependency property change on this control, but only the two command
        /// properties trigger setup. Setup repeats on each such change, reapplying style, layout
        /// and margin every time.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "ShowDialogCommand" || e.Property.Name == "ShowDialogCommandParameter")
            {
                SetUpBasePathPicker(this);
            }
        }
        #endregion

        public BasePathPicker()
        {
        }


        private void SetUpBasePathPicker(BasePathPicker basePathPicker)
        {
            basePathPicker.SetValue(HintAssist.IsFloatingProperty, true);
            // FindResource throws when no resource has this key, and the as-cast assigns null when
            // the resource found is not a Style.
            basePathPicker.Style = Application.Current.FindResource("BasePathPickerStyle") as Style;
            basePathPicker.HorizontalAlignment = HorizontalAlignment.Stretch;
            basePathPicker.VerticalAlignment = VerticalAlignment.Center;
            basePathPicker.Margin = new Thickness { Left = 5, Top = 0, Right = 5, Bottom = 6 };

            // An unset command reads as null here, so CanEdit stays false until a non-null command
            // is assigned, and it goes back to false if the command is cleared.
            if (GetShowDialogCommand(basePathPicker) != DependencyProperty.UnsetValue && GetShowDialogCommand(basePathPicker) != null)
            {
                basePathPicker.SetValue(CanEdit, true);
            }
            else
            {
                basePathPicker.SetValue(CanEdit, false);
            }

        }

        #region Getter Setter

        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(BasePathPicker))]
        public static DelegateCommand GetShowDialogCommand(BasePathPicker BasePathPicker)
        {
            return (DelegateCommand)BasePathPicker.GetValue(ShowDialogCommand);
        }

        public static void SetShowDialogCommand(BasePathPicker BasePathPicker, DelegateCommand value)
        {
            BasePathPicker.SetValue(ShowDialogCommand, value);
        }


        public static object GetShowDialogCommandParameter(BasePathPicker BasePathPicker)
        {
            return BasePathPicker.GetValue(ShowDialogCommandParameter);
        }

        public static void SetShowDialogCommandParameter(BasePathPicker BasePathPicker, object value)
        {
            BasePathPicker.SetValue(ShowDialogCommandParameter, value);
        }

        /// <summary>
        /// Returns the CanEdit value; its matching setter is private, so outside code can only read
        /// it.
        /// </summary>
        public static bool GetCanFilter(BasePathPicker BasePathPicker)
        {
            return (bool)BasePathPicker.GetValue(CanEdit);
        }

        private static void _setCanFilter(BasePathPicker BasePathPicker, bool value)
        {
            BasePathPicker.SetValue(CanEdit, value);
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the caller's member name when the argument is
        /// omitted; when there are no subscribers, nothing is raised.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
