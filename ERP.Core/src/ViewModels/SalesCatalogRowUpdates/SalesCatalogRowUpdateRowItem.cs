/*
 * Represents one catalog row inside a price update, with its lots, descriptions, product and
 * destination for display. Its command opens the catalog row's edit screen in a new window for the
 * id passed as the command parameter.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Core.UserControls.SalesCatalogRows;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SalesCatalogRowUpdates
{
    public class SalesCatalogRowUpdateRowItem : BaseViewModel
    {
        #region Propriedades
        public SalesCatalogRow SalesCatalogRow { get; set; }

        public ObservableCollection<SalesCatalogRowLot> SalesCatalogRowLots { get; set; }

        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }

        public Product Product { get; set; }
        public Destination Destination { get; set; }

        DelegateCommand _viewSalesCatalogRowCommand;
        public DelegateCommand ViewSalesCatalogRowCommand
        {
            get
            {
                if( _viewSalesCatalogRowCommand == null )
                {
                    // The command is created once and reused, and it unboxes its parameter
                    // straight to int, so the binding must pass a boxed int; a null or other type
                    // throws when the command runs.
                    _viewSalesCatalogRowCommand = new DelegateCommand( (param) =>
                    {
                        ViewSalesCatalogRow( (int) param );
                    } );
                }
                return _viewSalesCatalogRowCommand;
            }
        }
        #endregion Propriedades
        #region Construtores
        public SalesCatalogRowUpdateRowItem( ) : base( true )
        {
        }
        #endregion Construtores
        #region Event Handlers
        public async Task ViewSalesCatalogRow( int Id )
        {
            // Wraps an edit control for the given row id, with null as its first argument, in a
            // view window whose title comes from the given resource key.
            WindowsManager.OpenWindow( new ViewWindow( new SalesCatalogRowEdit( null, Id ), false ), "SalesCatalogRows.SalesCatalogRowEdit.Title.Label" );
        }
        #endregion Event Handlers

    }
}
