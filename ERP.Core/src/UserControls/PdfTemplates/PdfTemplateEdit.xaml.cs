/*
 * Backs a WPF control for editing a PDF template identified by its id; the edit view model
 * receives that id together with the list view model it belongs to.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PdfTemplates
{
    /// <summary>
    /// Logica di interazione per PdfTemplateEdit.xaml
    /// </summary>
    public partial class PdfTemplateEdit : UserControl, DynaUserControl
    {
        public PdfTemplateEdit()
        {
            InitializeComponent();
        }

        public PdfTemplateEdit(PdfTemplatesEditableListViewModel editableListViewModel, int pdfTemplateId)
        {
            DataContext = new PdfTemplateEditViewModel(editableListViewModel, pdfTemplateId);

            InitializeComponent();
        }
    }
}
