/*
 * Builds the column list used to export pallet items: fourteen fixed columns, each with a
 * localized header and a value selector, then one extra column for each entry in a dictionary the
 * caller supplies. The constructor stores that dictionary before it loads the fields, because the
 * step that adds the extra columns reads it. The items collection is assigned only after the
 * fields exist. The extra columns get sequence numbers that continue past the largest Sequence
 * among the fixed fields.
 */
#nullable enable

using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.FinishedPalletQualityControl
{
    internal class FinishedPalletQualityControlViewExportViewModel : BaseViewExportViewModel<PalletItem>
    {
        #region Properties

        /// <summary>
        /// Each value becomes the header of an extra column. Each key goes into an indexer-style
        /// string in the form FinishedPalletQualityAdditionalFields["key"], and is also passed with
        /// its hyphens removed.
        /// </summary>
        public Dictionary<string, string> AdditionalNames { get; set; }

        #endregion Properties 

        public FinishedPalletQualityControlViewExportViewModel(ObservableCollection<PalletItem> itemsCollection, Dictionary<string, string> additionalNames)
        {
            // Must be set before LoadExportableFields runs, because _buildAdditionalColums
            // iterates this dictionary; a null dictionary would throw there.
            AdditionalNames = additionalNames;

            LoadExportableFields();

            ItemsCollection = itemsCollection;
        }

        public override void LoadExportableFields()
        {
            var exportableFields = new ObservableCollection<BaseViewExportableField<PalletItem>>
            {
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label"), x => x.FormattedProductionOrderDocumentNumber, FieldGroupSequence: 0),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.CustomerCode, FieldGroupSequence: 1),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), x => x.CustomerName1, FieldGroupSequence: 2),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label"), x => x.Sscc, FieldGroupSequence: 3),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"), x => x.PalletSequence, FieldGroupSequence: 4),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletQuantity.Label"), x => x.Quantity, FieldGroupSequence: 5),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, FieldGroupSequence: 6),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label"), x => x.ProductDescription1, FieldGroupSequence: 7),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("ComboBoxes.ChargeTypes.Items.OutboundDocument"), x => x.OutboundDocumentNumber, FieldGroupSequence: 8),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.OutboundDocumentDate, FieldGroupSequence: 9),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundHolderName.Label"), x => x.OutboundHolderName , FieldGroupSequence: 10),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundHolderCode.Label"), x => x.OutboundHolderCode, FieldGroupSequence: 11),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Unloaded.Label"), x => x.HasBeenDownloaded_Export, FieldGroupSequence: 12),
                new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.Bct.Label"), x => x.Bct, FieldGroupSequence: 13)
            };

            // ExportableFields is assigned before the extra columns are built because the helper
            // adds straight into it. The start index is one past the largest Sequence among the
            // fixed fields: if that is 13, the first extra column gets 14 and the next gets 15.
            // Max cannot fail on an empty list here, since the fixed list is never empty.
            ExportableFields = exportableFields;

            //additional properties
            _buildAdditionalColums(ExportableFields.Select(x => x.Sequence).Max() + 1);
        }

        /// <summary>
        /// Appends one exportable field for each AdditionalNames entry, in the dictionary's
        /// enumeration order, with consecutive sequence numbers starting at index.
        /// </summary>
        private void _buildAdditionalColums(int index)
        {
            foreach (var item in AdditionalNames)
            {
                // index++ hands out the current value and then increments it. For example, a key
                // "a-b" with value "Header" gives the header "Header", the string
                // FinishedPalletQualityAdditionalFields["a-b"] and the third argument "ab". Keys
                // that differ only by hyphens therefore share the same third argument.
                ExportableFields.Add(new BaseViewExportableField<PalletItem>(item.Value, $"FinishedPalletQualityAdditionalFields[\"{item.Key}\"]", item.Key.Replace("-", string.Empty), index++));
            }
        }
    }
}
