/*
 * Deposit location selector code-behind whose constructor only loads the markup, so any
 * DataContext comes from the markup itself or is inherited from the hosting element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using MahApps.Metro.Controls;

namespace ERP.Core.UserControls.DepositLocations
{
    /// <summary>
    /// Lógica de interacción para Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        public Selector()
        {
            
            InitializeComponent();
        }
    }
}
