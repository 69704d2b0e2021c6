/*
 * Describes a machine's catalog entry: its own id, the owning MachineId, a CostRate, a soft-delete
 * flag and timestamps. Each of these values is stored in a private field and written through
 * SetProperty. The entry also owns two ObservableCollection lists, HourlyMachineCatalogCosts and
 * FluteMachineCatalogs, which the constructor creates empty so callers can add items right away.
 */
#region

using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

#endregion

namespace ERP.Database
{
    public class MachineCatalog : BaseEntity
    {
        #region Public Constructors

        public MachineCatalog()
        {
            IsDeleted = false;
            // A new catalog starts with CostRate 1, not decimal's default of 0. For example, a
            // freshly constructed MachineCatalog reads CostRate as 1 until another value is
            // assigned.
            CostRate = 1;
            HourlyMachineCatalogCosts = new ObservableCollection<HourlyMachineCatalogCost>();
            FluteMachineCatalogs = new ObservableCollection<FluteMachineCatalog>();
        }

        #endregion

        #region Public Properties

        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int MachineId
        {
            get => _machineId;
            set => SetProperty(ref _machineId, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        public decimal CostRate
        {
            get => _costRate;
            set => SetProperty(ref _costRate, value);
        }
        #endregion

        #region Public Virtual

        public virtual Machine Machine { get; set; }

        /// <summary>
        /// Adding or removing items raises CollectionChanged from ObservableCollection itself.
        /// Replacing either collection wholesale through its setter skips SetProperty.
        /// </summary>
        public virtual ObservableCollection<HourlyMachineCatalogCost> HourlyMachineCatalogCosts { get; set; }
      
        public virtual ObservableCollection<FluteMachineCatalog> FluteMachineCatalogs { get; set; }

        #endregion

        #region private Fields

        private int _id;

        private int _machineId;

        private bool _isDeleted;

        private DateTime _createdAt;

        private DateTime _updatedAt;

        private decimal _costRate;
        #endregion
    }
}
