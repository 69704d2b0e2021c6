/*
 * Hosts the estimate parameters view and sets its DataContext to an EstimateParamsViewModel. The
 * view model is either passed in by the caller or built from an EstimateHub together with a result
 * item or an existing parameters object.
 */
using ERP.Domain.Estimates.Classes;
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Domain.Estimates;
using ERP.Core.ViewModels.Estimates;

namespace ERP.Core.UserControls.Estimates
{
    public partial class EstimateParams : UserControl
    {
        public EstimateParams(EstimateParamsViewModel estimateParamsViewModel)
        {
            this.DataContext = estimateParamsViewModel;

            InitializeComponent();
        }

        public EstimateParams(global::ERP.Domain.Estimates.EstimateHub estimateHub, EstimateResultItem estimateResultItem)
        {
            this.DataContext = new EstimateParamsViewModel(estimateHub, estimateResultItem);

            InitializeComponent();
        }

        /// <summary>
        /// The fully qualified parameter type tells the domain parameters class apart from this
        /// control, which has the same name.
        /// </summary>
        public EstimateParams(global::ERP.Domain.Estimates.EstimateHub estimateHub, ERP.Domain.Estimates.Classes.EstimateParams estimateParams)
        {
            this.DataContext = new EstimateParamsViewModel(estimateHub, estimateParams);

            InitializeComponent();
        }
    }
}
