/*
 * Backs the editable list of PDF templates; every instance creates a fresh list view model as its
 * DataContext, so no two instances share the same view model object.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PdfTemplates
{
    /// <summary>
    /// Logica di interazione per PdfTemplatesEditableList.xaml
    /// </summary>
    public partial class PdfTemplatesEditableList : UserControl, DynaUserControl
    {
        public PdfTemplatesEditableList()
        {
            DataContext = new PdfTemplatesEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
