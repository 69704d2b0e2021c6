using System.Collections.Generic;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Lets the user pick one of the client's PDF templates; the choice is read from the view
    /// model once the dialog has closed.
    /// </summary>
    public partial class PdfTemplateSelector : CustomDialog
    {
        public PdfTemplateSelector(List<string> pdfTemplates, MetroWindow window)
        {
            DataContext = new PdfTemplateSelectorViewModel(pdfTemplates, this, window);
            InitializeComponent();
        }
    }
}
