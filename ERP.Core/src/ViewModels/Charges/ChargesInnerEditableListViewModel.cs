/*
 * Manages the editable list of charges attached to one quote row, sales order row or contract row,
 * opening add and edit dialogs over the father collection handed to the base class. Each
 * constructor records which row is the parent, plus the customer, currency and date of the owning
 * document. A quick-charge command takes the string "Cutter", "Stereo" or "Pallet". It is enabled
 * only when the parent row's product has a non-deleted BOM with matching routing materials or
 * pallet type details. Running it collects product ids and opens prefilled add dialogs one after
 * another, each started from the previous dialog's callback.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Charges;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.Charges
{
    public class ChargesInnerEditableListViewModel : BaseInnerEditableListViewModel<ChargeModel, Charge>
    {
        /// <summary>
        /// Created on first read of BuildQuickChargeCommand and reused afterwards. The command
        /// parameter is cast with "as string", so a non-string parameter becomes null, matches no
        /// mode, disables the command and collects no ids.
        /// </summary>
        private DelegateCommand _buildQuickChargeCommand;

        public DelegateCommand BuildQuickChargeCommand
        {
            get
            {
                if (this._buildQuickChargeCommand == null)
                    this._buildQuickChargeCommand = new DelegateCommand(delegate (object param)
                    {
                        this.BuildQuickCharge(param as string);
                    }, delegate (object param)
                    {
                        return this.CanBuildQuickCharge(param as string);
                    });
                return this._buildQuickChargeCommand;
            }
        }

        /// <summary>
        /// Each constructor sets at most one of these three. When several are set, the quick-charge
        /// logic reads the sales order row first, then the quote row, then the contract row.
        /// </summary>
        private SalesOrderRow _fatherSalesOrderRow;
        private QuoteRow _fatherQuoteRow;
        private ContractRow _fatherContractRow;
        /// <summary>
        /// Plain public fields, so changing them raises no property-changed notification, unlike
        /// the Father properties below.
        /// </summary>
        public int CustomerId;
        public int CurrencyId;
        public DateTime? Date;

        public SalesOrderRow FatherSalesOrderRow { get { return _fatherSalesOrderRow; } set { this._fatherSalesOrderRow = value; NotifyPropertyChanged("FatherSalesOrderRow"); } }
        public QuoteRow FatherQuoteRow { get { return _fatherQuoteRow; } set { this._fatherQuoteRow = value; NotifyPropertyChanged("FatherQuoteRow"); } }
        public ContractRow FatherContractRow { get { return _fatherContractRow; } set { this._fatherContractRow = value; NotifyPropertyChanged("FatherContractRow"); } }
        public bool IsView { get; set; }

        /// <summary>
        /// Leaves every Father row null, CustomerId and CurrencyId at 0 and Date null, so
        /// CanBuildQuickCharge always returns false for a list built this way.
        /// </summary>
        public ChargesInnerEditableListViewModel(ObservableCollection<Charge> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public ChargesInnerEditableListViewModel(Quote quote, QuoteRow fatherEntity, ObservableCollection<Charge> fatherCollection, ErpDatabaseContainer dbContext, bool isView = false)
            : base(fatherCollection, dbContext)
        {
            FatherQuoteRow = fatherEntity;
            // A quote without customer or currency yields 0 here rather than null.
            this.CustomerId = quote.CustomerId.GetValueOrDefault();
            this.CurrencyId = quote.CurrencyId.GetValueOrDefault();
            this.Date = quote.Date;
            IsView = isView;
        }

        public ChargesInnerEditableListViewModel(SalesOrderRowModel fatherEntityModel, ObservableCollection<Charge> fatherCollection, ErpDatabaseContainer dbContext, bool isView = false)
            : base(fatherCollection, dbContext)
        {
            this.FatherSalesOrderRow = fatherEntityModel.Entity;
            this.CurrencyId = fatherEntityModel.CurrencyId.GetValueOrDefault();
            this.CustomerId = fatherEntityModel.CustomerId;
            // The null-conditional leaves Date null when the sales order row has no Order loaded
            // or linked.
            this.Date = fatherEntityModel.Entity.Order?.Date;
            IsView = isView;
        }

        public ChargesInnerEditableListViewModel(Contract contract, ContractRow fatherContractRow, ObservableCollection<Charge> fatherCollection, ErpDatabaseContainer dbContext, bool isView = false)
            : base(fatherCollection, dbContext)
        {
            FatherContractRow = fatherContractRow;
            this.CustomerId = contract.CustomerId;
            this.CurrencyId = contract.CurrencyId;
            this.Date = contract.Date;
            IsView = isView;
        }

        public override void Add(object param)
        {
            // The add dialog starts from an empty Charge, and ChargeAdd receives this view model
            // so it can work with this list.
            WindowsManager.OpenWindowDialog(new AddWindow(new ChargeAdd(this, new ChargeModel(new Charge())), false), this.Window, "Charges.ChargeAdd.Title.Label");
        }

        public override void Delete(ChargeModel model)
        {
        }

        public override void Edit(ChargeModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new ChargeEdit(this, model), false), this.Window, "Charges.ChargeEdit.Title.Label");
        }

        public override ChargeModel ModelBuilder(Charge entity)
        {
            return new ChargeModel(entity);
        }

        private bool CanBuildQuickCharge(string mode)
        {
            // No parent row means nothing to derive a product from, so the command stays disabled.
            if (this.FatherSalesOrderRow != null || this.FatherQuoteRow != null || this.FatherContractRow != null)
            {
                int productId;
                if (this.FatherSalesOrderRow != null)
                {
                    productId = this.FatherSalesOrderRow.ProductId;
                }
                else if (this.FatherQuoteRow != null)
                {
                    productId = this.FatherQuoteRow.ProductId;
                }
                else
                {
                    productId = this.FatherContractRow.ProductId;
                }
                // Every mode requires at least one non-deleted BOM for the parent product;
                // otherwise the result is false even if routing data exists.
                if (DbContext.Boms.Any(x => x.ProductId == productId && !x.IsDeleted))
                {
                    int cutterTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
                    int stereoTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;
                    int colorTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Color;
                    switch (mode)
                    {
                        case "Cutter":
                            // A routing material counts when its routing has components, the BOM
                            // of the first component belongs to the parent product, the material's
                            // product group type is cutter and the material is not deleted.
                            return DbContext.BomRoutingMaterials.Where(x => x.BomRouting.BomComponents
                                                    .Any() && x.BomRouting.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.Product.ProductGroup.Material.ProductTypeId == cutterTypeId && !x.IsDeleted).Any();
                        case "Stereo":
                            // Stereo is enabled either by a cliche-type material, or by a
                            // color-type material that points to a stereo product. Both queries
                            // are evaluated before combining.
                            bool isBomStereo = DbContext.BomRoutingMaterials.Where(x => x.BomRouting.BomComponents
                                                    .Any() && x.BomRouting.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.Product.ProductGroup.Material.ProductTypeId == stereoTypeId && !x.IsDeleted).Any();
                            bool isBomRoutingMaterialStereo = DbContext.BomRoutingMaterials.Where(x => x.BomRouting.BomComponents
                                                    .Any() && x.BomRouting.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.Product.ProductGroup.Material.ProductTypeId == colorTypeId && !x.IsDeleted && x.StereoProductId != null).Any();
                            return isBomStereo || isBomRoutingMaterialStereo;
                        case "Pallet":
                            // Distinct pallet type ids from the product's non-deleted routings
                            // that have a pallet type; routings without one are skipped.
                            List<int> palletTypeList = DbContext.BomRoutings
                                .Where(x => x.BomComponents.Any() &&
                                            x.BomComponents.FirstOrDefault().Bom.ProductId == productId &&
                                            x.PalletTypeId != null &&
                                            !x.IsDeleted)
                                .Select(x => x.PalletTypeId.Value)
                                .Distinct()
                                .ToList();

                            // Runs one query per pallet type and returns true at the first type
                            // with a non-deleted detail row.
                            foreach (int palletTypeId in palletTypeList)
                            {
                                if (DbContext.PalletTypeDetails.Where(x => x.PalletTypeId == palletTypeId && !x.IsDeleted).Any())
                                {
                                    return true;
                                }
                            }
                            // Falls through to false, which is also the result for any mode other
                            // than the three handled ones.
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same queries as CanBuildQuickCharge, but collects product ids instead of only
        /// testing whether rows exist. It does not recheck the BOM condition itself.
        /// </summary>
        private void BuildQuickCharge(string mode)
        {
            List<int> productIds = new List<int>();
            int cutterTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
            int stereoTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;
            int colorTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Color;

            int productId;
            if (this.FatherSalesOrderRow != null)
            {
                productId = this.FatherSalesOrderRow.ProductId;
            }
            else if (this.FatherQuoteRow != null)
            {
                productId = this.FatherQuoteRow.ProductId;
            }
            else
            {
                productId = this.FatherContractRow.ProductId;
            }

            switch (mode)
            {
                case "Cutter":
                    // One id per matching material, so a product used by two cutter materials
                    // appears twice and gets two dialogs.
                    productIds.AddRange(DbContext.BomRoutingMaterials.Where(x => x.BomRouting.BomComponents
                                    .Any() && x.BomRouting.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.Product.ProductGroup.Material.ProductTypeId == cutterTypeId && !x.IsDeleted)
                                    .Select(x => x.ProductId).ToList());
                    break;
                case "Stereo":
                    productIds.AddRange(DbContext.BomRoutingMaterials.Where(x => x.BomRouting.BomComponents
                                    .Any() && x.BomRouting.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.Product.ProductGroup.Material.ProductTypeId == stereoTypeId && !x.IsDeleted)
                                    .Select(x => x.ProductId).ToList());
                    // For color materials, the id taken is StereoProductId, not the material's own
                    // ProductId.
                    productIds.AddRange(DbContext.BomRoutingMaterials.Where(x => x.BomRouting.BomComponents
                                    .Any() && x.BomRouting.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.Product.ProductGroup.Material.ProductTypeId == colorTypeId && !x.IsDeleted && x.StereoProductId != null)
                                    .Select(x => x.StereoProductId.Value).ToList());
                    break;
                case "Pallet":
                    List<int> palletTypeList = DbContext.BomRoutings
                                                        .Where(x => x.BomComponents.Any() && x.BomComponents.FirstOrDefault().Bom.ProductId == productId && x.PalletTypeId != null && !x.IsDeleted)
                                                        .Select(x => x.PalletTypeId.Value).Distinct().ToList();
                    foreach (int palletTypeId in palletTypeList)
                    {
                        // Take(1) keeps at most one detail product per pallet type. For example,
                        // two pallet types with three details each add two ids.
                        productIds.AddRange(DbContext.PalletTypeDetails.Where(x => x.PalletTypeId == palletTypeId && !x.IsDeleted).Select(x => x.ProductId).Take(1).ToList());
                    }
                    break;
            }
            // An empty list opens no dialog at all.
            this._openChargeAdd(productIds, 0);
        }

        /// <summary>
        /// Opens the dialog for productIds[index] and passes a callback that opens the next index.
        /// Dialogs therefore appear one at a time, in list order, and the recursion stops once
        /// index reaches Count.
        /// </summary>
        private void _openChargeAdd(List<int> productIds, int index)
        {
            if (index < productIds.Count)
            {
                int productId = productIds[index];
                // A zero id, or a null result from ChargeModel.BuildQuickCharge, opens no dialog
                // and registers no callback. The chain therefore ends there, and later ids in the
                // list are not shown.
                if (!((int?)productId).IsNullOrZero())
                {
                    Charge quickCharge = ChargeModel.BuildQuickCharge(productId, DbContext);

                    if (quickCharge != null)
                    {
                        WindowsManager.OpenWindowDialog(new AddWindow(new ChargeAdd(this, new ChargeModel(quickCharge)), false), this.Window, "Charges.ChargeAdd.Title.Label"
                            , () =>
                            {
                                // The lambda captures index; incrementing it before recursing
                                // moves the chain to the next product id.
                                index++;
                                this._openChargeAdd(productIds, index);
                            });
                    }
                }
            }
        }
    }
}
