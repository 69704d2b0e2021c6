using System.Windows.Controls;
using Diff = DiffPlex.DiffBuilder.Model;
using DiffPlex;
using DiffPlex.DiffBuilder;
using DiffPlex.Wpf;
using DiffPlex.Wpf.Controls;
using Humanizer;
using ERP.Core.ViewModels.Logs;

namespace ERP.Core.UserControls.Logs
{
    /// <summary>
    /// Logica di interazione per AuditViewer.xaml
    /// </summary>
    public partial class AuditViewer : UserControl
    {
        /// <summary>
        /// The audit record goes straight to the view model, which the XAML binds to.
        /// </summary>
        public AuditViewer(ERP.Database.Audit audit)
        {
            this.DataContext = new AuditViewerViewModel(audit);

            InitializeComponent();
        }
    }
}
