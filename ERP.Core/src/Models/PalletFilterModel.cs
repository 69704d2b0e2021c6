/*
 * Holds the optional criteria of a pallet search as nullable ids and a nullable date. Each
 * criterion is exposed through a property whose setter stores the value and then calls
 * NotifyPropertyChanged with that property's own name. The constructor first hands the base class
 * an entity, then seeds the in-stock criterion from application settings, then clears the other
 * ten criteria through their setters. The FilterModel property returns the instance itself, so
 * code that asks for the filter model works on these same values.
 */
using ERP.Database;
using ERP.Domain;
using System;
using ERP.Domain.Components;
using System.Data.Entity;
using ERP.Core.Models;

namespace ERP.Core.Models
{
    /// <summary>
    /// Search filter for pallets; null ids mean no restriction on that field.
    /// </summary>
    public class PalletFilterModel : BaseFilterModel<Pallet, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Every backing field starts as null by the language default, and only _inStockId is given
        /// a value in the constructor.
        /// </summary>
        private int? _customerId;
        private int? _machineId;
        private int? _supplierId;
        private int? _productGroupId;
        private int? _productId;
        private int? _productionorderRowId;
        private int? _inStockId;
        private int? _depositLocationId;
        private int? _depositId;
        private int? _paperTypeId;
        /// <summary>
        /// Because this is DateTime? rather than DateTime, an unset date stays distinct from
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _date;

        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                // The field is written before the notification is sent, so a listener that reads
                // CustomerId in response sees the new value. There is no equality check, so
                // assigning 5 twice notifies twice. The same holds for every setter here.
                _customerId = value;

                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? MachineId
        {
            get
            {
                return _machineId;
            }
            set
            {
                _machineId = value;

                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;

                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;

                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductionOrderRowId
        {
            get
            {
                return _productionorderRowId;
            }
            set
            {
                _productionorderRowId = value;

                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public int? InStockId
        {
            get
            {
                return _inStockId;
            }
            set
            {
                _inStockId = value;

                NotifyPropertyChanged(nameof(InStockId));
            }
        }

        public int? DepositLocationId
        {
            get
            {
                return _depositLocationId;
            }
            set
            {
                _depositLocationId= value;

                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;

                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? PaperTypeId
        {
            get
            {
                return _paperTypeId;
            }
            set
            {
                _paperTypeId = value;

                NotifyPropertyChanged(nameof(PaperTypeId));
            }
        }

        /// <summary>
        /// Null means no date restriction; the constructor leaves it null.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;

                // Using nameof(Date) keeps the notified name in step with the property if the
                // property is renamed.
                NotifyPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// A null entity is replaced by a new Pallet, so the base always receives an entity.
        /// </summary>
        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<Pallet, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// The base constructor runs with the entity before this body, so anything the base does at
        /// that point sees every criterion still null. The settings value arrives as an int and is
        /// stored in an int? criterion, so even a returned 0 becomes a restriction on 0 rather than
        /// null.
        /// </summary>
        public PalletFilterModel(Pallet entity = null) : base(entity ?? new Pallet())
        {
            // Unlike the other fields, the in-stock filter starts preset from a settings value, so
            // a new pallet filter is already restricted by it.
            InStockId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
            // Remaining filters are reset through their setters, so each raises a change
            // notification.
            CustomerId = null;
            SupplierId = null;
            MachineId = null;
            ProductId = null;
            DepositLocationId = null;
            Date = null;
            ProductionOrderRowId = null;
            ProductGroupId = null;
            DepositId = null;
            // After this last reset, ten of the eleven criteria are null and InStockId alone keeps
            // its settings value. A caller that wants an unrestricted search must clear InStockId
            // itself.
            PaperTypeId = null;
        }
    }
}
