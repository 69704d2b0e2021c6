/*
 * Wraps the given counter in a DynamicPrefixBuilderViewModel and sets it as DataContext before
 * InitializeComponent builds the XAML elements that bind to it.
 */
using ERP.Core.ViewModels.Counters;
using System.Windows;
using System.Windows.Controls;
using DB = ERP.Database;

namespace ERP.Core.UserControls.Counters
{
    public partial class DynamicPrefixBuilder : UserControl
    {
        public DynamicPrefixBuilder(DB.Counter counter)
        {
            DataContext = new DynamicPrefixBuilderViewModel(counter);
            InitializeComponent();
        }
    }
}
