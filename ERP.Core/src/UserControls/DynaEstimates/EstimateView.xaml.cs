/*
 * Displays estimates; each constructor with arguments builds its view model before loading the
 * markup, from either one estimate id with optional quote estimate ids or a plain list of ids.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    public partial class EstimateView
    {
        public EstimateView()
        {
            InitializeComponent();
        }

        public EstimateView(int estimateId, List<int>? quoteEstimateIds = null)
        {
            DataContext = new EstimateViewViewModel(estimateId, quoteEstimateIds);
            InitializeComponent();
        }

        public EstimateView(List<int> estimatesId)
        {
            DataContext = new EstimateViewViewModel(estimatesId);
            InitializeComponent();
        }
    }
}
