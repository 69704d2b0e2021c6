/*
 * Builds the export view model for machine readings from a paginator, a query or a list of models
 * that already exists, and wraps each entity in a MachineReadingModel. It declares six columns
 * whose selectors read the reading itself, its product, and its last product transaction row.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.MachineReadings
{
    /// <summary>
    /// Exports machine readings with product, last document, holder, date and value columns; every
    /// constructor loads the user's saved field selection after the base has the data source.
    /// </summary>
    public class MachineReadingsReportExportViewModel : DynaExportViewModel<MachineReadingModel, MachineReading>
    {

        /// <summary>
        /// The three constructors differ only in the data source they hand to the base, and each
        /// passes the same false flag before loading the user's selection.
        /// </summary>
        public MachineReadingsReportExportViewModel(Paginator<MachineReading> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        public MachineReadingsReportExportViewModel(IQueryable<MachineReading> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        public MachineReadingsReportExportViewModel(IEnumerable<MachineReadingModel> items) : base(items, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Called with no argument, the default passes null straight to the MachineReadingModel
        /// constructor.
        /// </summary>
        public override MachineReadingModel ModelBuilder(MachineReading entity = null)
        {
            return new MachineReadingModel(entity);
        }

        public override void LoadExportableFields()
        {
            // Each field pairs a resource label with a selector over the model and a number
            // running 0 to 5 in list order. Three columns reach through
            // LastProductTransactionRowModel: the document number, the document date and the
            // holder name. The document date is turned into text with a two-digit day and month
            // and a four-digit year. Date and Value are passed through unformatted.
            var exportableFields = new ObservableCollection<DynaExportableField<MachineReading, MachineReadingModel>>
            {
                new DynaExportableField<MachineReading, MachineReadingModel>(Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.Entity.Product.Description1, 0),
                new DynaExportableField<MachineReading, MachineReadingModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.LastProductTransactionRowModel.Entity.ProductTransaction.DocumentNumber, 1),
                new DynaExportableField<MachineReading, MachineReadingModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.LastProductTransactionRowModel.Entity.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy"), 2),
                new DynaExportableField<MachineReading, MachineReadingModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label,x => x.LastProductTransactionRowModel.OutboundProductTransactionModel.HolderNameAsync, 3),
                new DynaExportableField<MachineReading, MachineReadingModel>(Core.Properties.Resources.Entities_Default_Properties_Date_Label, x => x.Entity.Date, 4),
                new DynaExportableField<MachineReading, MachineReadingModel>(Core.Properties.Resources.Entities_Default_Properties_Value_Label, x => x.Entity.Value, 5),
            };
            // The list replaces ExportableFields as a whole rather than being merged into the
            // existing one.
            ExportableFields = exportableFields;
        }
    }
}
