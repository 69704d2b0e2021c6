/*
 * Code-behind for adding a series; the model constructor builds a SeriesAddViewModel with null as
 * its first argument and the given SeriesModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Series
{
    public partial class SeriesAdd : UserControl, DynaUserControl
    {
        public SeriesAdd()
        {
            InitializeComponent();
        }

        public SeriesAdd(SeriesModel model)
        {
            DataContext = new SeriesAddViewModel(null, model);
            InitializeComponent();
        }
    }
}
