/*
 * Header control for the estimates screen that only builds its XAML; it sets no DataContext, so
 * one must be supplied from outside.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Data.Entity.Validation;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Headers
{
    /// <summary>
    /// Logica di interazione per EstimatesHeader.xaml
    /// </summary>
    /// 
    public partial class EstimatesHeader : UserControl
    {
        public EstimatesHeader()
        {
            InitializeComponent();
        }
    }
}
