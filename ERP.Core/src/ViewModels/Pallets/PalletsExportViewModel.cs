/*
 * Defines which pallet columns can be exported and how each value is read, for a generic export
 * view model that works over PalletModel wrappers of Pallet entities. Each constructor hands its
 * source to the base class and then calls LoadUserDynaExportableFields. The source is either an
 * in-memory list of models or a paginator over entities. ModelBuilder wraps a single entity into a
 * PalletModel. LoadExportableFields supplies the fixed list of labelled getters, with sequence
 * numbers 0 to 23.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq.Dynamic.Core;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.Pallets
{
    public class PalletsExportViewModel : DynaExportViewModel<PalletModel, Pallet>
    {
        /// <summary>
        /// Builds the export from an already materialized set of PalletModel objects; the user
        /// field loading runs only after the base constructor has taken the models.
        /// </summary>
        public PalletsExportViewModel(IEnumerable<PalletModel> palletModels) : base(palletModels)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Builds the export from a paginator of Pallet entities instead of ready models; the user
        /// field loading again runs after the base constructor.
        /// </summary>
        public PalletsExportViewModel(Paginator<Pallet> paginator) : base(paginator)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// The optional entity, including the default null, is passed straight to the PalletModel
        /// constructor, so how a null entity is handled depends entirely on PalletModel.
        /// </summary>
        public override PalletModel ModelBuilder(Pallet entity = null)
        {
            return new PalletModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base implementation runs first, but the property is reassigned just below, so
            // any collection the base left in ExportableFields is replaced by the 24 entries
            // listed here.
            base.LoadExportableFields();

            // Each entry pairs a label from the typed Resources class with a getter over
            // PalletModel and a sequence number. Getters either reach into the wrapped Entity, for
            // example Entity.Product.ProductGroup.Description, or use a PalletModel property such
            // as CustomerName or DaysInStock. Sequences run 0 to 23 in list order.
            ExportableFields = new ObservableCollection<DynaExportableField<Pallet, PalletModel>>()
            {
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_Sscc_Label, x => x.Entity.Sscc, 0),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_TabItem_Properties_ExternalReferences_Label, x => x.Entity.ExternalReference, 1),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Default_Properties_Quantity_Label, x => x.Entity.Quantity, 2),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerName, 3),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.Entity.Product.ProductGroup.Description, 4),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Product_Properties_Code_Label, x => x.Entity.Product.Code, 5),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Product_Properties_Description_Label, x => x.Entity.Product.Description1, 6),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_ProductDepositLocation_Label, x => x.ProductDepositLocationCode, 7),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_DepositCode_Label, x => x.DepositCodeString, 8),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_DepositLocation_Label, x => x.DepositDescriptionString, 9),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_DepositLocation_Properties_DepositLocation_Label, x => x.DepositLocationDescriptionString, 10),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Default_Properties_Order_Label, x => x.OrderDocumentNumber, 11),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Order_Properties_JobNumber_Label, x => x.OrderJobFullName, 12),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_InboundDocumentNumber_Label, x => x.InboundDocumentNumber, 13),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_InboundDocumentDate_Label, x => x.InboundDocumentDate, 14),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_InboundHolderName_Label, x => x.InboundHolderName, 15),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_OutboundDocumentNumber_Label, x => x.OutboundDocumentNumber, 16),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_OutboundDocumentDate_Label, x => x.OutboundDocumentDate, 17),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_OutboundHolderName_Label, x => x.OutboundHolderName, 18),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_FatherPallet_Label, x => x.Entity.FatherPallet.Sscc, 19),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_Unloaded_Label, x => x.Entity.HasBeenDownloaded, 20),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_Printed_Label, x => x.Entity.HasBeenPrinted, 21),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Pallet_Properties_InStockOn_Label, x => x.DaysInStock, 22),
                new DynaExportableField<Pallet, PalletModel>(Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.FirstProductCustomerReference, 23),

            };
        }
    }
}
