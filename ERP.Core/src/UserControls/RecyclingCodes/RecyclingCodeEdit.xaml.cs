/*
 * Code-behind for a recycling code edit form; its sole constructor passes the owning list view
 * model and an integer id to a RecyclingCodeEditViewModel, which becomes the DataContext before
 * the XAML loads.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.RecyclingCodes;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RecyclingCodes
{
    /// <summary>
    /// Interaction logic for RecyclingCodeEdit.xaml
    /// </summary>
    public partial class RecyclingCodeEdit : UserControl
    {
        public RecyclingCodeEdit(IEditableListViewModel<RecyclingCodeModel, RecyclingCode> editableListViewModel, int businessUnitId)
        {
            DataContext = new RecyclingCodeEditViewModel(editableListViewModel, businessUnitId);
            InitializeComponent();
        }
    }
}
