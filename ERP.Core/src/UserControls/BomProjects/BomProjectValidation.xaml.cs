/*
 * Validation view for a BOM project version. Its view model wraps the given version, and a flag
 * records whether validation is still allowed.
 */
namespace ERP.Core.UserControls.BomProjects {
    using ERP.Database;
    using ViewModels.BomProjects;
    using System.Windows.Controls;

    /// <summary>
    ///     Logica di interazione per BomProjectValidation.xaml
    /// </summary>
    public partial class BomProjectValidation : UserControl {
        private bool _canValidateIt;

        public BomProjectValidation(BomProjectVersion bomProjectVersion,
            bool AlreadyValidated) {
            DataContext = new BomProjectValidationViewModel(bomProjectVersion);
            // Inverts the caller's flag, so a version that is already validated yields false.
            CanValidateIt = !AlreadyValidated;
            InitializeComponent();
        }

        public bool CanValidateIt {
            get => _canValidateIt;
            set => _canValidateIt = value;
        }
    }
}
