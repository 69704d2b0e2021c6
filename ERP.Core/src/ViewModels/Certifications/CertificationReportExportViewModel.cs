/*
 * Defines the export columns for credit-group product transaction rows and how each row model is
 * built from a ProductTransactionRow entity. The constructor hands an already-built model list to
 * the base export view model and then calls LoadUserDynaExportableFields. LoadExportableFields
 * runs the base version first and then sets ExportableFields to a fixed list of twelve columns.
 * Each column pairs a resource label with a selector over the row model and a position from 0 to
 * 11.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Certifications
{
    class CertificationReportExportViewModel : DynaExportViewModel<CreditGroupProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Takes ready-made models rather than a paginator, so the rows to export are fixed when
        /// the view model is created.
        /// </summary>
        public CertificationReportExportViewModel(IEnumerable<CreditGroupProductTransactionRowModel> modelsList) : base(modelsList, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps the entity in a new row model; with the default argument, null is passed straight
        /// to the model constructor.
        /// </summary>
        public override CreditGroupProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            return new CreditGroupProductTransactionRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base call runs first, so any list it assigns to ExportableFields is then
            // replaced by the assignment below, while its other effects still happen.
            base.LoadExportableFields();

            // The third argument of each field follows list order from 0 to 11, so a new column
            // needs the next free index. Some selectors read computed row-model properties such as
            // CreditGroup, HolderName, NetWeight, CertificationCredit and OrderName. Others walk
            // the entity's navigation chain, for example
            // Entity.ProductTransaction.TransactionType.Description, so those related entities
            // must be reachable when a row is exported.
            ObservableCollection<DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>> tmp = new ObservableCollection<DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>>
            {
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_CreditGroup_Label, p => p.CreditGroup, 0),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, p => p.Entity.ProductTransaction.DocumentNumber, 1),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_TransactionType_Label, p => p.Entity.ProductTransaction.TransactionType.Description, 2),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, p => p.Entity.ProductTransaction.DocumentDate, 3),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_HolderName_Label, p => p.HolderName, 4),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_Product_Properties_Product_Label, p => p.Entity.Product.Description1, 5),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_CustomerRow_Properties_Quantity_Label, p => p.Entity.MainQuantity, 6),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_Product_Properties_MainMeasureUnit_Label, p => p.Entity.MainMeasureUnit.Code, 7),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_QuoteRow_Properties_ConaiWeight_Label, p => p.NetWeight, 8),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_Certification_Credits_Label, p => p.CertificationCredit, 9),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.Entities_Product_Properties_Certification_Label, p => p.Entity.Certification.Description, 10),
                new DynaExportableField<ProductTransactionRow, CreditGroupProductTransactionRowModel>(Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_Order_Box, p => p.OrderName, 11),

            };

            // The collection is assigned only after it is fully built, so anything bound to
            // ExportableFields sees all twelve columns at once rather than a growing list.
            ExportableFields = tmp;
        }
    }
}
