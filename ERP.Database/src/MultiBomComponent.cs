/*
 * Links one part to a multi-part bill. It names a bill of materials, which is always required, an
 * optional multi bill and product, a decimal ratio, a job number, a produce flag and a component
 * type.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A component of a multi-part bill of materials: its bill, product and ratio.
    /// </summary>
    public class MultiBomComponent : BaseEntity
    {
        private int _bomId;
        /// <summary>
        /// Nullable, so a component can exist without a MultiBom. MultiBom below is set
        /// independently of this id.
        /// </summary>
        private int? _multiBomId;
        private int? _productId;
        /// <summary>
        /// Stored as given with no range check, and 0 on a new instance.
        /// </summary>
        private decimal _ratio;
        private bool _shouldProduce;
        /// <summary>
        /// JobNumber is a plain int, 0 on a new instance.
        /// </summary>
        private int _jobNumber;
        private MultiBomComponentType _type;

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int? MultiBomId
        {
            get { return _multiBomId; }
            set { SetProperty(ref _multiBomId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value); }
        }

        public bool ShouldProduce
        {
            get { return _shouldProduce; }
            set { SetProperty(ref _shouldProduce, value); }
        }

        public int JobNumber
        {
            get { return _jobNumber; }
            set { SetProperty(ref _jobNumber, value); }
        }

        public MultiBomComponentType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public virtual Bom Bom { get; set; }
        public virtual MultiBom MultiBom { get; set; }
        public virtual Product Product { get; set; }
    }
}
