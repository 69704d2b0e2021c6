/*
 * Loads a suppliers statistical group by Id into its model when constructed, and on save writes it
 * back and refreshes the list that opened the edit window. It also exposes a GeographicsViewModel
 * that is created lazily on first read. A success or error message is queued on the window's
 * dispatcher after each save, and cancelling does nothing.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Provides the ViewModel for the SuppliersStatisticalGroupEdit View.
    /// </summary>
    public class SuppliersStatisticalGroupEditViewModel : BaseEditViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the GeographicsViewModel
        /// </summary>
        public GeographicsViewModel GeographicsViewModel
        {
            // Creates the GeographicsViewModel on first read, so reading this property never
            // returns null.
            get
            {
                _geographicsViewModel ??= new();
                return _geographicsViewModel;
            }
            set => _geographicsViewModel = value;
        }
        /// <summary>
        /// Stays null until the property is first read or set.
        /// </summary>
        private GeographicsViewModel? _geographicsViewModel;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Sole constructor.
        /// </summary>
        public SuppliersStatisticalGroupEditViewModel(IEditableListViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup> editableListViewModel, int suppliersStatisticalGroupId) : base(editableListViewModel, suppliersStatisticalGroupId)
        {
            // Set the model of this VM
            Model = new SuppliersStatisticalGroupModel(suppliersStatisticalGroupId, DbContext);

            // Initilize ViewModel
            InitializeViewModel();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Model.Save returns the saved entity, or null when the save fails; only on success is the
        /// source list filtered again so it shows the edited values.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SuppliersStatisticalGroup? entity = Model.Save(DbContext);

            if (entity != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            // Reached only when Save returned null; the error text is queued through the window's
            // dispatcher.
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));

            return false;
        }

        /// <summary>
        /// Has no body, so cancelling neither resets the model nor touches the database.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        #endregion Public Methods
    }
}
