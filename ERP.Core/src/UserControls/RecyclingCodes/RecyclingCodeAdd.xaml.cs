/*
 * Code-behind for a recycling code add form; its only constructor requires the owning editable
 * list view model and a model, which it passes to a RecyclingCodeAddViewModel set as DataContext.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.RecyclingCodes;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RecyclingCodes
{
    /// <summary>
    /// Interaction logic for RecyclingCodeAdd.xaml
    /// </summary>
    public partial class RecyclingCodeAdd : UserControl
    {
        public RecyclingCodeAdd(IEditableListViewModel<RecyclingCodeModel, RecyclingCode> editableListViewModel, RecyclingCodeModel model)
        {
            DataContext = new RecyclingCodeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
