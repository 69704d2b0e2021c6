/*
 * Drives the product list screen. The constructor sets up the filter view model, whose callback
 * calls Filter. It then builds a product query with navigation includes and default where clauses,
 * restricted to the user's product groups when there are any, and wraps it in a sorter and
 * paginator, which also feed the exporter. Finally it fills the list through BuildListAsync and
 * ModelBuilder. Add, Edit and View open different windows depending on the add key or the
 * product's material type. Static helpers open an edit window by id after a menu permission check.
 * Label printing uses either one id or the selected rows, and each validation tick refreshes
 * whether that command can run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using ZetaLongPaths;
using Resources = ERP.Core.Properties.Resources;
using Child = ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that deals with the logic about the products EditableList
    /// </summary>
    public class ProductsEditableListViewModel : BaseEditableListViewModel<ProductModel, Product>
    {
        #region Commands

        /// <summary>
        /// Backing field for the print command, created on the first read of the property and
        /// reused afterwards.
        /// </summary>
        private DelegateCommand _printSelectedProductLabelCommand;
        public DelegateCommand PrintSelectedProductLabelCommand
        {
            get
            {
                if ( _printSelectedProductLabelCommand == null )
                {
                    // The command parameter is read as a nullable int, so any parameter that is
                    // not a boxed int becomes null, and then both execution and the can-execute
                    // check fall back to the selected rows.
                    _printSelectedProductLabelCommand = new DelegateCommand(
                    param => PrintSelectedProductLabel( param as int? ),
                    param => CanPrintSelectedProductLabel( param as int? ) );
                }
                
                return _printSelectedProductLabelCommand;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Backing field for the selectable actions panel, built lazily by the getter or replaced
        /// through the setter.
        /// </summary>
        private UserControl _editableListSelectableActions;
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if ( _editableListSelectableActions == null )
                {
                    // Built only on first read and given this view model, so the panel acts on
                    // this list; assigning through the setter replaces it and raises the change
                    // notification.
                    _editableListSelectableActions = new ProductsEditableListSelectableActions( this );
                }
                
                return _editableListSelectableActions;
            }
            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged( "EditableListSelectableActions" );
            }
        }

        private bool _selectAll;
        /// <summary>
        /// Setting this copies the flag onto every model currently loaded, so checking the header
        /// box selects or clears all visible rows.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                
                // The result is null until the asynchronous load has completed; in that case only
                // the flag is stored and no rows are touched.
                if ( ModelsListAsync.Result != null )
                {
                    foreach ( var item in ModelsListAsync.Result )
                    {
                        item.IsSelected = _selectAll;
                    }
                }
                
                // Raises change notifications for both "Result" and "SelectAll" after the rows
                // have been updated.
                NotifyPropertyChanged( "Result" );
                NotifyPropertyChanged( "SelectAll" );
            }
        }

        private List<AddType> _addTypes;
        public override List<AddType> AddTypes
        {
            get
            {
                if ( _addTypes == null )
                {
                    // The second argument of each entry is the key that Add receives as its
                    // parameter and must match a case in its switch; an unknown key falls to the
                    // default case and opens the generic product add window.
                    _addTypes = new List<AddType>
                    {
                        new AddType(App.Resources.GetByKey("Products.ProductAdd.Title.Label"), "GenericAdd", PackIconKind.FlagVariant),
                        new AddType(App.Resources.GetByKey("StereoDefinitions.StereoDefinitionAdd.Title.Label"), "StereoDefinitionAdd", PackIconKind.Barcode ),
                        new AddType(App.Resources.GetByKey("Tools.ToolAdd.Title.Label"), "ToolAdd", PackIconKind.Magnet ),
                        new AddType(App.Resources.GetByKey("ProductSheetDetails.ProductSheetDetailsAdd.Title.Label"), "ProductSheetDetailAdd", PackIconKind.Shape)
                    };
                }

                return _addTypes;
            }
        }

        private List<Expression<Func<Product, bool>>> _guestDefaultWhereExpressions;
        public override List<Expression<Func<Product, bool>>> GuestDefaultWhereExpressions
        {
            get
            {
                // Built once and cached, so the session user type and the customer id sets are
                // read only on first access and then reused for every later query.
                if ( _guestDefaultWhereExpressions == null )
                {
                    _guestDefaultWhereExpressions = new List<Expression<Func<Product, bool>>>();
                    var userType = SessionHandler.GetUserType();
                    if ( userType == null )
                    {
                        // Without a session user type the filter is a constant false, so guests
                        // with no role see no products at all.
                        _guestDefaultWhereExpressions.Add( x => false );
                    }
                    else
                    {
                        var agent = userType as SalesAgent;
                        if ( agent != null )
                        {
                            // For a sales agent, collects the ids of customers where the agent is
                            // the first or second sales agent. For example, agent 7 with customers
                            // 3 and 9 assigned keeps only products that have a non-deleted
                            // customer reference to 3 or 9.
                            var customerIds = new HashSet<int>( DbContext.Customers
                                .Where( x => x.SalesAgentId == agent.Id || x.SalesAgent2Id == agent.Id )
                                .Select( x => x.Id ) );
                            // Deleted customer references are ignored, so a product linked to the
                            // agent's customers only through deleted references is excluded.
                            _guestDefaultWhereExpressions.Add( entity => customerIds.Intersect( entity.ProductCustomerReferences.Where( x => !x.IsDeleted ).Select( x => x.CustomerId ) ).Any() );
                        }

                        var commercial = userType as Commercial;
                        if ( commercial != null )
                        {
                            // For a commercial, the customer set covers all three commercial
                            // slots; the product test is the same intersection over non-deleted
                            // customer references.
                            var customerIds = new HashSet<int>( DbContext.Customers
                                .Where( x => x.CommercialId == commercial.Id || x.Commercial2Id == commercial.Id || x.Commercial3Id == commercial.Id )
                                .Select( x => x.Id ) );
                            _guestDefaultWhereExpressions.Add( entity => customerIds.Intersect( entity.ProductCustomerReferences.Where( x => !x.IsDeleted ).Select( x => x.CustomerId ) ).Any() );
                        }

                        // These type checks are independent ifs rather than an else chain, so
                        // every role that matches adds its own expression.
                        var customer = userType as Customer;
                        if ( customer != null )
                        {
                            // A customer sees only products that have a non-deleted reference to
                            // its own customer id.
                            _guestDefaultWhereExpressions.Add( entity => entity.ProductCustomerReferences.Where( x => !x.IsDeleted && x.CustomerId == customer.Id ).Any() );
                        }
                    }
                }

                return _guestDefaultWhereExpressions;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The shouldPaginate flag is passed straight to the base class; the set-up order matters
        /// because the paginator needs the query builder and sorter, and the exporter and the list
        /// build need the paginator.
        /// </summary>
        public ProductsEditableListViewModel( bool shouldPaginate = true ) 
            :base( shouldPaginate )
        {
            #region Presentation of Elements

            //Set FilterViewModel
            {
                // The filter view model calls back into Filter whenever it needs the list to
                // refresh.
                FilterViewModel = new ProductsFilterViewModel( () =>
                {
                    Filter();
                });
            }
            
            //Set Includes
            var includes = new List<string> {
                "MainMeasureUnit",
                "AlternativeMeasureUnit",
                "Vat",
                "ConaiCodification",
                "ProductStatus",
                "Quality",
                "ProductGroup",
                "ProductCategory",
                "ProductGroup.Material",
                "ProductCustomerReferences",
                "ProductSupplierReferences",
                "ProductCostCenters",
                "DepositLocation",
                "StereoDefinitions.SystemStatus",
                "Tools.SystemStatus"};

            //Set QueryBuilder and Default Where expression
            IQueryBuilder<Product> queryBuilder = new QueryBuilder<Product>( DbContext.Products, includes:includes );
            // The always-true expression means the default clause list is never empty, even when
            // the user has no product-group restriction.
            queryBuilder.DefaultWhereExpressions.Add( entity => true );
            // An empty product-group list means no restriction by group; otherwise only products
            // whose ProductGroupId is in the user's groups are kept.
            var userProductGroups = AuthenticationHelper.GetUserProductGroups();
            if ( userProductGroups.Any() )
            {
                queryBuilder.DefaultWhereExpressions.Add( entity => userProductGroups.Contains( entity.ProductGroupId ) );
            }
            

            //Set Sorter
            var sortableFields = new List<SortableField<Product>>()
            {
                new SortableField<Product>( entity => entity.Code ),
                new SortableField<Product>( entity => entity.ExternalCode ),
                new SortableField<Product>( entity => entity.Description1, 1 ),
                new SortableField<Product>( entity => entity.Description2 ),
                new SortableField<Product>( entity => entity.Description3 ),
                new SortableField<Product>( entity => entity.Dimension1 ),
                new SortableField<Product>( entity => entity.MainMeasureUnit.Description ),
                new SortableField<Product>( entity => entity.AlternativeMeasureUnit.Description ),
                new SortableField<Product>( entity => entity.ReOrderQuantity ),
                new SortableField<Product>( entity => entity.AlarmStock ),
                new SortableField<Product>( entity => entity.MinimumStock ),
                new SortableField<Product>( entity => entity.OptimalProductionQuantity ),
                new SortableField<Product>( entity => entity.Vat.Description ),
                new SortableField<Product>( entity => entity.ConaiCodification.Description ),
                new SortableField<Product>( entity => entity.ConaiWeight.ToString() ),
                new SortableField<Product>( entity => entity.ProductStatus.Description ),
                new SortableField<Product>( entity => entity.Quality.Code ),
                new SortableField<Product>( entity => entity.ProductGroup.Code )
            };
            // ConaiWeight is sorted by its string form, so the order is textual: "10" comes before
            // "9".
            Sorter<Product> sorter = new Sorter<Product>( sortableFields );

            //Set Paginator
            Paginator = new Paginator<Product>( queryBuilder, sorter:sorter );

            #endregion
            
            //Set dynaExportViewModel
            DynaExportViewModel = new ProductsExportViewModel( Paginator as Paginator<Product> );

            // Building the ModelsList
            BuildListAsync(ModelBuilder);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Casts the filter view model and its filter model to their product types and adds the
        /// dimensions expression returned by GetDimensionsExpression; that expression is added
        /// every time, and this list holds nothing else.
        /// </summary>
        public override List<Expression<Func<Product, bool>>> GetCustomWhereExpressions()
        {
            List<Expression<Func<Product, bool>>> customWhereExpressions = new List<Expression<Func<Product, bool>>>();

            var entity = FilterViewModel as ProductsFilterViewModel;
            var addExpressionIfNotNullOrZero = entity.GetDimensionsExpression( FilterViewModel.FilterModel as ProductFilterModel );
            customWhereExpressions.Add( addExpressionIfNotNullOrZero );

            return customWhereExpressions;
        }

        /// <summary>
        /// Wraps each loaded entity in a ProductModel; the constructor passes this method to
        /// BuildListAsync to build the rows.
        /// </summary>
        public override ProductModel ModelBuilder(Product entity)
        {
            return new ProductModel(entity);
        }

        /// <summary>
        /// The parameter's string form is one of the AddType keys and picks the add control, each
        /// seeded with a new empty product. Every variant opens maximized with manual sizing, under
        /// the same product-add title key.
        /// </summary>
        public override async void Add(object param)
        {
            int stereoDefinitionProductModePrintingId;
            DynaWindow addWindow;
            
            var stringParam = param.ToString();
            switch ( stringParam )
            {
                case "GenericAdd":
                    addWindow = new AddWindow(new ProductWithCatalogsAdd(this, new ProductModel(new Product())));
                    break;
                case "StereoDefinitionAdd":
                    
                    // The printing mode is resolved before the window is built, which may show a
                    // dialog and wait for the user's choice; the id is then passed to the stereo
                    // definition add control.
                    stereoDefinitionProductModePrintingId = await PromptPrintingModeId( CurrentWindow );
                    
                    addWindow = new AddWindow( new StereoDefinitionProductAdd( this, new ProductModel( new Product() ), stereoDefinitionProductModePrintingId ) );
                    break;
                
                case "ToolAdd":
                    addWindow = new AddWindow(new ToolProductAdd(this, new ProductModel(new Product())));
                    break;
                
                case "ProductSheetDetailAdd":
                    addWindow = new AddWindow(new ProductSheetDetailProductAdd(this, new ProductModel(new Product())));
                    break;
                default:
                    addWindow = new AddWindow(new ProductWithCatalogsAdd(this, new ProductModel(new Product())));
                    break;
            }

            addWindow.WindowState = System.Windows.WindowState.Maximized;
            addWindow.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(addWindow, "Products.ProductAdd.Title.Label");
        }

        /// <summary>
        /// Loads the non-deleted machines whose PrintingUnits and PaintingUnits are both set. If
        /// there are any and they all share mode 2, 1, 0 or 3, that mode is returned without
        /// asking. For example, modes {1, 1} return 1, while {1, 2} or no machines at all lead to
        /// the dialog and its result. The database context is opened just for this method and
        /// disposed after the dialog returns.
        /// </summary>
        public static async Task<int> PromptPrintingModeId(MetroWindow window )
        {
            int stereoDefinitionProductModePrintingId = 0;

            using ( var dbContext = new ErpDatabaseContainer( DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString ) )
            {
                var printingMachines = dbContext.Machines
                        .Where( x => !x.IsDeleted 
                                     && x.PrintingUnits != null
                                     && x.PaintingUnits != null )
                        .ToList();
                
                // Each branch repeats the Any check because All is true on an empty list, and
                // without it no machines would wrongly return 2.
                if ( printingMachines.Any() && printingMachines.All( x => x.PrintingMode == 2 ) )
                {
                    stereoDefinitionProductModePrintingId = 2;
                } 
                else if ( printingMachines.Any() && printingMachines.All( x => x.PrintingMode == 1 ) )
                {
                    stereoDefinitionProductModePrintingId = 1;
                }
                else if ( printingMachines.Any() && printingMachines.All( x => x.PrintingMode == 0 ) )
                {
                    stereoDefinitionProductModePrintingId = 0;
                }
                else if ( printingMachines.Any() && printingMachines.All( x => x.PrintingMode == 3 ) )
                {
                    stereoDefinitionProductModePrintingId = 3;
                }
                else
                {
                    int selectedPrintingModeId = await DialogsManager.PromptPrintingModeDialog( window );
                    stereoDefinitionProductModePrintingId = selectedPrintingModeId;
                }
            }

            return stereoDefinitionProductModePrintingId;
        }

        /// <summary>
        /// Picks the edit control from the product's material type, which is available because the
        /// list query includes ProductGroup.Material. A cutter opens the tool editor and a cliche
        /// opens the stereo definition editor. A corrugated sheet opens the sheet detail editor
        /// only if the model has a sheet detail; otherwise it gets the generic editor with
        /// catalogs.
        /// </summary>
        public override void Edit(ProductModel model)
        {
            int cliche = ProductGroupProductTypes.Cliche,
                cutter = ProductGroupProductTypes.Cutter,
                corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;

            DynaWindow editWindow;
            if ( model.Entity.ProductGroup.Material.ProductTypeId == cutter )
            {
                // The tool and stereo definition editors receive true as their third argument
                // here, while the other two editors take only this view model and the id.
                editWindow = new EditWindow( new ToolProductEdit( this, model.Entity.Id, true ) );
            }
            else if ( model.Entity.ProductGroup.Material.ProductTypeId == cliche )
            {
                editWindow = new EditWindow( new StereoDefinitionProductEdit( this, model.Entity.Id, true ) );
            } 
            else if ( model.Entity.ProductGroup.Material.ProductTypeId == corrugatedSheet &&
                      model.HasProductSheetDetail )
            {
                editWindow = new EditWindow( new ProductSheetDetailProductEdit( this, model.Entity.Id ) );
            }
            else
            {
                editWindow = new EditWindow( new ProductWithCatalogsEdit( this, model.Entity.Id ) );
            }

            editWindow.WindowState = System.Windows.WindowState.Maximized;
            editWindow.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(editWindow, "Products.ProductEdit.Title.Label");
        }

        /// <summary>
        /// Uses the same dispatch as Edit, including the true flag for tool and stereo definition,
        /// but wraps the controls in a view window with the product-view title key.
        /// </summary>
        public override void View(ProductModel model)
        {
            int cliche = ProductGroupProductTypes.Cliche,
                cutter = ProductGroupProductTypes.Cutter,
                corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;

            DynaWindow viewWindow;
            if ( model.Entity.ProductGroup.Material.ProductTypeId == cutter )
            {
                viewWindow = new ViewWindow( new ToolProductEdit( this, model.Entity.Id, true ) );
            } 
            else if ( model.Entity.ProductGroup.Material.ProductTypeId == cliche )
            {
                viewWindow = new ViewWindow( new StereoDefinitionProductEdit( this, model.Entity.Id, true ) );
            }
            else if ( model.Entity.ProductGroup.Material.ProductTypeId == corrugatedSheet &&
                      model.HasProductSheetDetail )
            {
                viewWindow = new ViewWindow( new ProductSheetDetailProductEdit( this, model.Entity.Id ) );
            }
            else
            {
                viewWindow = new ViewWindow( new ProductWithCatalogsEdit( this, model.Entity.Id ) );
            }

            viewWindow.WindowState = System.Windows.WindowState.Maximized;
            viewWindow.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow( viewWindow, "Products.ProductView.Title.Text" );
        }

        /// <summary>
        /// Deletion goes through a confirmation dialog whose view model holds this list and the
        /// model; the dialog title is empty.
        /// </summary>
        public override void Delete(ProductModel model)
        {
            ShowDialog(new ConfirmDeletionDialog() { DataContext = new ProductDeleteViewModel( this, model ) }.BuildContentPresenterTemplate(), string.Empty);
        }

        /// <summary>
        /// Lets the base class handle undocking first, then opens a fresh product list control in
        /// its own maximized child window.
        /// </summary>
        public override void UndockEditableList( object param )
        {
            base.UndockEditableList( param );

            Child childWindow = new Child( new ProductsEditableList().BuildContentPresenterTemplate() )
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow( childWindow, "Views.MainWindow.Menu.Items.Products.Text" );
        }

        #region Statics

        /// <summary>
        /// Loads the product by id in a short-lived context that is disposed on return, so the
        /// window controls receive only the id and no owning list. Unlike Edit, the
        /// corrugated-sheet branch is chosen when the group's TreatmentId equals the stock
        /// treatment id from the app settings, not by a sheet-detail flag.
        /// </summary>
        private static DynaWindow _getEditWindow(int productId, bool shouldShowUpdateBomAfterSave = true)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var includes = new List<string> {
                    "MainMeasureUnit",
                    "AlternativeMeasureUnit",
                    "Vat",
                    "ConaiCodification",
                    "ProductStatus",
                    "Quality",
                    "ProductGroup",
                    "ProductCategory",
                    "ProductGroup.Material",
                    "ProductCustomerReferences",
                    "ProductSupplierReferences",
                    "DepositLocation"
                };
                var product = new ProductModel(productId, dbContext, includes);
                // The stock treatment id comes from the
                // "Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock" application setting and
                // is compared with the product group's TreatmentId.
                int cliche = ProductGroupProductTypes.Cliche,
                    cutter = ProductGroupProductTypes.Cutter,
                    corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet,
                    stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                DynaWindow editWindow;
                if ( product.Entity.ProductGroup.Material.ProductTypeId == cutter )
                {
                    editWindow = new EditWindow( new ToolProductEdit( null, productId, shouldShowUpdateBomAfterSave ) );
                }
                else if ( product.Entity.ProductGroup.Material.ProductTypeId == cliche )
                {
                    editWindow = new EditWindow( new StereoDefinitionProductEdit( null, productId, shouldShowUpdateBomAfterSave ) );
                }
                else if ( product.Entity.ProductGroup.Material.ProductTypeId == corrugatedSheet &&
                          product.Entity.ProductGroup.TreatmentId == stockTreatmentId)
                {
                    editWindow = new EditWindow( new ProductSheetDetailProductEdit( null, productId ) );
                }
                else
                {
                    editWindow = new EditWindow( new ProductWithCatalogsEdit( null, productId ) );
                }
                
                editWindow.WindowState = System.Windows.WindowState.Maximized;
                editWindow.SizeToContent = SizeToContent.Manual;

                return editWindow;
            }
        }

        /// <summary>
        /// Looks up the user's menu item for either product list control. When no item is found
        /// (null) or the item allows editing, the edit window opens with the optional close
        /// callbacks; otherwise only a warning notification is sent.
        /// </summary>
        public static void OpenEditWindow(int productId, Action onClosed = null, System.ComponentModel.CancelEventHandler willCloseEvent = null, bool shouldShowUpdateBomAfterSave = true)
        {
            using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>
                {
                    "ERP.Core.UserControls.Products.ProductsEditableList",
                    "ERP.Core.UserControls.ProductsView.ProductsViewList"
                });

                if ( sensibleUserMenuItem == null || sensibleUserMenuItem.CanEdit )
                {
                    WindowsManager.OpenWindow( _getEditWindow( productId, shouldShowUpdateBomAfterSave ), "Products.ProductEdit.Title.Label", onClosed, willCloseEvent );
                }
                else
                {
                    NotificationAlertManager.Send( Resources.Default_Messages_Warning_Label,
                        Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Warning );
                }
                
            }
        }
        #endregion
        #region Print Label

        /// <summary>
        /// Printing needs a specific id or at least one selected row, and also needs the
        /// "InboundProductTransaction_NoUDC" body template to exist under the client PDF templates
        /// path.
        /// </summary>
        public bool CanPrintSelectedProductLabel( int? id )
        {
            return ( id != null || ( ModelsListAsync.Result != null && ModelsListAsync.Result.Any( x => x.IsSelected ) ) ) &&
                   ZlpIOHelper.FileExists( $@"{DynaAssetsManager.GetClientPdfTemplatesPath()}\InboundProductTransaction_NoUDC\Model\Body.xml" );
        }

        /// <summary>
        /// A null or zero id means printing every selected row. For example, id 0 with rows 4 and 8
        /// selected exports the list [4, 8], while id 5 exports just [5].
        /// </summary>
        public async void PrintSelectedProductLabel( int? id ) 
        {
            List<int> productIds;
            if ( id == null || id.IsNullOrZero() )
            {
                productIds = ModelsListAsync.Result.Where( x => x.IsSelected ).Select( x => x.Entity.Id ).ToList();
            }
            else
            {
                productIds = new List<int> { (int) id };
            }

             await ExportHelper.ExportInboundProductTransaction_NoUDC( productIds );
        }

        #endregion

        #region ValidationTick

        /// <summary>
        /// Re-evaluates the print command on each validation tick, so its enabled state follows row
        /// selection and the presence of the template file, then continues with the base tick
        /// handling.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            PrintSelectedProductLabelCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion
        #endregion
    }
}
