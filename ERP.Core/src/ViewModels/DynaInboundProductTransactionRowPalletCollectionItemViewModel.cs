/*
 * Wraps one pallet of an inbound product transaction row for an editable list, keeping the
 * pallet's main quantity and its alternative-unit quantity in step. Both quantity setters convert
 * between the row's two measure units with MeasureUnitModel.ConvertTo, round to the product
 * group's decimals, mirror the result onto the pallet, and then call PalletQuantityChanged on the
 * parent list. The parent list is reached by casting SourceInnerEditableListViewModel to
 * DynaInboundProductTransactionRowPalletsInnerEditableListViewModel, which supplies the
 * transaction row's units, dimensions and grammage. Setting an external reference can copy it to
 * every pallet in that list, and the CQ control flags compare the pallet's CQControlId with the
 * known PalletModel ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.Models;

using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using System.Data.SqlClient;
using ERP.Domain.Utilities.MathExtensions;
using System.Transactions;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the view model that exposes the <see cref="DynaInboundProductTransactionRowPalletModel"/> model.
    /// </summary>
    public class DynaInboundProductTransactionRowPalletCollectionItemViewModel : BaseCollectionItemViewModel<DynaInboundProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        #region Properties & Fields - Non-Public

        /// <summary>
        /// Gets or sets the alternative quantity.
        /// </summary>
        private decimal _alternativeQuantity;

        #endregion

        #region Properties & Fields - Public

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public decimal Quantity
        {
            get
            {
                // Quantity is read from the transaction-row pallet entity, not from the pallet
                // itself; the setters keep the two equal.
                return Model.Entity.Quantity;
            }
            set
            {
                // The row entity and its pallet are both updated so that they never disagree after
                // an edit from this view model.
                Model.Entity.Quantity = value;
                Model.Entity.Pallet.Quantity = Model.Entity.Quantity;

                // A fresh context is opened on every set, so typing into the field queries the
                // database on each change.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The cast requires the parent list to be a
                    // DynaInboundProductTransactionRowPalletsInnerEditableListViewModel; with any
                    // other list the as-cast yields null.
                    var productTransactionRow = (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow;
                    // Rounding precision comes from the product group's DecimalsNumber, and is 2
                    // when the pallet has no product id; First throws if a set id matches no
                    // product.
                    var productDecimalsNumber = !MathExtensions.IsNullOrZero(Model.Pallet.ProductId) ? dbContext.Products.Include("ProductGroup").Where(x => x.Id == Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                    // Converts from the main unit to the alternative unit, then rounds; for
                    // example, a converted 12.34567 with DecimalsNumber 3 is stored as 12.346.
                    _alternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId, productTransactionRow.MainMeasureUnitId, productTransactionRow.AlternativeMeasureUnitId, productTransactionRow.Dimension1, productTransactionRow.Dimension2, productTransactionRow.Grammage.GetValueOrDefault(), Model.Entity.Quantity, decimal.Zero), productDecimalsNumber);
                }

                // Both properties are raised because one edit changes both bound values.
                NotifyPropertyChanged(nameof(Quantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));

                (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).PalletQuantityChanged();
            }
        }

        /// <summary>
        /// Gets or sets the pallet external reference.
        /// </summary>
        public string ExternalReference
        {
            get
            {
                return Model.Entity.Pallet.ExternalReference;
            }
            set
            {
                Model.Entity.Pallet.ExternalReference = value;
                // Propagation happens only when no other pallet holds a non-empty reference
                // different from the new value. With references "", "" setting the first to X
                // copies X to both; later setting the second to Y leaves the first at X and
                // changes only the second.
                if (!(SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).InboundProductTransactionRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.Pallet.ExternalReference != null &&
                    x.Model.Entity.Pallet.ExternalReference != string.Empty && x.Model.Entity.Pallet.ExternalReference != value))
                {
                    foreach (var transactionRowPallet in (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).InboundProductTransactionRowPalletCollectionItemViewModels)
                    {
                        // Copies this pallet's reference, already set above, onto every item
                        // including this one, and raises the change on each so all rows refresh.
                        transactionRowPallet.Model.Entity.Pallet.ExternalReference = Model.Entity.Pallet.ExternalReference;
                        transactionRowPallet.NotifyPropertyChanged(nameof(ExternalReference));
                    }
                }

                NotifyPropertyChanged(nameof(ExternalReference));
            }
        }

        /// <summary>
        /// Gets or sets a value for displaying and controling of the existing alternative quantity.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get
            {
                var productTransactionRow = (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow;
                // For import rows whose stored alternative quantity is still zero, the value is
                // derived from Quantity on each read without being cached, so every such read
                // queries the product again.
                if (_alternativeQuantity == 0 && productTransactionRow.ReturnType == Database.ReturnType.Import)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productDecimalsNumber = !MathExtensions.IsNullOrZero(Model.Pallet.ProductId) ? dbContext.Products.Include("ProductGroup").Where(x => x.Id == Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                        // Same main-to-alternative conversion and rounding as the Quantity setter.
                        return Math.Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId, productTransactionRow.MainMeasureUnitId, productTransactionRow.AlternativeMeasureUnitId, productTransactionRow.Dimension1, productTransactionRow.Dimension2, productTransactionRow.Grammage.GetValueOrDefault(), Model.Entity.Quantity, decimal.Zero), productDecimalsNumber);
                    }
                }

                return _alternativeQuantity;
            }
            set
            {
                // The typed value is kept unrounded; only the derived main quantity below is
                // rounded.
                _alternativeQuantity = value;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRow = (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow;
                    var productDecimalsNumber = !MathExtensions.IsNullOrZero(Model.Pallet.ProductId) ? dbContext.Products.Include("ProductGroup").Where(x => x.Id == Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                    // Converts in the reverse direction, alternative unit to main unit. For
                    // example, a result of 4.005 with the default 2 decimals becomes 4 under
                    // Math.Round's banker's rounding, since 4.005 sits exactly halfway and rounds
                    // to the even digit.
                    Model.Entity.Quantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Pallet.ProductId, productTransactionRow.AlternativeMeasureUnitId, productTransactionRow.MainMeasureUnitId, productTransactionRow.Dimension1, productTransactionRow.Dimension2, productTransactionRow.Grammage.GetValueOrDefault(), _alternativeQuantity, decimal.Zero), productDecimalsNumber);
                    // Mirrors the derived quantity onto the pallet, as the Quantity setter does.
                    Model.Entity.Pallet.Quantity = Model.Entity.Quantity;
                }

                // Quantity changed as a side effect, so it is raised as well as the edited
                // property.
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(Quantity));

                (SourceInnerEditableListViewModel as DynaInboundProductTransactionRowPalletsInnerEditableListViewModel).PalletQuantityChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the linked product is paper roll
        /// </summary>
        public bool IsPaperRoll
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each read opens a new context and queries the database. Like the quantity
                    // setters, a missing product id is handled without a query; First throws when
                    // a set product id matches no product.
                    if (MathExtensions.IsNullOrZero(Model.Pallet.ProductId))
                        return false;
                    // Material is reached through ProductGroup, so both levels are included in the
                    // query before First runs.
                    var material = dbContext.Products.Include("ProductGroup").Include("ProductGroup.Material").Where(x => x.Id == Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.Material;
                    // Only the material's ProductTypeId decides the result; a product whose group
                    // or material is absent would fail on dereference rather than return false.
                    return material.ProductTypeId == ProductGroupProductTypes.PaperRoll;
                }
            }
        }

        /// <summary>
        /// Gets if a CQControl is assigned to the transaction row pallet
        /// </summary>
        public bool IsCQControlHandeld => Model != null && Model.Pallet != null && !Model.Pallet.CQControlId.IsNullOrZero();

        /// <summary>
        /// Gets if the CQControl is ToCheck
        /// </summary>
        public bool IsCQControlToCheck => IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.ToCheckCQControlId;

        /// <summary>
        /// Gets if the CQControl is Suitable
        /// </summary>
        public bool IsCQControlSuitable => IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.SuitableCQControlId;

        /// <summary>
        /// Gets if the CQControl is Unsuitable
        /// </summary>
        public bool IsCQControlUnsuitable => IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.UnsuitableCQControlId;

        #endregion

        #region Constructors

        #region Constructors - Public

        /// <summary>
        /// The list argument is the typed parent that the setters cast
        /// SourceInnerEditableListViewModel back to; the dbContext argument goes only to the base,
        /// while the properties above open their own short-lived contexts.
        /// </summary>
        public DynaInboundProductTransactionRowPalletCollectionItemViewModel(DynaInboundProductTransactionRowPalletModel model, DynaWindow window, ErpDatabaseContainer dbContext, DynaInboundProductTransactionRowPalletsInnerEditableListViewModel inboundProductTransactionRowPalletsInnerEditableListViewModel) : base(model, window, dbContext, inboundProductTransactionRowPalletsInnerEditableListViewModel) { }

        #endregion

        #endregion
    }
}
