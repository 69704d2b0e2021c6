using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a pallet type's material: a product (and how much of it) a pallet of the type is
    /// made with.
    /// </summary>
    public class PalletTypeDetailModel : BaseModel<PalletTypeDetail, IGenericTable<ITableField>>
    {
        public PalletTypeDetailModel() : base() { }

        public PalletTypeDetailModel(PalletTypeDetail entity) : base(entity ?? new PalletTypeDetail()) { }

        public PalletTypeDetailModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public PalletTypeDetailModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new PalletTypeDetailValidator();
            return base.Validate();
        }
    }
}
