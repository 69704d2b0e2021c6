/*
 * Code-behind for the form that edits one contract row. The main constructor hands a set of values
 * to ContractRowEditViewModel and binds to it: the contract rows inner list view model, the row
 * model, the parent contract, an exit callback and the host window. The parameterless constructor
 * only loads the XAML.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContractRows;
using ERP.Core.ViewModels.Products;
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
    /// Interaction logic for ContractRowEdit.xaml
    /// </summary>
    public partial class ContractRowEdit : UserControl, DynaUserControl
    {
        public ContractRowEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// exitContent is an asynchronous callback given to the view model, which decides when to
        /// call it to leave the form. mainWindow is the hosting DynaWindow passed through
        /// unchanged.
        /// </summary>
        public ContractRowEdit(ContractRowsInnerEditableListViewModel innerEditableListViewModel, ContractRowModel model, Database.Contract fatherEntity, Func<Task> exitContent, DynaWindow mainWindow)
        {
            DataContext = new ContractRowEditViewModel(innerEditableListViewModel, model, fatherEntity, exitContent, mainWindow);
            InitializeComponent();
        }
    }
}
