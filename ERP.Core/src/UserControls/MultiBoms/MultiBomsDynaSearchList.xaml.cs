/*
 * WPF code-behind for the MultiBomsDynaSearchList control: its only constructor loads the XAML and
 * sets no data context, so that comes from the parent.
 */
using ERP.Core.Helpers;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsDynaSearchList.xaml
    /// </summary>
    public partial class MultiBomsDynaSearchList : UserControl
    {
        public MultiBomsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
