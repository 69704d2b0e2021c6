using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per CommercialAdd.xaml
	/// </summary>
	public partial class CommercialAdd : UserControl, DynaUserControl
	{
        /// <summary>
        /// CommercialAdd constructor
        /// </summary>
        public CommercialAdd()
		{
			// This form leaves DataContext unset; the host supplies it.
			InitializeComponent();
        }


        /// <summary>
        /// CommercialAdd constructor
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="model"></param>
        public CommercialAdd(CommercialsEditableListViewModel editableListViewModel, ERP.Core.Models.CommercialModel model)
        {
            // The list view model is passed on so the add screen can report back to the list it
            // was opened from; set before InitializeComponent so bindings resolve on creation.
            DataContext = new CommercialAddViewModel(editableListViewModel, model);            

            InitializeComponent();
        }
    }
}
