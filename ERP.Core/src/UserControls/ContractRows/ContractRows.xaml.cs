/*
 * Defines ContractRowAdd, the form for adding a contract row to a parent contract. Its only
 * constructor forwards a set of values to ContractRowAddViewModel and binds to the result: the
 * list view model, the row model, the contract, an exit callback and the host window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContractRows;
using ERP.Core.ViewModels.InvoiceRows;
using ERP.Database;
using Infralution.Localization.Wpf;
using MaterialDesignThemes.Wpf;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ContractRows
{
    /// <summary>
    /// Interaction logic for ContractRowAdd.xaml
    /// </summary>
    public partial class ContractRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Unlike the edit form, this constructor types the list view model as the generic base.
        /// There is no parameterless constructor, so the control cannot be created directly from
        /// XAML.
        /// </summary>
        public ContractRowAdd(BaseInnerEditableListViewModel<ContractRowModel, Database.ContractRow> innerEditableListViewModel, ContractRowModel entityModel, Database.Contract fatherEntity, Func<Task> ExitContent, DynaWindow mainWindow)
        {
            DataContext = new ContractRowAddViewModel(innerEditableListViewModel, entityModel, fatherEntity, ExitContent, mainWindow);
            InitializeComponent();
        }
    }
}
