/*
 * Row for a delivery mode list with its code, description, priority name, flags, display color,
 * optional delivery window and default carriage type name. Three computed properties turn the
 * IsDefault, IsBlocking and IsExecutive flags into localized Yes or No text for display, looking
 * the text up in the Infralution WPF resources on every read. The other setters assign their
 * fields directly.
 */
using System.Text;

namespace ERP.Database.Views
{
    public class DeliveryModeItem : BaseViewItem
    {
        #region Genera - 0.1

        /// <summary>
        /// The resource string is looked up each time the property is read, with no caching.
        /// ResourceManager.GetString(name) uses the current UI culture, so the text follows a
        /// culture change on the next read. For example, IsDefault true reads the
        /// Default.Actions.Yes.Button.Text resource.
        /// </summary>
        public string IsDefaultString
        {
            get
            {
                if (IsDefault)
                {
                    return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
                }
                return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
            }
        }

        /// <summary>
        /// Same lookup as IsDefaultString but keyed on IsBlocking, reading the same Yes and No
        /// resources, so all three texts change together if those resources change.
        /// </summary>
        public string IsBlockingString
        {
            get
            {
                if (IsBlocking)
                {
                    return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
                }
                return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
            }
        }

        public string IsExecutiveString
        {
            get
            {
                if (IsExecutive)
                {
                    return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
                }
                return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
            }
        }

        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _priorityName;
        public string PriorityName
        {
            get { return _priorityName; }
            set { _priorityName = value; }
        }

        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        private bool _isBlocking;
        public bool IsBlocking
        {
            get { return _isBlocking; }
            set { _isBlocking = value; }
        }

        private bool _isExecutive;
        public bool IsExecutive
        {
            get { return _isExecutive; }
            set { _isExecutive = value; }
        }

        private string _displayColor;
        public string DisplayColor
        {
            get { return _displayColor; }
            set { _displayColor = value; }
        }

        /// <summary>
        /// Because this is nullable, a mode can carry no delivery window at all, which stays
        /// distinct from a window of 0 days.
        /// </summary>
        private int? _deliveryWindowDays;
        public int? DeliveryWindowDays
        {
            get { return _deliveryWindowDays; }
            set { _deliveryWindowDays = value; }
        }

        private string _defaultCarriageTypeFullName;
        public string DefaultCarriageTypeFullName
        {
            get { return _defaultCarriageTypeFullName; }
            set { _defaultCarriageTypeFullName = value; }
        }
        #endregion
    }
}
