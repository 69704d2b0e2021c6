/*
 * Loads the XAML for the inner editable list of customer Conai ceilings; with no DataContext of
 * its own, it binds to the view model inherited from its parent.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.CustomerConaiCeilings
{
    /// <summary>
    /// Logica di interazione per CustomerConaiCeilingsInnerEditableList.xaml
    /// </summary>
    public partial class CustomerConaiCeilingsInnerEditableList : UserControl
    {
        public CustomerConaiCeilingsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
