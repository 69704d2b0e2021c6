/*
 * Records a Bom paired with an alternative Product, one soft-deletable row per pairing. BomId and
 * AlternativeProductId hold the keys, while the virtual Bom and AlternativeProduct properties give
 * the same records as entities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class BomAlternativeSheet : BaseEntity
    {
        int _id;
        int _bomId;
        int _alternativeProductId;
        bool _isDeleted;
        DateTime _createdAt;
        DateTime _updatedAt;

        public BomAlternativeSheet()
        {
            IsDeleted = false;
        }

        public override int Id { get => _id; set => SetProperty(ref _id, value); }
        public int BomId { get => _bomId; set => SetProperty(ref _bomId, value); }
        /// <summary>
        /// The name matches the AlternativeProduct navigation plus Id, so Entity Framework's naming
        /// convention uses it as that reference's foreign key.
        /// </summary>
        public int AlternativeProductId { get => _alternativeProductId; set => SetProperty(ref _alternativeProductId, value); }
        public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
        public override DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
        public override DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }

        public virtual Bom Bom { get; set; }
        public virtual Product AlternativeProduct { get; set; }
    }
}
