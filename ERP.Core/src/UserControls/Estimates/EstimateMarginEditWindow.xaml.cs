/*
 * Runs a popup window for editing the margin of one estimate result, opened with the name of the
 * field to focus. The constructor builds EstimateMarginEditViewModel, links it back to the window
 * and gives it a LoseAllFocus callback. That callback pushes the pending text of each amount,
 * percentage and price box into its binding source, so the view model can act on edits still being
 * typed. EndInit focuses the requested box. The window closes itself when it loses activation, and
 * isClosing stops that deactivation from calling Close again.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Estimates;
using ERP.Domain.Estimates;
using System;
using System.Windows.Controls;
using TomsToolbox.Essentials;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateMarginEditWindow.xaml
    /// </summary>
    public partial class EstimateMarginEditWindow : DynaWindow
    {
        /// <summary>
        /// Name of the text box to focus after initialization; a value matching no case in EndInit
        /// focuses nothing.
        /// </summary>
        private string _toFocusField;

        /// <summary>
        /// Set true once a close starts so the deactivation that follows the close does not call
        /// Close a second time.
        /// </summary>
        public bool isClosing = false;

        public EstimateMarginEditWindow(Domain.Estimates.Classes.EstimateDetailResultItem estimateDetailResultItem, Domain.Estimates.Classes.EstimateResultItem estimateResultItem, string toFocusField, global::ERP.Domain.Estimates.EstimateHub estimateHub = null) : base(null, true)
        {
            _toFocusField = toFocusField;

            this.DataContext = new EstimateMarginEditViewModel(estimateDetailResultItem, estimateResultItem, estimateHub);
            (this.DataContext as BaseViewModel).Window = this;

            InitializeComponent();

            (this.DataContext as EstimateMarginEditViewModel).LoseAllFocus = () =>
            {
                _updateSource(Amount);
                _updateSource(AlternativeAmount);
                _updateSource(Percentage);
                _updateSource(LastTotalPercentage);
                _updateSource(PricePerUnit);
                _updateSource(AlternativePricePerUnit);
                _updateSource(PricePerM2Unit);
                _updateSource(AlternativePricePerM2Unit);
                _updateSource(PricePerKg);
                _updateSource(AlternativePricePerKg);
            };
        }

        /// <summary>
        /// Writes the box's current text to its source immediately, and skips a box whose Text has
        /// no binding. This matters because TextBox.Text in WPF updates its source on focus loss by
        /// default.
        /// </summary>
        private void _updateSource(TextBox textBox)
        {
            var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }
        }

        public override void EndInit()
        {
            base.EndInit();

            // Names match case-sensitively, so "PricePerKg" focuses the PricePerKg box and
            // "pricePerKg" focuses none.
            switch (_toFocusField)
            {
                case "Amount":
                    this.Amount.Focus();
                    break;
                case "AlternativeAmount":
                    this.AlternativeAmount.Focus();
                    break;
                case "PricePerUnit":
                    this.PricePerUnit.Focus();
                    break;
                case "AlternativePricePerUnit":
                    this.AlternativePricePerUnit.Focus();
                    break;
                case "PricePerM2Unit":
                    this.PricePerM2Unit.Focus();
                    break;
                case "AlternativePricePerM2Unit":
                    this.AlternativePricePerM2Unit.Focus();
                    break;
                case "PricePerKg":
                    this.PricePerKg.Focus();
                    break;
                case "AlternativePricePerKg":
                    this.AlternativePricePerKg.Focus();
                    break;
            }
        }

        /// <summary>
        /// Losing activation closes the popup, e.g. clicking another window, unless a close has
        /// already started.
        /// </summary>
        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);

            if (isClosing == false)
                this.Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Only a close that is not cancelled sets the flag, so after a cancelled close a later
            // deactivation can still close the window.
            if (!e.Cancel)
                isClosing = true;
        }

        public override void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys other than Escape are ignored here.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                isClosing = true;
                Close();
            }
        }
    }
}
