/*
 * Holds one item's availability data (a base entity, its code, a deposit location given as text or
 * as an id, a system status id and an availability date), all set through the constructor.
 * ParsedCode builds a "group/product" code for Tool and StereoDefinition entities and otherwise
 * returns the stored Code unchanged.
 */
using ERP.Database;
using System;

namespace ERP.Core.Models
{
    public class MaterialAvailability
    {
        public BaseEntity Entity { get; set; }

        public string Code { get; set; }

        public string DepositLocationString { get; set; }

        public int? DepositLocationId { get; set; }

        public int? SystemStatusId { get; set; }

        public DateTime? AvailabilityDate { get;set; }

        public string ParsedCode
        {
            get
            {
                // For a Tool whose product code is "A" in group "G", this gives "G/A". The
                // entity's Product and that Product's ProductGroup must be non-null here.
                if (Entity is Tool) return ((Tool)Entity).Product.ProductGroup.Code + "/" + ((Tool)Entity).Product.Code;

                if (Entity is StereoDefinition) return ((StereoDefinition)Entity).Product.ProductGroup.Code + "/" + ((StereoDefinition)Entity).Product.Code;

                return Code;
            }
        }

        public MaterialAvailability(BaseEntity entity, string code, string depositLocationString, int? depositLocationId, int? systemStatusId, DateTime? availabilityDate)
        {
            Entity = entity;
            Code = code;
            DepositLocationString = depositLocationString;
            DepositLocationId = depositLocationId;
            SystemStatusId = systemStatusId;
            AvailabilityDate = availabilityDate;
        }
    }
}
