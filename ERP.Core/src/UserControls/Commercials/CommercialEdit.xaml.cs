using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per CommercialEdit.xaml
	/// </summary>
	public partial class CommercialEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// CommercialEdit constructor
        /// </summary>
        public CommercialEdit()
		{
			// No DataContext here; used when the host assigns one.
			InitializeComponent();
        }
                
        /// <summary>
        /// CommercialEdit constructor
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="commercialId"></param>
        public CommercialEdit(CommercialsEditableListViewModel editableListViewModel, int commercialId)
        {
            // Loads the commercial by id into a new view model tied to the list, before the XAML
            // bindings are built.
            DataContext = new CommercialEditViewModel(editableListViewModel, commercialId);

            InitializeComponent();
        }
    }
}
