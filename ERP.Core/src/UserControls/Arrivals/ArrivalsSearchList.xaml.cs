/*
 * Code-behind for an arrivals search list that can be built empty or around one arrival id, with
 * an optional DynaWindow that defaults to null.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Arrivals
{
    /// <summary>
    /// Logica di interazione per ArrivalsSearchList.xaml
    /// </summary>
    public partial class ArrivalsSearchList : UserControl, DynaUserControl
    {
        public ArrivalsSearchList()
        {
            InitializeComponent();
        }

        public ArrivalsSearchList(int arrivalId, DynaWindow dynaWindow = null)
        {
            // The view model is assigned before InitializeComponent, so XAML bindings resolve
            // against it as soon as they are created.
            this.DataContext = new ERP.Core.ViewModels.ArrivalsSearchListViewModel(arrivalId, dynaWindow); ;

            InitializeComponent();
        }
    }
}
