/*
 * Department selector code-behind whose constructor only loads the markup, leaving the DataContext
 * to the markup or to the parent element that hosts the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using MahApps.Metro.Controls;

namespace ERP.Core.UserControls.Departments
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
