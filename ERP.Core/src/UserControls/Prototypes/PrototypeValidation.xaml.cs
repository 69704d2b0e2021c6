/*
 * Code-behind that creates a validation view model for the given id and records whether validation
 * is still allowed, before loading the markup.
 */
using MaterialDesignThemes.Wpf;
using ERP.Core.ViewModels.Prototypes;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Interaction logic for Prototype Validation
    /// </summary>
    public partial class PrototypeValidation
    {
        private bool _canValidateIt;

        /// <summary>
        /// This is a plain property that raises no change notification when set.
        /// </summary>
        public bool CanValidateIt
        {
            get { return _canValidateIt; }
            set { _canValidateIt = value; }
        }

        public PrototypeValidation(int id, bool AlreadyValidated)
        {
            DataContext = new PrototypeValidationViewModel(id);
            // The value is the inverse of the flag, so it is true only when not yet validated. It
            // is set before InitializeComponent.
            CanValidateIt = !AlreadyValidated;
            InitializeComponent();

        }
    }
}
