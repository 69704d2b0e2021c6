/*
 * Code-behind for a WPF control that adds one item to an editable list. It has a bare constructor
 * and one that binds an add view model built from the list and model.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PaperTypeAddViewModel;
using BaseModel = ERP.Core.Models.PaperTypeModel;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PaperTypes
{
    public partial class PaperTypeAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public PaperTypeAdd()
        {
            InitializeComponent();
        }

        public PaperTypeAdd(PaperTypesEditableListViewModel editableListViewModel, PaperTypeModel model)
        {
            // Built before InitializeComponent so bindings in the XAML find this view model when
            // the markup loads.
            DataContext = new PaperTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
