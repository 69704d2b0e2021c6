/*
 * Manages a customer's Conai ceilings as an editable list over a collection and database context
 * passed in by the owner. Add and Edit open modal dialogs that receive this list and a model.
 * ModelBuilder wraps each entity in a CustomerConaiCeilingModel for display.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerConaiCeilings;
using ERP.Database;
using System;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class CustomerConaiCeilingsInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerConaiCeilingModel, CustomerConaiCeiling>
    {
        public CustomerConaiCeilingsInnerEditableListViewModel(ObservableCollection<CustomerConaiCeiling> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // A new ceiling starts with its effective and expiration dates both set to today. It
            // is not added to the collection here.
            CustomerConaiCeiling conaiCeiling = new CustomerConaiCeiling();
            conaiCeiling.EffectiveDate = DateTime.Today;
            conaiCeiling.ExpirationDate = DateTime.Today;
            DynaWindow dynaWindow = new AddWindow(new CustomerConaiCeilingAdd(this, new CustomerConaiCeilingModel(conaiCeiling))) { };
            WindowsManager.OpenWindowDialog(dynaWindow, Window, "CustomerConaiCeilings.CustomerConaiCeilingAdd.Title.Label");
        }

        public override void Delete(CustomerConaiCeilingModel model)
        {
            
        }

        public override void Edit(CustomerConaiCeilingModel model)
        {
            // Opens the edit dialog on the existing model, owned by this list's window and titled
            // by a resource key.
            DynaWindow dynaWindow = new EditWindow(new CustomerConaiCeilingEdit(this, model)){};
            WindowsManager.OpenWindowDialog(dynaWindow, Window, "CustomerConaiCeilings.CustomerConaiCeilingEdit.Title.Label");
        }

        public override CustomerConaiCeilingModel ModelBuilder(CustomerConaiCeiling entity)
        {
            return new CustomerConaiCeilingModel(entity);
        }
    }
}
