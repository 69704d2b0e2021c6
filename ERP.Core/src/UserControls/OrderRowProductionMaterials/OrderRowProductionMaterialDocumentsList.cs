/*
 * Builds an OrderRowProductionMaterialsDocumentsListViewModel from the documents list and
 * decimalsNumbers passed in and sets it as the data context before InitializeComponent, so
 * bindings find it when the XAML loads.
 */
using ERP.Core.ViewModels.OrderRowProductionMaterials;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRowProductionMaterials
{
    /// <summary>
    /// Logica di interazione per OrderRowProductionMaterialDocumentsList.xaml
    /// </summary>
    public partial class OrderRowProductionMaterialDocumentsList : UserControl
    {
        public OrderRowProductionMaterialDocumentsList(List<OrderRowProductionMaterialDocument> documentsList, int decimalsNumbers)
        {
            DataContext = new OrderRowProductionMaterialsDocumentsListViewModel(documentsList, decimalsNumbers);
            InitializeComponent();
        }
    }
}
