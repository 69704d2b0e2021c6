/*
 * Hosts the form for adding a customer Conai ceiling, building a CustomerConaiCeilingAddViewModel
 * from the owning inner editable list and the entity model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace ERP.Core.UserControls.CustomerConaiCeilings
{
    /// <summary>
    /// Logica di interazione per CustomerConaiCeilingAdd.xaml
    /// </summary>
    public partial class CustomerConaiCeilingAdd : UserControl
    {
        public CustomerConaiCeilingAdd(BaseInnerEditableListViewModel<CustomerConaiCeilingModel,CustomerConaiCeiling> innerEditableListViewModel, CustomerConaiCeilingModel entityModel)
        {
            // Set before InitializeComponent so the XAML bindings find the view model as soon as
            // they are created.
            DataContext = new CustomerConaiCeilingAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
