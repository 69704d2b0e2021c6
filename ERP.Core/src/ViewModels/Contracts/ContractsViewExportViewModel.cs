/*
 * Builds the list of columns the export window offers for contract rows, one field per column with
 * a localized header and a selector over a ContractRowItem. The constructor calls
 * LoadUserBaseViewExportableFields, and LoadExportableFields first lets the base class run its own
 * loading, then builds a new collection and assigns it to ExportableFields as a whole. The first
 * block of fields reads header data from the row's parent contract through ContractItem, and the
 * second block reads values held on the row itself. Column order follows the order of the Add
 * calls.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Contracts
{
    /// <summary>
    /// Export view model for ContractRowItem rows, so each exported line is one contract row, with
    /// the parent contract's data repeated on every row of that contract.
    /// </summary>
    internal class ContractsViewExportViewModel : BaseViewExportViewModel<ContractRowItem>
    {
        /// <summary>
        /// The collection passed in holds the rows to export and is handed unchanged to the base
        /// class.
        /// </summary>
        public ContractsViewExportViewModel(ObservableCollection<ContractRowItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        #region Methods
        #region Methods - Public
        /// <summary>
        /// Rebuilds the full field set on every call rather than adding to an existing list.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Runs the base loading before the contract-specific list is built, so the assignment
            // at the end of this method is the last one made here.
            base.LoadExportableFields();
            //Record fields
            var fields = new ObservableCollection<BaseViewExportableField<ContractRowItem>>();
            //Definition of each field:
            //Descripction, Expression, Position
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.ContractItem.Code, fields.Count));
            // Each field's position is fields.Count read before the Add, so positions follow
            // insertion order: Code gets 0, Date gets 1, CustomerCode gets 2, and so on. Inserting
            // or moving a line renumbers every field after it.
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"), x => x.ContractItem.Date, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.ContractItem.CustomerCode, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), x => x.ContractItem.CustomerName1, fields.Count));
            // Headers are looked up by resource key, and several keys belong to other entities or
            // combo boxes, so editing those resource texts also changes these column headers.
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Destination"), x => x.ContractItem.DestinationFullName, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"), x => x.ContractItem.Currency, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.ContractsViewList.Properties.ExchangeRateValue.Label"), x => x.ContractItem.ExchangeRateValue, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Notes.Properties.Type.Label"), x => x.ContractItem.ReferenceType, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Order.Properties.CustomerReference.Label"), x => x.ContractItem.CustomerReference, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerReferenceDate.Label"), x => x.ContractItem.CustomerReferenceDate, fields.Count));

            // From here the selectors read the row's own properties instead of going through
            // ContractItem.
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.RowNumber, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label"), x => x.ProductDescription, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription2.Label"), x => x.ProductDescription2, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription3.Label"), x => x.ProductDescription3, fields.Count));
            // The header comes from a production order report key while the value is the row's
            // Price.
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.ProductionOrderRowsStocksReport.Properties.Price1000.Label"), x => x.Price, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"), x => x.Quantity, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Rebate.Properties.ExpirationDate.Label"), x => x.ExpirationDate, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("ComboBoxes.ProductionOrderRowRoutingsModes.Items.Produced"), x => x.ProducedInternally, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("ContractRowsReport.RemainingQuantity.Label"), x => x.Remaining, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Carrier.Properties.CarrierType.Label"), x => x.CarriageTypeDescription, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"), x => x.TransportTypeDescription, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.ContractRows.LinkedOrderRows.Label"), x => x.LinkedOrderRows, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderedQuantity.Label"), x => x.OrderedQuantity, fields.Count));
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Delivered.Label"), x => x.DeliveredQuantity, fields.Count));
            // Last column; with the ten contract fields before it and sixteen row fields, it gets
            // position 25.
            fields.Add(new BaseViewExportableField<ContractRowItem>(App.Resources.GetByKey("Entities.ContractsViewList.Properties.RemainingToShip.Label"), x => x.RemainingToShip, fields.Count));
            //Property assingment
            ExportableFields = fields;
        }
        #endregion
        #endregion
    }
}
