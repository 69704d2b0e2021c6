/*
 * Defines a soft-deletable entity with a description that owns a list of BctCalculationParamValue
 * rows, the inverse side of their BctCalculationParam reference; every scalar setter stores into
 * its own backing field through BaseEntity's SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace ERP.Database
{
    public class BctCalculationParam : BaseEntity
    {
        int _id;
        string _description;
        bool _isDeleted;
        DateTime _createdAt;
        DateTime _updatedAt;

        /// <summary>
        /// Starting with an empty collection lets a new record take values before it is saved,
        /// without a null check.
        /// </summary>
        public BctCalculationParam()
        {
            IsDeleted = false;
            BctCalculationParamValues = new ObservableCollection<BctCalculationParamValue>();
        }

        public override int Id { get => _id; set => SetProperty(ref _id, value); }
        public string Description { get => _description; set => SetProperty(ref _description, value); }
        public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
        public override DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
        public override DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }

        public virtual ObservableCollection<BctCalculationParamValue> BctCalculationParamValues { get; set; }
    }
}
