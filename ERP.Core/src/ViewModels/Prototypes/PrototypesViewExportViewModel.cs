/*
 * Defines the export columns for a list of PrototypeItem rows. The constructor hands the rows to
 * the base class and then loads the user's field setup. LoadExportableFields builds 21 columns,
 * each with a localized header found by resource key, a selector that reads one property of the
 * row, a position and a false flag. It then publishes the finished set through ExportableFields.
 */
using System.Collections.ObjectModel;
using ERP.Database.Views;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.Prototypes
{
    public class PrototypesViewExportViewModel : BaseViewExportViewModel<PrototypeItem>
    {
        public PrototypesViewExportViewModel(ObservableCollection<PrototypeItem> itemsCollection) : base(itemsCollection)
        {
            // Runs after the base constructor has stored the collection, so the rows are in place
            // before the user's field setup is loaded.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base version runs first. The final assignment below then replaces
            // ExportableFields, so no list the base left in that property survives.
            base.LoadExportableFields();

            // Filled locally and assigned only once complete, so ExportableFields switches from
            // its old set to the full new one in a single step rather than growing entry by entry.
            var fields = new ObservableCollection<BaseViewExportableField<PrototypeItem>>();

            // The third argument gives each column's position, running 0 to 20 in the order the
            // columns are added. Every entry passes false as the last argument.
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Default.Properties.CustomerCode.Label"), x => x.CustomerCode, 0, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.CustomerFilter.Label"), x => x.CustomerName1, 1, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Customer.Properties.Commercial.Label"), x => x.CustomerCommercial, 2, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Default.Properties.Code.Label"), x => x.Code, 3, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Default.Properties.Description.Label"), x => x.Description1, 4, false));
            // The header comes from the Reviews key, while the value comes from the Versions
            // property.
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.Reviews.Label"), x => x.Versions, 5, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.Date.Label"), x => x.Date, 6, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.IsValidated.Label"), x => x.IsPrototypeValidated, 7, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.ValidationDate.Label"), x => x.ValidationDate, 8, false));
            // The header is borrowed from the Lock entity's user label.
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Lock.Properties.User.Label"), x => x.ValidationUser, 9, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.Validation.Label"), x => x.ValidationStatusString, 10, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Notes.Properties.ValidationNote.Label"), x => x.ValidationNote, 11, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.WorkedHours.Label"), x => x.WorkedHours, 12, false));
            // The header is the main-window menu text for notes, not an entity property label.
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Views.MainWindow.Menu.Items.Notes.Text"), x => x.PrototypeNotes, 13, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Customer.Properties.SalesAgent.Label"), x => x.SalesAgentDescription, 14, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Customer.Properties.SalesAgent2.Label"), x => x.SalesAgent2Description, 15, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Product.Properties.ProductCategoryCode.Label"), x => x.ProductCategoryCode, 16, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Product.Properties.CommodityCategory.Label"), x => x.ProductCategoryDescription, 17, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.ConclusionDate.Label"), x => x.ConclusionDate, 18, false));
            // RequestedQuantity is shown under the production-order-row ordered-quantity header.
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.ProductionOrderRow.Properties.OrderedQuantity.Label"), x => x.RequestedQuantity, 19, false));
            fields.Add(new BaseViewExportableField<PrototypeItem>(App.Resources.GetByKey($"Entities.Prototype.Properties.SampleQuantity.Label"), x => x.SampleQuantity, 20, false));

            ExportableFields = fields;
        }
    }
}
