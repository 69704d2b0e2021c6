/*
 * Drives an editable, paginated list of carriers. The constructor sets a filter view model whose
 * callback re-runs Filter, builds a query over the context's Carriers with four related properties
 * included, adds a sorter over thirteen fields and a paginator, and then loads the list once. Add,
 * Edit, Delete and UndockEditableList each open a window or dialog built around this view model. A
 * command created on first read syncs carriers with an external API: in tray-assembly mode it
 * pulls carriers and resolves each into the local database, and otherwise it pushes every
 * non-deleted local carrier.
 */
using DynaConnect.CDM.Objects;
using DynaConnect.CDM.Requests;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Carriers;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class CarriersEditableListViewModel : BaseEditableListViewModel<CarrierModel, Carrier>
    {
        #region Properties

        /// <summary>
        /// The figures the list shows about its carriers.
        /// </summary>
        public StatisticalDatasCollection<StatisticaLabels> StatisticalDatas { get; set; }

        #region Trays Assembly Sync Command
        private Interfaces.DelegateCommand _trayAssemblySyncCommand = null;
        public Interfaces.DelegateCommand TrayAssemblySyncCommand
        {
            get
            {
                if (_trayAssemblySyncCommand == null)
                {
                    // The command is built only when CanDispose is false; otherwise the getter
                    // returns null, and because the field stays null the check runs again on every
                    // read.
                    if (!CanDispose)
                    {
                        // The execute lambda awaits the Task from TrayAssemblySync, so the command
                        // returns at the sync's first await while the sync keeps running, and any
                        // error from the sync is shown to the user rather than lost.
                        _trayAssemblySyncCommand = new Interfaces.DelegateCommand(
                            async param =>
                            {
                                try
                                {
                                    await TrayAssemblySync(param);
                                }
                                catch (Exception ex)
                                {
                                    // The notification has an empty title and carries only the
                                    // exception message.
                                    ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(string.Empty, ex.Message, global::Notification.Wpf.NotificationType.Error);
                                }
                            },
                            param => CanTrayAssemblySync(param)
                        );
                    }
                }
                return _trayAssemblySyncCommand;
            }
        }
        #endregion

        #region EditableListActions

        private UserControl _editableListActions = null;
        public override UserControl EditableListActions
        {
            get
            {
                // The actions control is created on first read, and later reads get the same
                // instance back.
                if (_editableListActions == null)
                {
                    _editableListActions = new CarriersEditableListActions();
                }
                return _editableListActions;
            }
        }

        #endregion

        #endregion

        public CarriersEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The callback passed in lets the filter view model re-run this list's Filter whenever
            // it invokes it.
            FilterViewModel = new CarriersFilterViewModel(() => { Filter(); });

            #region Statistics

            // The statistics collection is created with two labels, ActiveRecords and Records.
            StatisticalDatas = new StatisticalDatasCollection<StatisticaLabels>(StatisticaLabels.ActiveRecords, StatisticaLabels.Records);

            #endregion

            #region Paginator
            // These navigation properties are named by nameof, so renaming one on Carrier updates
            // this include list with it.
            List<string> includeProperties = new List<string>()
            {
                nameof(Carrier.VehicleType),
                nameof(Carrier.Supplier),
                nameof(Carrier.City),
                nameof(Carrier.CarrierDrivers)
            };

            QueryBuilder<Carrier> queryBuilder = new QueryBuilder<Carrier>(DbContext.Carriers, null, null, null, includeProperties);

            // This default predicate is always true, so by itself it keeps every carrier.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only the Description field is given an explicit direction; the other twelve fields
            // use the SortableField default.
            List<SortableField<Carrier>> sortableFields = new List<SortableField<Carrier>>
            {
                new SortableField<Carrier>(entity => entity.Description,          direction: 1        ),
                new SortableField<Carrier>(entity => entity.TrailerSize1             ),
                new SortableField<Carrier>(entity => entity.CabSize1                ),
                new SortableField<Carrier>(entity => entity.Supplier.Name1            ),
                new SortableField<Carrier>(entity => entity.Register                   ),
                new SortableField<Carrier>(entity => entity.LicensePlate               ),
                new SortableField<Carrier>(entity => entity.PhoneNumber                ),
                new SortableField<Carrier>(entity => entity.VehicleType.Description    ),
                new SortableField<Carrier>(entity => entity.City.Name                  ),
                new SortableField<Carrier>(entity => entity.Cap                        ),
                new SortableField<Carrier>(entity => entity.Address                    ),
                new SortableField<Carrier>(entity => entity.VatNumber                  ),
                new SortableField<Carrier>(entity => entity.OwnerName                  ),
            };

            Sorter<Carrier> sorter = new Sorter<Carrier>(sortableFields);

            // The paginator takes the query builder and the sorter, so paging runs over the
            // included, default-filtered and sorted query.
            Paginator = new Paginator<Carrier>(queryBuilder, 15, 7, sorter);

            #endregion

            // Filter is called last, after the filter view model, statistics and paginator have
            // all been assigned.
            Filter();
        }

        public override CarrierModel ModelBuilder(Carrier entity)
        {
            CarrierModel result = new CarrierModel(entity);
            return result;
        }

        /// <summary>
        /// The add view receives this list and a model that wraps a new, empty Carrier.
        /// </summary>
        public override void Add(object param)
        {
            WindowsManager.OpenWindow(
                new AddWindow(new CarrierAdd(this, new CarrierModel(new Carrier())))
                , "Carriers.CarrierAdd.Title.Label"
            );
        }

        /// <summary>
        /// The edit view is given only the entity's Id rather than the model instance.
        /// </summary>
        public override void Edit(CarrierModel model)
        {
            WindowsManager.OpenWindow(
                new EditWindow(new CarrierEdit(this, model.Entity.Id))
                , "Carriers.CarrierEdit.Title.Label"
            );
        }

        /// <summary>
        /// The confirmation dialog's view model holds both this list and the model to delete, and
        /// the dialog is shown through ShowDialog.
        /// </summary>
        public override void Delete(CarrierModel model)
        {
            var dataTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(
                 new ConfirmDeletionDialog() { DataContext = new CarrierDeleteViewModel(this, model) }
             );

            ShowDialog(dataTemplate);
        }

        public override void UndockEditableList(object param)
        {
            // The base undock logic runs before the new window opens.
            base.UndockEditableList(param);

            // The child window hosts a new CarriersEditableList. Setting SizeToContent to Manual
            // keeps the content from resizing the maximized window.
            WindowsManager.OpenWindow(
                new Child(
                    ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new CarriersEditableList()
                    )
                )
                { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual },
                "Views.MainWindow.Menu.Items.Carriers.Text"
            );
        }

        #region Actions

        /// <summary>
        /// Both the command's can-execute and this check rest on a single flag.
        /// </summary>
        private bool CanTrayAssemblySync(object param) => TrayAssemblyHelper.IsActive;

        private async Task TrayAssemblySync(object param)
        {
            // The progress dialog is attached to the main window cast to MetroWindow and has an
            // empty title and message. It is set to indeterminate because the sync reports no
            // progress count.
            var progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            progressDialog.SetIndeterminate();

            try
            {
                // IsTrayAssembly is read here and again below, so while the flag does not change
                // between reads, exactly one of the pull or push branches runs.
                if (TrayAssemblyHelper.IsTrayAssembly)
                {
                    List<ERP.Serialization.MelsaNex.ObjectModels.CarrierObjectModel> objectModels = await Api.TryGetManyCarriers();

                    // When the API returns no carriers, no database context is opened.
                    if (objectModels.Any())
                    {
                        // The sync uses its own context on the selected connection string,
                        // separate from the list's DbContext, and the using block disposes it
                        // after the loop.
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            dbContext.Configuration.LazyLoadingEnabled = true;

                            // Each API carrier is first decoded with DecodeForAssembly and then
                            // resolved against this context by GetId.
                            foreach (var item in objectModels)
                            {
                                ERP.Serialization.MelsaNex.Parsers.CarrierMelsaNexParser.GetId(
                                    ERP.Serialization.MelsaNex.Parsers.CarrierMelsaNexParser.DecodeForAssembly(item), dbContext
                                );
                            }
                        }
                    }
                }

                if (!TrayAssemblyHelper.IsTrayAssembly)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = true;

                        // The filtered query over non-deleted carriers is encoded while the
                        // context is still open. Because the push is awaited inside the using
                        // block, the context is not disposed until the API call completes.
                        await Api.TryCreateManyCarriers(
                            ERP.Serialization.MelsaNex.Parsers.CarrierMelsaNexParser.EncodeMany(
                                dbContext.Carriers.Where(x => !x.IsDeleted)
                            )
                        );
                    }
                }
            }
            finally
            {
                // The progress dialog is closed at the end, after whichever branch ran, even when
                // it failed.
                await progressDialog.CloseAsync();
            }
        }

        #endregion
    }
}
