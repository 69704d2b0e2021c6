using ERP.Database;
using ERP.Domain;
using System.Windows;
using System.ComponentModel;

namespace ERP.Core.Models
{
    /// <summary>
    /// Provides the access to the UserSecureField entity to do filter and encapsulates his business logic.
    /// UserSecureField entity properties are mapped to UI.
    /// </summary>
    public class UserSecureFieldFilterModel : BaseFilterModel<UserSecureField, IGenericTable<ITableField>>
    {
        private int? _userId;

        private int? _roleId;

        /// <summary>
        /// Gets or sets the UserId that adds a user to filter.
        /// </summary>
        public int? UserId
        {
            // UserId stays null when no user narrows the filter.
            get { return this._userId; }
            set
            {
                // The change is raised under the property name so bindings and filtering react to
                // the new user.
                this._userId = value;
                this.NotifyPropertyChanged("UserId");
            }
        }

        /// <summary>
        /// Gets or sets the RoleId that adds a role to filter.
        /// </summary>
        public int? RoleId
        {
            // RoleId stays null when no role narrows the filter. It is independent of UserId, so
            // both may be set.
            get { return this._roleId; }

            set
            {
                // The notification name must match the property name exactly for WPF bindings to
                // update.
                this._roleId = value;
                this.NotifyPropertyChanged("RoleId");
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="entity">The UserSecureField entity.</param>
        public UserSecureFieldFilterModel(UserSecureField entity = null) : base(entity ?? new UserSecureField()) { }

        /// <summary>
        /// Called when a Property of the Entity or Model was changed.
        /// </summary>
        /// <param name="sender">The owner object.</param>
        /// <param name="e">The PropertyChanged Event Args.</param>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change, from the entity or from the model, is passed to the entity
            // handler.
            this.OnEntityPropertyChanged(sender, e);
        }
    }
}
