using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a row of a transformation (production) document. A row either loads a product
    /// into stock (a positive quantity, new pallets made for it, like an inbound row) or unloads
    /// one (a negative quantity, existing pallets taken); the screens edit the quantity without
    /// its sign and the mode says which it is.
    /// </summary>
    public class DynaTransformationProductTransactionRowModel : DynaInboundProductTransactionRowModel
    {
        public DynaTransformationProductTransactionRowModel() : base() { }

        public DynaTransformationProductTransactionRowModel(ProductTransactionRow entity) : base(entity ?? new ProductTransactionRow()) { }

        public DynaTransformationProductTransactionRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaTransformationProductTransactionRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #region Document

        private DynaTransformationProductTransactionModel _transformationProductTransactionModel;

        /// <summary>
        /// The transformation document of the row.
        /// </summary>
        public DynaTransformationProductTransactionModel TransformationProductTransactionModel =>
            _transformationProductTransactionModel ??= new DynaTransformationProductTransactionModel(Entity.ProductTransaction);

        private PurchaseRequestModel _purchaseRequestModel;

        /// <summary>
        /// The purchase request the row consumes; null when it consumes none.
        /// </summary>
        public PurchaseRequestModel PurchaseRequestModel
        {
            get
            {
                if (Entity.PurchaseRequestId.IsNullOrZero())
                    return null;
                if (_purchaseRequestModel == null || _purchaseRequestModel.Entity.Id != Entity.PurchaseRequestId)
                {
                    var request = Entity.PurchaseRequest;
                    if (request == null)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            request = dbContext.PurchaseRequests.FirstOrDefault(x => x.Id == Entity.PurchaseRequestId);
                        }
                    }
                    _purchaseRequestModel = new PurchaseRequestModel(request);
                }
                return _purchaseRequestModel;
            }
        }

        /// <summary>
        /// Whether the row may be linked to the production orders a tray assembly started from
        /// (only in tray assembly, for products handled by UDC).
        /// </summary>
        public bool CanSeeOriginalProductionOrderRowsSearchList => TrayAssemblyHelper.IsTrayAssembly && TrayAssemblyHelper.IsUdcHandled;

        #endregion

        #region Mode and quantities

        private bool? _isModeLoad;

        /// <summary>
        /// Whether the row loads (true) or unloads (false); until chosen it follows the sign of
        /// the stored quantity, and is unknown (null) for a row without quantity.
        /// </summary>
        public bool? IsModeLoad
        {
            get
            {
                if (_isModeLoad.HasValue)
                    return _isModeLoad;
                if (Entity.MainQuantity != 0)
                    return Entity.MainQuantity > 0;
                return null;
            }
            set
            {
                _isModeLoad = value;
                if (value.HasValue && Entity.MainQuantity != 0 && (Entity.MainQuantity > 0) != value.Value)
                {
                    Entity.MainQuantity = -Entity.MainQuantity;
                    Entity.AlternativeQuantity = -Entity.AlternativeQuantity;
                    Entity.InvoiceQuantity = -Entity.InvoiceQuantity;
                }
                NotifyPropertyChanged(nameof(IsModeLoad));
            }
        }

        /// <summary>
        /// Set when the mode may no longer change (pallets already split or taken).
        /// </summary>
        public bool IsModeLocked { get; set; }

        private decimal Sign => IsModeLoad == false ? -1m : 1m;

        /// <summary>
        /// The main quantity without its sign; set, it takes the sign of the mode and the
        /// alternative quantity follows.
        /// </summary>
        public decimal AbsoluteMainQuantity
        {
            get => Math.Abs(Entity.MainQuantity);
            set
            {
                Entity.MainQuantity = Sign * Math.Abs(value);
                FromMainQuantityToAlternativeQuantity();
                NotifyPropertyChanged(nameof(AbsoluteMainQuantity));
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        /// <summary>
        /// The alternative quantity without its sign; set, it takes the sign of the mode.
        /// </summary>
        public decimal AbsoluteAlternativeQuantity
        {
            get => Math.Abs(Entity.AlternativeQuantity);
            set
            {
                Entity.AlternativeQuantity = Sign * Math.Abs(value);
                NotifyPropertyChanged(nameof(AbsoluteAlternativeQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        public int MainMeasureUnitId
        {
            get => Entity.MainMeasureUnitId;
            set
            {
                Entity.MainMeasureUnitId = value;
                FromMainQuantityToAlternativeQuantity();
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
            }
        }

        public int AlternativeMeasureUnitId
        {
            get => Entity.AlternativeMeasureUnitId;
            set
            {
                Entity.AlternativeMeasureUnitId = value;
                FromMainQuantityToAlternativeQuantity();
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            }
        }

        /// <summary>
        /// Converts the main quantity into the alternative unit by the product's sizes and
        /// grammage, rounded to the product group's decimals; left as it is when the units do not
        /// convert.
        /// </summary>
        public void FromMainQuantityToAlternativeQuantity()
        {
            if (Entity.ProductId == 0 || Entity.MainMeasureUnitId == 0 || Entity.AlternativeMeasureUnitId == 0)
                return;
            var product = Product;
            if (product == null)
                return;
            if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.MainMeasureUnitId, Entity.AlternativeMeasureUnitId,
                    product.Dimension1 ?? 0, product.Dimension2 ?? 0, product.Grammage ?? 0, Math.Abs(Entity.MainQuantity), out decimal alternative))
            {
                Entity.AlternativeQuantity = Sign * Math.Round(alternative, DecimalsNumber);
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(AbsoluteAlternativeQuantity));
            }
        }

        private bool? _areThereSplittedPallets;

        /// <summary>
        /// Whether a pallet of the row was split (it has pieces split from it, or is one), unless
        /// the row's screen has set what it worked out itself.
        /// </summary>
        public bool AreThereSplittedPallets
        {
            get => _areThereSplittedPallets ?? Entity.ProductTransactionRowPallets.Any(x => !x.IsDeleted && x.Pallet != null
                && (x.Pallet.FatherPalletId != null || x.Pallet.ChildrenPallets.Any(c => !c.IsDeleted)));
            set => _areThereSplittedPallets = value;
        }

        #endregion

        public override bool Validate()
        {
            Validator ??= new DynaTransfromationProductTransactionRowValidator();
            WarningValidator ??= new DynaTransfromationProductTransactionRowWarningValidator();
            return base.Validate();
        }
    }
}
