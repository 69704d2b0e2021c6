/*
 * Holds the filter values for a requirement list as six nullable ids. Each setter stores the value
 * and raises a change notification with the property name. All setters accept any value, null
 * included, with no checks. The constructor resets the ids to null except StatusId, which gets an
 * id from application settings, so a new filter starts with that status selected rather than
 * empty.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class RequirementFilterModel : BaseFilterModel<Requirement, IGenericTable<ITableField>>
    {
        #region Fields and Properties

        // Filters
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        // Filters
        private int? _statusId;
        /// <summary>
        /// Unlike the other ids, this one gets a non-null default in the constructor; setting it
        /// back to null is allowed.
        /// </summary>
        public int? StatusId
        {
            get { return _statusId; }
            set
            {
                _statusId = value;
                NotifyPropertyChanged("StatusId");
            }
        }

        // Filters
        private int? _applicantUserId;
        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set
            {
                _applicantUserId = value;
                NotifyPropertyChanged("ApplicantUserId");
            }
        }
     
        // Filters
        private int? _grantingUserId;
        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set
            {
                _grantingUserId = value;
                NotifyPropertyChanged("GrantingUserId");
            }
        }

        // Filters
        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        // Filters
        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the model from the entity
        /// </summary>
        /// <param name="entity">The entity. New entity is created if this is null</param>
        public RequirementFilterModel(Requirement entity = null) : base(entity ?? new Requirement())
        {
            // Initialize filters
            SupplierId = null;
            // Each assignment goes through its setter, so a change notification is raised for
            // every filter during construction, including the settings-based StatusId.
            ProductId = null;
            GrantingUserId = null;
            ApplicantUserId = null;

            //Fill every result with status "Requested"
            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

            // Other
            ProductGroupId = null;
        }

        #endregion

    }
}
