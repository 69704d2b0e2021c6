/*
 * Code-behind that builds a history view model for the given id and sets it as the data context
 * before the markup loads.
 */
using ERP.Core.ViewModels.Prototypes;
using Infralution.Localization.Wpf;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Interaction logic for PrototypeHistory.xaml
    /// </summary>
    public partial class PrototypeHistory
    {
        public PrototypeHistory(int id)
        {
            DataContext = new PrototypeHistoryViewModel(id);
            InitializeComponent();
        }
    }
}
