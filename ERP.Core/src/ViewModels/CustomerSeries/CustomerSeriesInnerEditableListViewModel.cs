/*
 * Parent list for a customer's series rows. Add and Edit open maximized modal windows with manual
 * sizing around CustomerSeriesAdd or CustomerSeriesEdit, passing this list and the target model.
 * Add creates a new entity and model but does not put the entity into the father collection
 * itself. Delete here does nothing, while removal logic for a single row lives in
 * CustomerSeriesEditViewModel.Delete.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerSeries;
using ERP.Core.ViewModels.Base;
using Database = ERP.Database;

namespace ERP.Core.ViewModels.CustomerSeries
{
    public class CustomerSeriesInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerSeriesModel, Database.CustomerSeries>
    {
        private int _customerId;

        public override void Add(object param)
        {
            Database.CustomerSeries entity = new Database.CustomerSeries();
            CustomerSeriesModel newModel = new CustomerSeriesModel(entity);

            DynaWindow cluView = new AddWindow(new CustomerSeriesAdd(this, newModel)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            WindowsManager.OpenWindowDialog(cluView, Window, "Entities.Customer.Properties.CustomerSeriesAdd.Label");
        }
        public override void Delete(CustomerSeriesModel model)
        {

        }
        public override void Edit(CustomerSeriesModel model)
        {
            DynaWindow cluView = new EditWindow(new CustomerSeriesEdit(this, model)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            WindowsManager.OpenWindowDialog(cluView, Window, "Entities.Customer.Properties.CustomerSeriesEdit.Label");
        }
        /// <summary>
        /// Wraps an entity in a new model with no further setup.
        /// </summary>
        public override CustomerSeriesModel ModelBuilder(Database.CustomerSeries entity)
        {
            return new CustomerSeriesModel(entity);
        }

        public int CustomerId
        {
            get { return _customerId; }
            set
            {
                 _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public CustomerSeriesInnerEditableListViewModel(ObservableCollection<Database.CustomerSeries> fatherCollection, Database.ErpDatabaseContainer dbContext, int customerId, System.Action onRowWindowClose = null) 
            : base(fatherCollection, dbContext)
        {
            // Assigned through the property, so a change notification is raised during
            // construction.
            CustomerId = customerId;
        }
    }
}
