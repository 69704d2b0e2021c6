/*
 * Holds filter criteria for Trip lists as six nullable ids: customer, destination, status,
 * carrier, supplier and deposit. Each setter stores its value and raises a property change
 * notification.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    using System.ComponentModel;

    public class TripFilterModel : BaseFilterModel<Trip, IGenericTable<ITableField>>
    {
        private int? _customerId;

        private int? _destinationId;

        private int? _statusId;

        private int? _carrierId;

        private int? _supplierId;

        private int? _depositId;

        public TripFilterModel(Trip entity = null) : base(entity ?? new Trip())
        {
            // Four of the ids are set through their setters, so each raises a notification during
            // construction; SupplierId and DepositId start null from their field defaults.
            this.CustomerId = null;
            this.DestinationId = null;
            this.StatusId = null;
            this.CarrierId = null;
        }

        public int? CustomerId
        {
            get => this._customerId;
            // There is no equality check: setting the same value still notifies listeners.
            set
            {
                this._customerId = value;
                this.NotifyPropertyChanged(nameof(this.CustomerId));
            }
        }

        public int? DestinationId
        {
            get => this._destinationId;
            set
            {
                this._destinationId = value;
                this.NotifyPropertyChanged(nameof(this.DestinationId));
            }
        }

        public int? StatusId
        {
            get => this._statusId;
            set
            {
                this._statusId = value;
                this.NotifyPropertyChanged(nameof(this.StatusId));
            }
        }

        public int? CarrierId
        {
            get => this._carrierId;
            set
            {
                this._carrierId = value;
                this.NotifyPropertyChanged(nameof(this.CarrierId));
            }
        }

        public int? SupplierId
        {
            get => this._supplierId;
            set
            {
                this._supplierId = value;
                this.NotifyPropertyChanged(nameof(this.SupplierId));
            }
        }

        public int? DepositId
        {
            get => this._depositId;
            set
            {
                this._depositId = value;
                this.NotifyPropertyChanged(nameof(this.DepositId));
            }
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Sends every property change it receives to OnEntityPropertyChanged, without calling
            // the base implementation.
            this.OnEntityPropertyChanged(sender, e);
        }
    }
}
