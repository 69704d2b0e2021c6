/*
 * Sets up export columns for a flat PalletItem view. Beyond a fixed set of columns, it adds one
 * column for each entry of a name map supplied by the caller. The constructor stores that map,
 * builds the column list and only then assigns the item collection. LoadExportableFields creates
 * the fixed columns, with labels looked up by dotted resource key. It then appends the dynamic
 * columns, numbered after the highest fixed sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Dynamic.Core;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain.Components.Paginator;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.PalletsQualityControls
{
    public class PalletsQualityControlsViewExportViewModel : BaseViewExportViewModel<PalletItem>
    {
        /// <summary>
        /// Maps each additional field key to the label of its column; it must be set before
        /// LoadExportableFields runs, because the appended columns are built from it.
        /// </summary>
        public Dictionary<string, string> AdditionalNames { get; set; }

        public PalletsQualityControlsViewExportViewModel(ObservableCollection<PalletItem> itemsCollection, Dictionary<string, string> additionalNames)
        {
            // Assigned before LoadExportableFields because that method enumerates the map; a null
            // map would make the foreach in _buildAdditionalColums throw a NullReferenceException.
            AdditionalNames = additionalNames;
            LoadExportableFields();
            // The item collection is attached only after the column list is complete.
            ItemsCollection = itemsCollection;
        }
 

        public override void LoadExportableFields()
        {


            // Labels come from App.Resources.GetByKey with dotted keys rather than from typed
            // resource properties. Each getter reads a PalletItem property, and the two flag
            // columns use the HasBeenDownloaded_Export and HasBeenPrinted_Export properties.
            ExportableFields = new ObservableCollection<BaseViewExportableField<PalletItem>>()
            {
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label"), x => x.Sscc, 0),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), x => x.ExternalReference, 1),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletQuantity.Label"), x => x.Quantity, 2),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Lm.Label"), x => x.LinearMeters, 3),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.CustomerCode, 4),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), x => x.CustomerName1, 5),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, 6),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label"), x => x.ProductDescription1, 7),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label"), x => x.DepositCode, 8),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), x => x.DepositDescription, 9),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label"), x => x.DepositLocationDescription, 10),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label"), x => x.FormattedProductionOrderDocumentNumber, 11),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundDocumentNumber.Label"),x=>x.InboundDocumentNumber,12),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundDocumentDate.Label"),x=>x.InboundDocumentDate,13),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundHolderName.Label"),x=>x.InboundHolderName,14),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundDocumentNumber.Label"),x=>x.OutboundDocumentNumber,15),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundDocumentDate.Label"),x=>x.OutboundDocumentDate,15),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundHolderName.Label"),x=>x.OutboundHolderName,16),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.FatherPallet.Label"),x=>x.FatherPalletSscc,17),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Unloaded.Label"),x=>x.HasBeenDownloaded_Export,18),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Printed.Label"),x=>x.HasBeenPrinted_Export,19),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InStockFrom.Label"),x=>x.DaysInStock,20),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ExpirationDate.Label"),x=>x.ExpirationDate,21),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Order.Properties.ProductCustomerReference.Label"), x => x.ProductCustomerReference, 22),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.ProductDepositLocation.Label"), x => x.ProductDepositLocationCode, 23),

            };

            // Dynamic columns start one past the largest fixed sequence. The fixed list tops out
            // at 23, so the extra columns get 24, 25 and so on. Max runs over the list just built,
            // so it never sees an empty sequence here.
            _buildAdditionalColums(
                ExportableFields.Select(x => x.Sequence).Max() + 1);
        }

        /// <summary>
        /// Appends one column per AdditionalNames entry, taking index as the first sequence number
        /// and incrementing it after each column.
        /// </summary>
        private void _buildAdditionalColums(int index)
        {
            // Columns are added in the dictionary's enumeration order, and that order alone
            // decides which sequence number each extra column receives.
            foreach (var AdditionalName in AdditionalNames)
            {
                // Uses the overload that takes a property path string instead of a getter. For a
                // key "a-b" with label "Colour" and index 24, the column is titled Colour and
                // reads PalletQualityAdditionalFields["a-b"]. It receives "ab" as its third
                // argument and sequence 24, and the next entry then gets 25.
                ExportableFields.Add(new BaseViewExportableField<PalletItem>(AdditionalName.Value, $"PalletQualityAdditionalFields[\"{AdditionalName.Key}\"]", AdditionalName.Key.Replace("-", string.Empty),index++));
            }
        }
    }
}
