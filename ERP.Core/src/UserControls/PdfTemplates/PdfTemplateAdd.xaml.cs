/*
 * Backs a WPF control for adding a PDF template; the two-argument constructor sets an add view
 * model, built from the owning list view model and the new model, as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PdfTemplates
{
    /// <summary>
    /// Logica di interazione per PdfTemplateAdd.xaml
    /// </summary>
    public partial class PdfTemplateAdd : UserControl, DynaUserControl
    {
        public PdfTemplateAdd()
        {
            InitializeComponent();
        }

        public PdfTemplateAdd(PdfTemplatesEditableListViewModel editableListViewModel, PdfTemplateModel model)
        {
            DataContext = new PdfTemplateAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
