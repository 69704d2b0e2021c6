/*
 * Bank add view whose DataContext is a BankAddViewModel built from the bank list view model and a
 * bank model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Banks
{
    public partial class BankAdd : UserControl, DynaUserControl
    {
        public BankAdd()
        {
            InitializeComponent();
        }

        public BankAdd(BanksEditableListViewModel editableListViewModel, BankModel model)
        {
            // Assigned before InitializeComponent, so the view model already exists when the XAML
            // elements are created.
            DataContext = new BankAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
