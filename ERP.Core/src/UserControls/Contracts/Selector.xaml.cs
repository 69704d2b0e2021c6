/*
 * Code-behind for the contracts selector control that only loads its markup and sets no data
 * context.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.Contracts
{
    public partial class Selector : UserControl, DynaUserControl
    {
        public Selector()
        {
            InitializeComponent();
        }
    }
}
