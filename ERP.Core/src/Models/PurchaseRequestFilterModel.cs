/*
 * Holds the criteria for filtering purchase requests as seven nullable ids. Each setter stores its
 * value and raises a property change notification. The constructor leaves six criteria null and
 * presets StatusId from the application settings. A new PurchaseRequest is supplied when no entity
 * is given.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Modelo de filtro para Solicitudes de compra
    /// </summary>
    public class PurchaseRequestFilterModel : BaseFilterModel<PurchaseRequest, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Backing fields with no range checks; null is an accepted value for each.
        /// </summary>
        private int? _productGroupId;
        private int? _statusId;
        private int? _applicantUserId;
        private int? _grantingUserId;
        private int? _supplierId;
        private int? _productId;
        private int? _machineId;

        public int? ProductGroupId
        {
            get { return _productGroupId;}
            set
            {
                _productGroupId = value;
                // Raised on every set, even when the value is unchanged.
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? StatusId
        {
            get { return _statusId; }
            set
            {
                _statusId = value;
                NotifyPropertyChanged(nameof(StatusId));
            }
        }

        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set
            {
                _applicantUserId = value;
                NotifyPropertyChanged(nameof(ApplicantUserId));
            }
        }

        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set
            {
                _grantingUserId = value;
                NotifyPropertyChanged(nameof(GrantingUserId));
            }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public PurchaseRequestFilterModel(PurchaseRequest entity = null) : base(entity ?? new PurchaseRequest())
        {
            // Assigning through the properties rather than the fields raises a notification for
            // each criterion during construction.
            SupplierId = null;
            ProductId = null;
            GrantingUserId = null;
            ApplicantUserId = null;
            // StatusId is the only criterion with a preset value, read as an int from the
            // "RequestMade" settings key.
            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            ProductGroupId = null;
            MachineId = null;
        }
    }
}
