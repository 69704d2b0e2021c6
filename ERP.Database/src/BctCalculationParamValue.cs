/*
 * Defines one value row of a BctCalculationParam: a string Value paired with a decimal Multiplier,
 * soft-deletable like its parent. Setters store through BaseEntity's SetProperty, and the row
 * refers to its parent both by the BctCalculationParamId key and by the BctCalculationParam
 * navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class BctCalculationParamValue : BaseEntity
    {
        int _id;
        int _bctCalculationParamId;
        string _value;
        decimal _multiplier;
        bool _isDeleted;
        DateTime _createdAt;
        DateTime _updatedAt;

        public BctCalculationParamValue()
        {
            IsDeleted = false;
        }

        public override int Id { get => _id; set => SetProperty(ref _id, value); }
        /// <summary>
        /// The name matches the BctCalculationParam navigation plus Id, so Entity Framework's
        /// naming convention treats it as that reference's foreign key.
        /// </summary>
        public int BctCalculationParamId { get => _bctCalculationParamId; set => SetProperty(ref _bctCalculationParamId, value); }
        public string Value { get => _value; set => SetProperty(ref _value, value); }
        public decimal Multiplier { get => _multiplier; set => SetProperty(ref _multiplier, value); }
        public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
        public override DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
        public override DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }

        public virtual BctCalculationParam BctCalculationParam { get; set; }
    }
}
