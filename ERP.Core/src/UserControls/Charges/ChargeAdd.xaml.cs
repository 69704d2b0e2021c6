/*
 * Hosts the add form for a charge, with a view model built from the list the charge goes into and
 * the charge model being edited. The two constructors differ only in the list type they accept, an
 * editable list or an inner editable list, and both hand the list and model to ChargeAddViewModel.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Charges;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Charges
{
	/// <summary>
	/// Logica di interazione per ChargeAdd.xaml
	/// </summary>
	public partial class ChargeAdd : UserControl, DynaUserControl
	{
        /// <summary>
        /// ChargeAdd constructor
        /// </summary>
        public ChargeAdd()
		{
			InitializeComponent();
		}


        /// <summary>
        /// ChargeAdd constructor
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="model"></param>
        public ChargeAdd(IEditableListViewModel<ChargeModel, Charge> editableListViewModel, ChargeModel model)
        {
            // Set before InitializeComponent so the XAML's bindings find this view model as the
            // tree is built.
            DataContext = new ERP.Core.ViewModels.ChargeAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }


        /// <summary>
        /// ChargeAdd constructor
        /// </summary>
        /// <param name="innerEditableListViewModel"></param>
        /// <param name="entityModel"></param>
        public ChargeAdd(BaseInnerEditableListViewModel<ChargeModel, Charge> innerEditableListViewModel, ChargeModel entityModel)
        {
            DataContext = new ERP.Core.ViewModels.ChargeAddViewModel(innerEditableListViewModel, entityModel);

            InitializeComponent();
        }
    }
}
