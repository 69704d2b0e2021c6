using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using WindowActions = ERP.Core.UserControls.ApplicationFunctionalities.Templates.WindowActions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe ViewModel della selezione dei pallet di una riga di un documento in uscita
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    public class DynaOutboundProductTransactionRowPalletSelectionViewModel : BaseViewModel 
    {

        /// <summary>
        /// The window actions
        /// </summary>
        private UserControl _windowActions;

        /// <summary>
        /// Questo usercontrol mostra le azioni relative alla finestra (es. pulsanti di ok, annulla, anteprima, chiudi, ..)
        /// </summary>
        /// <value>
        /// The window actions.
        /// </value>
        public UserControl WindowActions
        {
            // Created on first read and then reused, so every binding to this property gets the
            // same control instance.
            get { return _windowActions ?? (_windowActions = new WindowActions()); }
        }

        /// <summary>
        /// The source view model
        /// </summary>
        private DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel _sourceViewModel;

        /// <summary>
        /// Gets or sets the source view model.
        /// </summary>
        /// <value>
        /// The source view model.
        /// </value>
        public DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel SourceViewModel
        {
            get { return _sourceViewModel; }
            set
            {
                _sourceViewModel = value;
                NotifyPropertyChanged("SourceViewModel");
            }
        }

        #region Commands

        /// <summary>
        /// The close pallet selection command
        /// </summary>
        private DelegateCommand _closePalletSelectionCommand;

        /// <summary>
        /// Gets the close pallet selection command.
        /// </summary>
        /// <value>
        /// The close pallet selection command.
        /// </value>
        public DelegateCommand ClosePalletSelectionCommand
        {
            get
            {
                // The command is built once and cached; its parameter is ignored.
                return _closePalletSelectionCommand ?? (_closePalletSelectionCommand = new DelegateCommand((param) =>
                {
                    ClosePalletSelection();
                }));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaOutboundProductTransactionRowPalletSelectionViewModel" /> class.
        /// </summary>
        /// <param name="collection">The source pallet list view model.</param>
        /// <param name="dbContext">The database context.</param>
        public DynaOutboundProductTransactionRowPalletSelectionViewModel(DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel collection, ErpDatabaseContainer dbContext) : base(true)
        {
            // Setting the property rather than the field raises the change notification for any
            // binding already attached.
            SourceViewModel = collection;
            DbContext = dbContext;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assumes Window has already been set to a WPF Window; if it is null or another type, the
        /// cast throws.
        /// </summary>
        public void ClosePalletSelection()
        {
            ((Window)Window).Close();
        }
        #endregion
        /// <summary>
        /// The base class is disposed first, then this class clears its own references only once,
        /// guarded by disposedValue.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // References are only dropped here, not disposed, because this view model did
                    // not create the source list or the window controls.
                    _sourceViewModel = null;
                    _closePalletSelectionCommand = null;
                    _windowActions = null;
                }

                disposedValue = true;
            }
        }
        #region Disposable Support

        private bool disposedValue;

        #endregion
    }
}
