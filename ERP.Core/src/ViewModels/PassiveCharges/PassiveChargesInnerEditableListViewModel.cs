/*
 * Manages the passive charges list shown inside a purchase order row. Add and Edit open dialogs
 * that receive this list model, and ModelBuilder wraps each entity in a PassiveChargeModel. The
 * quick-build command copies template charges from a subcontractor work into the father
 * collection. That work is found through the row's product BOM components and the row's supplier.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PassiveCharges;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Database;

namespace ERP.Core.ViewModels.PassiveCharges
{
    public class PassiveChargesInnerEditableListViewModel : BaseInnerEditableListViewModel<PassiveChargeModel, PassiveCharge>
    {
        private DelegateCommand _buildQuickPassiveChargeCommand;

        /// <summary>
        /// When null, the quick-build command is disabled and does nothing.
        /// </summary>
        public PurchaseOrderRowModel FatherPurchaseOrderRowModel { get; set; }

        public DelegateCommand BuildQuickPassiveChargeCommand
        {
            get => _buildQuickPassiveChargeCommand ?? (_buildQuickPassiveChargeCommand =
                       new DelegateCommand(param => BuildQuickPassiveCharge(), param => CanBuildQuickPassiveCharge()));
        }

        public bool IsView { get; set; }

        public PassiveChargesInnerEditableListViewModel(
            ObservableCollection<PassiveCharge> fatherCollection, ErpDatabaseContainer dbContext,
            PurchaseOrderRowModel fatherPurchaseOrderRowModel = null,
            bool isView = false)
            : base(fatherCollection, dbContext)
        {
            FatherPurchaseOrderRowModel = fatherPurchaseOrderRowModel;
            IsView = isView;
        }

        /// <summary>
        /// Enabled only when a non-deleted BOM component for the row's product has a routing whose
        /// subcontractor work belongs to the row's supplier and owns at least one non-deleted
        /// passive charge.
        /// </summary>
        private bool CanBuildQuickPassiveCharge()
        {
            if (FatherPurchaseOrderRowModel == null)
                return false;

            var productId = FatherPurchaseOrderRowModel.ProductId;
            return DbContext.BomComponents
                .Any(x => !x.IsDeleted &&
                          x.ProductId == productId &&
                          x.BomRouting.SubContractorWork.SupplierId == FatherPurchaseOrderRowModel.SupplierModel.Entity.Id &&
                          x.BomRouting.SubContractorWork.PassiveCharges.Any(y => !y.IsDeleted));

        }

        private void BuildQuickPassiveCharge()
        {
            if (FatherPurchaseOrderRowModel == null)
                return;

            var productId = FatherPurchaseOrderRowModel.ProductId;
            // Takes the subcontractor work id from the first matching component's routing, or null
            // when nothing matches. Unlike the CanExecute check, this query does not require the
            // work to have charges.
            var subcontractorWorkId = DbContext.BomComponents
                .Where(x => !x.IsDeleted &&
                          x.ProductId == productId &&
                          x.BomRouting.SubContractorWork.SupplierId ==
                          FatherPurchaseOrderRowModel.SupplierModel.Entity.Id)
                .Select(x => x.BomRouting.SubcontractorWorkId).FirstOrDefault();

            if (subcontractorWorkId != null)
            {
                // Templates are the work's non-deleted charges not yet bound to a purchase order
                // row. They are loaded without tracking, so the edits below are not tracked by the
                // context for those stored rows.
                List<PassiveCharge> passiveCharges = DbContext.PassiveCharges.Where(x =>
                        !x.IsDeleted && x.SubcontractorWorkId == subcontractorWorkId.Value && x.PurchaseOrderRowId == null)
                    .AsNoTracking().ToList();

                foreach (PassiveCharge passiveCharge in passiveCharges)
                {
                    // Each copy is reset to id 0 and unlinked from the work, then bound to this
                    // purchase order row.
                    passiveCharge.Id = 0;
                    passiveCharge.SubcontractorWorkId = null;
                    passiveCharge.PurchaseOrderRowId = FatherPurchaseOrderRowModel.Entity.Id;

                    // Skips a copy when the collection already has a non-deleted charge for the
                    // same product. If two templates share a product, only the first is added,
                    // since the second sees it.
                    if (!FatherCollection.Any(x => !x.IsDeleted && x.ProductId == passiveCharge.ProductId))
                    {
                        FatherCollection.Add(passiveCharge);
                    }
                }

                // Raises a change notice named ModelsList after all copies are added.
                NotifyPropertyChanged("ModelsList");
            }
        }

        /// <summary>
        /// Opens the add dialog with a model around a new, empty PassiveCharge and passes this list
        /// model to the control.
        /// </summary>
        public override void Add(object param)
        {
            WindowsManager.OpenWindowDialog(new AddWindow(new PassiveChargeAdd(this, new PassiveChargeModel(new PassiveCharge())), false), Window,
                "PassiveCharges.PassiveChargeAdd.Title.Label");
        }

        public override void Delete(PassiveChargeModel model)
        {
        }

        public override void Edit(PassiveChargeModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new PassiveChargeEdit(this, model), false), Window,
                "PassiveCharges.PassiveChargeEdit.Title.Label");
        }

        public override PassiveChargeModel ModelBuilder(PassiveCharge entity)
        {
            return new PassiveChargeModel(entity);
        }
    }
}
