/*
 * Hosts the form for editing an existing customer Conai ceiling, wrapping the owning inner
 * editable list and the model in a CustomerConaiCeilingEditViewModel.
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
    /// Logica di interazione per CustomerConaiCeilingEdit.xaml
    /// </summary>
    public partial class CustomerConaiCeilingEdit : UserControl
    {
        public CustomerConaiCeilingEdit(BaseInnerEditableListViewModel<CustomerConaiCeilingModel, CustomerConaiCeiling> innerEditableListViewModel, CustomerConaiCeilingModel model)
        {
            // The view model is assigned before the XAML loads, so bindings resolve against it
            // from the start.
            DataContext = new CustomerConaiCeilingEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
