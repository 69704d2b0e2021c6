/*
 * Code-behind for a transport area search list control whose view model receives a transport area
 * id and, optionally, a DynaWindow.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TransportAreas;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportAreas
{
    /// <summary>
    /// Interaction logic for TransportAreasSearchList.xaml
    /// </summary>
    public partial class TransportAreasSearchList : UserControl, DynaUserControl
    {
        public TransportAreasSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// dynaWindow defaults to null, so callers may omit it; in that case the view model
        /// receives null.
        /// </summary>
        public TransportAreasSearchList( System.Int32 transportAreaId, ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null )
        {
            DataContext = new TransportAreasSearchListViewModel( transportAreaId, dynaWindow );

            InitializeComponent();
        }
    }
}
