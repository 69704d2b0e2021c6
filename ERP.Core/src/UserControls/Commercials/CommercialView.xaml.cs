using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per CommercialView.xaml
	/// </summary>
	public partial class CommercialView : UserControl, DynaUserControl
    {
        /// <summary>
        /// CommercialView constructor
        /// </summary>
        public CommercialView()
		{
			// DataContext comes from the host.
			InitializeComponent();
		}
    }
}
