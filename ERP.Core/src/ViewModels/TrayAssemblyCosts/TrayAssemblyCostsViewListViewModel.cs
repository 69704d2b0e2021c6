/*
 * Drives the tray assembly costs list screen and its synchronization with a remote API. The
 * constructor attaches an export view model to ItemsCollection and then builds the list. The
 * filter view model is created lazily and receives BuildList as its callback. Add, edit and view
 * each open a window hosting the add or edit control. The sync command shows an indeterminate
 * progress dialog and awaits two static methods in turn. The first pulls costs from the API into
 * the database when TrayAssemblyHelper.IsTrayAssembly is true, and the second pushes local costs
 * to the API when it is false.
 */
using DynaConnect.CDM.Requests;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TrayAssemblyCosts;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.TrayAssemblyCosts
{
    public class TrayAssemblyCostsViewListViewModel : BaseViewListViewModel<TrayAssemblyCostItem>
    {
        #region Attributes

        private TrayAssemblyCostsViewFilterViewModel _bctCalculationParamsViewFilterViewModel;

        private DelegateCommand _trayAssemblySyncCommand;

        private UserControl _editableListActions;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Created on first access and reused afterwards. BuildList is handed over so the filter
        /// can rebuild this list.
        /// </summary>
        public override BaseViewFilterViewModel<TrayAssemblyCostItem> FilterViewModel
        {
            get
            {
                return _bctCalculationParamsViewFilterViewModel ??
                    (_bctCalculationParamsViewFilterViewModel =
                        new TrayAssemblyCostsViewFilterViewModel(BuildList));
            }
        }

        public DelegateCommand TrayAssemblySyncCommand
        {
            get
            {
                // The command is created on first access, and only while CanDispose is false. If
                // CanDispose is true at that point the getter returns null, and it tries again on
                // the next access.
                if (_trayAssemblySyncCommand == null && !CanDispose)
                {
                    _trayAssemblySyncCommand = new DelegateCommand(param => TrayAssemblySync(param), param => CanTrayAssemblySync(param));
                }

                return _trayAssemblySyncCommand;
            }
        }

        public override UserControl EditableListActions
        {
            get
            {
                // Created once, so every access returns the same control instance.
                return _editableListActions ?? (_editableListActions = new TrayAssemblyCostsEditableListActions());
            }
        }

        #endregion Properties

        #region Constructors

        public TrayAssemblyCostsViewListViewModel()
        {
            // The export view model is created and given the ItemsCollection reference before
            // BuildList fills the list.
            BaseViewExportViewModel = new TrayAssemblyCostsViewExportViewModel(ItemsCollection);

            BuildList();
        }

        #endregion Constructors

        #region Methods

        public override void Add(object param)
        {
            // A new TrayAssemblyCost entity wrapped in a model starts the add form. The last
            // argument is the resource key for the window title.
            WindowsManager.OpenWindow(new AddWindow(
                new TrayAssemblyCostAdd(null, new Core.Models.TrayAssemblyCostModel(new TrayAssemblyCost())), false),
                "TrayAssemblyCosts.TrayAssemblyCostAdd.Title.Label");
        }

        public override void Edit(TrayAssemblyCostItem viewItem)
        {
            WindowsManager.OpenWindow(new EditWindow(
                new TrayAssemblyCostEdit(null, viewItem.Id), false), "TrayAssemblyCosts.TrayAssemblyCostEdit.Title.Label");
        }

        /// <summary>
        /// Uses the same edit control and title key as Edit, loaded by Id. Only the hosting window
        /// type differs.
        /// </summary>
        public override void View(TrayAssemblyCostItem viewItem)
        {
            WindowsManager.OpenWindow(new ViewWindow(
                new TrayAssemblyCostEdit(null, viewItem.Id), false), "TrayAssemblyCosts.TrayAssemblyCostEdit.Title.Label");
        }

        #region Task Methods

        private bool CanTrayAssemblySync(object param)
        {
            // The enabled state depends only on TrayAssemblyHelper.IsActive; the parameter is
            // ignored.
            return TrayAssemblyHelper.IsActive;
        }

        private async Task TrayAssemblySync(object param)
        {
            // Opened on the application's main window cast to MetroWindow, with an empty title and
            // an empty message.
            ProgressDialogController progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);

            progressDialog.SetIndeterminate();
            // Any failure in either direction is caught, so the progress dialog always closes
            // before the error message is shown to the user.
            Exception syncException = null;
            try
            {
                // Pull first, then push. Each method checks IsTrayAssembly itself and returns
                // without doing anything in the other case, so while the flag is unchanged only
                // one of the two calls does any work.
                await TrayAssemblySync();

                await NotTrayAssemblySync();
            }
            catch (Exception ex)
            {
                syncException = ex;
            }

            await progressDialog.CloseAsync();

            if (syncException != null)
            {
                await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, string.Empty, syncException.Message);
            }
        }

        /// <summary>
        /// Pulls costs from the API into the local database, but only when IsTrayAssembly is true.
        /// It finishes without touching the database when the API returns no costs.
        /// </summary>
        public static async Task TrayAssemblySync()
        {
            if (TrayAssemblyHelper.IsTrayAssembly)
            {
                // Creamos los filtros para obtener los costes de montaje del proveedor
                var requestFilters = new List<global::DynaConnect.CDM.Objects.RequestFilter>
                {
                    // The ternary runs inside the IsTrayAssembly branch, so while the flag is
                    // unchanged the isFromTrayAssembly filter is sent as "true".
                    new global::DynaConnect.CDM.Objects.RequestFilter("supplierCode", TrayAssemblyHelper.TrayAssemblyCode),
                    new global::DynaConnect.CDM.Objects.RequestFilter("isFromTrayAssembly", TrayAssemblyHelper.IsTrayAssembly ? "true" : "false"),
                };

                List<ERP.Serialization.MelsaNex.ObjectModels.TrayAssemblyCostObjectModel> trayAssemblyCosts = await
                    Api.TryGetManyTrayAssemblyCosts(requestFilters);

                if (trayAssemblyCosts.Any())
                {
                    // One context serves every cost in the loop. Each Task.Run is awaited before
                    // the next cost starts, so the context is never used by two saves at once. It
                    // is disposed only after the last save finishes.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading on, navigation properties of entities tracked by this
                        // context are loaded on first access, which works only while the context
                        // is still open.
                        dbContext.Configuration.LazyLoadingEnabled = true;
                        // Para cada coste recibido
                        foreach (var trayAssemblyCost in trayAssemblyCosts)
                        {
                            // Nueva task para guardar la información en la base de datos
                            await Task.Run(() =>
                            {
                                // Decodificamos y guardamos la información del coste
                                // recibido en base de datos
                                TrayAssemblyCostMelsaNexParser.GetId(
                                    TrayAssemblyCostMelsaNexParser.DecodeForAssembly(trayAssemblyCost),
                                    dbContext);
                            });
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Pushes local costs to the API, but only when IsTrayAssembly is false. It reads every
        /// cost that is not deleted and whose supplier is flagged as tray assembly, then sends them
        /// in groups.
        /// </summary>
        public static async Task NotTrayAssemblySync()
        {
            if (!TrayAssemblyHelper.IsTrayAssembly)
            {
                // Iniciamos el dbContext
                using (ErpDatabaseContainer dbContext =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Cambiamos el modo de funcionamiento de la carga
                    // de propiedades de las entidades
                    dbContext.Configuration.LazyLoadingEnabled = true;

                    // Obtenemos los costes no eliminados de los
                    // proveedores de montaje
                    List<TrayAssemblyCost> trayAssemblyCosts =
                        await dbContext.TrayAssemblyCosts.Where(x => !x.IsDeleted && x.Supplier.IsTrayAssembly).ToListAsync();

                    // The groups produced by ChunkBy(50) are sent one awaited call at a time. An
                    // exception from a call ends the loop, so earlier groups stay sent, and when
                    // called from the command the exception reaches that handler's catch.
                    foreach (var trayAssemblyCost in trayAssemblyCosts.ChunkBy(50))
                    {
                        // AsQueryable wraps the in-memory group, so any query EncodeMany builds on
                        // it runs over the already loaded entities, not the database.
                        await Api.TryCreateManyTrayAssemblyCost(TrayAssemblyCostMelsaNexParser.EncodeMany(trayAssemblyCost.AsQueryable()));
                    }
                }
            }
        }

        #endregion Task Methods

        #endregion Methods

    }
}
