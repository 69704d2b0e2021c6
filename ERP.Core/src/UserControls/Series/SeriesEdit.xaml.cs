/*
 * Code-behind for editing a series; the id constructor creates a SeriesEditViewModel with null as
 * its first argument and sets it as DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Series
{
    public partial class SeriesEdit : UserControl, DynaUserControl
    {
        public SeriesEdit()
        {
            InitializeComponent();
        }

        public SeriesEdit(int SeriesId)
        {
            DataContext = new SeriesEditViewModel(null, SeriesId);
            InitializeComponent();
        }
    }
}
