/*
 * WPF user control that lists qualities, always creating its own QualitiesEditableListViewModel,
 * with the flag true, as data context.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities
{
    public partial class QualitiesEditableList : UserControl, DynaUserControl
    {
        public QualitiesEditableList()
        {
            this.DataContext = new QualitiesEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
