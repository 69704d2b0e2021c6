/*
 * Plain UserControl rather than a CustomDialog. It assigns no DataContext, so its bindings depend
 * on one that is set or inherited from wherever it is hosted.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectColorDialog.xaml
    /// </summary>
    public partial class SelectColorDialog : UserControl
    {
        public SelectColorDialog()
        {
            InitializeComponent();
        }
    }
}
