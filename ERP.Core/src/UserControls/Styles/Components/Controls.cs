/*
 * Attached properties that hide or disable WPF elements according to per-user and per-role
 * secure-field records, plus a date picker with its drop-down button removed and a text box with
 * an extra Content value. Setting SecureField Name or SecureMode on an element runs
 * DependencyPropertyChanged, which reads both current values and calls
 * _setSecureFieldConfiguration. That method resets, applies the guest rule, or loads matching
 * records through _getSecureFields and sends them to the handler for the element's mode. A
 * user-level record takes precedence over a role-level one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using ERP.Core.ViewModels.Customers;
using ERP.Core.Models;
using System.Windows.Controls.Primitives;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Date picker whose template button is collapsed, so a date can only be typed.
    /// </summary>
    public class CustomDatePicker: System.Windows.Controls.DatePicker
    {
        public override void OnApplyTemplate()
        {
            // The base call must run first, because the template parts can only be found after the
            // template has been applied.
            base.OnApplyTemplate();
            // If the template has no element named PART_Button, the pattern match fails and
            // nothing changes.
            if (Template.FindName("PART_Button", this) is Button btn)
                btn.Visibility = Visibility.Collapsed;
        }
    }
}

namespace ERP.Core.UserControls.Styles.Components
{
    public class DynaTextBox: TextBox
    {
        private static void OnComboBoxSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// CLR wrapper over ContentProperty. The property is registered with type DependencyObject,
        /// so WPF's SetValue rejects any other non-null value.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        public static readonly DependencyProperty ContentProperty = DependencyProperty.RegisterAttached(
         "Content", typeof(DependencyObject), typeof(DynaTextBox), new PropertyMetadata(OnComboBoxSet));
    }
}
namespace ERP.Core.UserControls.Styles.Components
{
    public class SecureField: DependencyObject
    {
        /// <summary>
        /// The mode decides what happens when neither a user-level nor a role-level record exists
        /// for the element's name. DefaultAllow has value 0, which is also the fallback when no
        /// mode is set.
        /// </summary>
        public enum SecureMode { 
            /// <summary>
            /// With no record, the element is left unchanged.
            /// </summary>
            DefaultAllow,
            /// <summary>
            /// With no record, the element is hidden.
            /// </summary>
            DefaultDenyHidden,
            /// <summary>
            /// With no record, the element is disabled.
            /// </summary>
            DefaultDenyNotEnabled
        }

        /// <summary>
        /// Key used to look up secure-field records. An empty value resets the element to visible
        /// and enabled.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached(
                "Name", typeof(string), typeof(DependencyObject), new PropertyMetadata(DependencyPropertyChanged));

        public static readonly DependencyProperty SecureModeProperty =
            DependencyProperty.RegisterAttached(
                "SecureMode", typeof(SecureMode), typeof(DependencyObject), new PropertyMetadata(DependencyPropertyChanged));

        /// <summary>
        /// Both branches do the same thing, so any change to either property re-reads both values
        /// and runs the full configuration again, including the database lookup.
        /// </summary>
        private static void DependencyPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == NameProperty)
                _setSecureFieldConfiguration(GetName(dependencyObject), GetSecureMode(dependencyObject),dependencyObject);
            if (e.Property == SecureModeProperty)
                _setSecureFieldConfiguration(GetName(dependencyObject), GetSecureMode(dependencyObject), dependencyObject);
        }

        private static void _setSecureFieldConfiguration(string name, SecureMode secureMode, DependencyObject dependencyObject)
        {
            // An empty name clears restrictions, making the element visible and enabled again.
            if (string.IsNullOrEmpty(name))
            {

                if (dependencyObject is UIElement)
                (dependencyObject as UIElement).Visibility = Visibility.Visible;
                if (dependencyObject is UIElement)
                    (dependencyObject as UIElement).IsEnabled = true;

                return;
            }
            
            // This name bypasses the records and the mode. The element is hidden unless the
            // session user type is an Employee, and it is never made visible here.
            if (name == "GuestSensibleData")
            {
                var usertype= SessionHandler.GetUserType();
                if (usertype is null || !(usertype is ERP.Database.Authentication.Employee))
                {
                    
                    if (dependencyObject is UIElement)
                        (dependencyObject as UIElement).Visibility = Visibility.Hidden;
                }
                return;
            }
            var secureFields=_getSecureFields(name);

            // Any mode other than the two deny modes, including DefaultAllow, uses the allow
            // rules.
            if (secureMode == SecureMode.DefaultDenyHidden)
                _manageDenyModeHidden(secureFields,dependencyObject);
            else if (secureMode == SecureMode.DefaultDenyNotEnabled)
                _manageDenyModeNotEnabled(secureFields, dependencyObject);
            else
                _manageAllowMode(secureFields, dependencyObject);


        }

        /// <summary>
        /// Opens a fresh context for each call and returns the first non-deleted record for this
        /// name and the current user, then for the current role. Each query runs only when
        /// IsNullOrZero is false for its id. Otherwise that half of the tuple stays null. If
        /// several rows match, FirstOrDefault takes whichever the query yields first, since no
        /// order is given.
        /// </summary>
        private static (UserSecureField UserLevelSecureField, UserSecureField RoleLevelSecureField) _getSecureFields(string name)
        {
            UserSecureField userLevelSecureField = null;
            UserSecureField roleLevelSecureField = null;
            // The context is disposed before returning. Callers then read only the IsVisible and
            // IsReadOnly values of the loaded records.
            using (var ctx = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var userId = SessionHandler.CurrentSession?.UserId;
                if (!userId.IsNullOrZero())
                {
                    userLevelSecureField = ctx.UserSecureFields.Include("SecureField").Where(x => x.SecureField.Name == name && x.UserId == userId && !x.IsDeleted).FirstOrDefault();
                }

                var roleId = SessionHandler.RoleId;
                if (!((int?)roleId).IsNullOrZero())
                {
                    roleLevelSecureField = ctx.UserSecureFields.Include("SecureField").Where(x => x.SecureField.Name == name && x.RoleId == roleId && !x.IsDeleted).FirstOrDefault();
                }
            }
            return (userLevelSecureField, roleLevelSecureField);
        }

        /// <summary>
        /// With no record at either level the element is hidden. Otherwise the allow rules decide.
        /// </summary>
        private static void _manageDenyModeHidden((UserSecureField UserLevelSecureField,UserSecureField RoleLevelSecureField) secureFields, DependencyObject dependencyObject)
        {
            if (secureFields.UserLevelSecureField == null && secureFields.RoleLevelSecureField == null)
            {
                if (dependencyObject is UIElement)
                    (dependencyObject as UIElement).Visibility = Visibility.Hidden;

                return;
            }

            _manageAllowMode(secureFields, dependencyObject);
        }
        private static void _manageDenyModeNotEnabled((UserSecureField UserLevelSecureField, UserSecureField RoleLevelSecureField) secureFields, DependencyObject dependencyObject)
        {
            // With no record at either level the element is disabled.
            if (secureFields.UserLevelSecureField == null && secureFields.RoleLevelSecureField == null)
            {
                // A TabItem is not disabled itself. Its content is disabled once Loaded fires, so
                // the tab header keeps its enabled state.
                if (dependencyObject is TabItem)
                {
                    if (dependencyObject is FrameworkElement)
                        (dependencyObject as FrameworkElement).Loaded+= _onElementLoaded;
                }
                else if (dependencyObject is UIElement)
                    (dependencyObject as UIElement).IsEnabled = false;

                return;
            }

            _manageAllowMode(secureFields, dependencyObject);
        }
        /// <summary>
        /// Only one level is ever applied. If a user-level record exists, the role-level record is
        /// ignored. For example, user IsVisible true with IsReadOnly false, plus role IsVisible
        /// false, leaves the element visible and enabled. If both are null, nothing is changed.
        /// </summary>
        private static void _manageAllowMode((UserSecureField UserLevelSecureField, UserSecureField RoleLevelSecureField) secureFields, DependencyObject dependencyObject)
        {
            if (secureFields.UserLevelSecureField != null)
            {
                // Hidden keeps the element's layout space. The read-only check is skipped because
                // the element is not shown.
                if(!secureFields.UserLevelSecureField.IsVisible)
                {
                    if (dependencyObject is UIElement)
                        (dependencyObject as UIElement).Visibility = Visibility.Hidden;

                    return;
                }
                else
                {
                    if (secureFields.UserLevelSecureField.IsReadOnly)
                    {
                        if (dependencyObject is TabItem)
                        {
                            if (dependencyObject is FrameworkElement)
                                (dependencyObject as FrameworkElement).Loaded += _onElementLoaded;
                        }
                        else if (dependencyObject is UIElement)
                            (dependencyObject as UIElement).IsEnabled = false;

                    }
                }

                // Returning here is what stops the role-level record from being consulted.
                return;
            }
            else if (secureFields.RoleLevelSecureField != null)
            {
                if(!secureFields.RoleLevelSecureField.IsVisible)
                {
                    if (dependencyObject is UIElement)
                        (dependencyObject as UIElement).Visibility = Visibility.Hidden;

                    return;
                }
                else
                {
                    if (secureFields.RoleLevelSecureField.IsReadOnly)
                    {
                        if (dependencyObject is TabItem)
                        {
                            if (dependencyObject is FrameworkElement)
                                (dependencyObject as FrameworkElement).Loaded += _onElementLoaded;
                        }
                        else if (dependencyObject is UIElement)
                            (dependencyObject as UIElement).IsEnabled = false;
                    }
                }
             }
        }

        /// <summary>
        /// Runs once per subscription because it unsubscribes itself. Only the content of the
        /// TabItem is disabled, and only when that content is a UIElement.
        /// </summary>
        private static void _onElementLoaded(object sender, RoutedEventArgs e)
        {
            if(sender is TabItem)
            {
                var item=(sender as TabItem).Content;
                if(item is not null)
                {
                    if (item is UIElement)
                        (item as UIElement).IsEnabled = false;
                }
            }
            (sender as FrameworkElement).Loaded -= _onElementLoaded;
        }

        /// <summary>
        /// The attributes only affect where designers offer the property. They do not limit which
        /// elements can use it.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static string GetName(DependencyObject @object)
        {
            object val = @object.GetValue(NameProperty);
            if (val is not null)
                return val.ToString();

            return null;
        }

        public static void SetName(DependencyObject @object, string value)
        {
            @object.SetValue(NameProperty, value);
        }

        public static void SetSecureMode(DependencyObject @object, SecureMode value)
        {
            @object.SetValue(SecureModeProperty, value);
        }

        /// <summary>
        /// An unset property yields the registered default, which is DefaultAllow.
        /// </summary>
        public static SecureMode GetSecureMode(DependencyObject @object)
        {
            object val = @object.GetValue(SecureModeProperty);
            if (val is not null)
                return (SecureMode)val;

            return SecureMode.DefaultAllow;
        }
    }
}
