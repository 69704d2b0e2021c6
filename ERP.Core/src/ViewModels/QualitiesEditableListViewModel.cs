/*
 * Drives the qualities list screen: it builds a paged, sortable query over Quality entities, turns
 * each row into a QualityModel, and opens the add, edit, delete, price-comparison and minimum m²
 * price windows for those rows. The constructor wires the filter, the query builder, the sorter
 * and the Paginator, then starts the first list load; later reloads go through Filter. Box and bag
 * qualities share this list but take different add and edit windows, chosen by installation type
 * on add and by the entity's Type on edit. The two price commands act on either the row passed as
 * parameter or, when there is none, every row marked IsSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BagQualities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Qualities;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Utilities;
using Infralution.Localization.Wpf;
using static ERP.Core.Models.QualityModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The quality editable list view model.
    /// </summary>
    public class QualitiesEditableListViewModel : BaseEditableListViewModel<QualityModel, Quality>
    {
        /// <summary>
        /// Created on first read of ComparePricesCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _comparePricesCommand;

        /// <summary>
        /// Created on first read of SetM2PricesCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _setM2PricesCommand;

        /// <summary>
        /// Null until CanSeeQualitiesMinimumM2Prices first runs its query; after that it holds the
        /// cached answer for the life of this view model.
        /// </summary>
        private bool? _canSeeQualitiesMinimumM2Prices = null;

        /// <summary>
        /// Built once by AddTypes; stays null until first read.
        /// </summary>
        private List<AddType> _addTypes;

        private UserControl _editableListSelectableActions;

        /// <summary>
        /// The parameter is cast with "as", so a null or non-QualityModel parameter reaches
        /// ComparePrices as null, which then uses the selected rows.
        /// </summary>
        public DelegateCommand ComparePricesCommand
        {
            get
            {
                if (_comparePricesCommand == null)
                {
                    _comparePricesCommand = new DelegateCommand(param => ComparePrices(param as QualityModel), param => CanComparePrices(param as QualityModel));
                }

                return _comparePricesCommand;
            }
        }

        /// <summary>
        /// Same parameter handling as ComparePricesCommand; enablement depends on the current
        /// user's access to minimum m² prices.
        /// </summary>
        public DelegateCommand SetM2PricesCommand
        {
            get
            {
                if (_setM2PricesCommand == null)
                {
                    _setM2PricesCommand = new DelegateCommand(param => SetM2Prices(param as QualityModel), param => CanSetM2Prices(param as QualityModel));
                }

                return _setM2PricesCommand;
            }
        }

        /// <summary>
        /// Opens its own short-lived database context rather than using DbContext, and queries only
        /// once per view model; permission changes made later are not seen until the screen is
        /// recreated.
        /// </summary>
        public bool? CanSeeQualitiesMinimumM2Prices
        {
            get
            {
                if (!_canSeeQualitiesMinimumM2Prices.HasValue)
                {
                    using (var ctx = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With no current session the lookup uses user id 0.
                        var userId = SessionHandler.CurrentSession?.UserId ?? 0;
                        // Matches a non-deleted record for this user that marks the
                        // "QualitiesMinimumM2Prices" secure field as not visible; such a record is
                        // what hides the prices.
                        var tmp = ctx.UserSecureFields.Where(x => x.UserId == userId && !x.IsDeleted && !x.IsVisible && x.SecureField.Name == "QualitiesMinimumM2Prices")
                                                      .FirstOrDefault();

                        // No hiding record means access; e.g. a user with IsVisible = false on
                        // that field gets false here, every other user gets true.
                        if (tmp == null)
                        {
                            _canSeeQualitiesMinimumM2Prices = true;
                        }
                        else
                        {
                            _canSeeQualitiesMinimumM2Prices = false;
                        }
                    }
                }

                return _canSeeQualitiesMinimumM2Prices;
            }
        }

        /// <inheritdoc/>
        public QualitiesEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever its criteria change, so the
            // list reloads through the Paginator.
            this.FilterViewModel = new QualitiesFilterViewModel(() =>
            {
                Filter();
            });

            // Navigation properties eagerly included so the grid columns and sort keys (product,
            // flute definition, liners, flutes) are available without further queries; the last
            // entry also includes the outer liner's colour item.
            List<string> propertiesToLoad = new List<string>()
            {
                nameof(Quality.Product),
                nameof(Quality.FluteDefinition),
                nameof(Quality.Outerliner),
                nameof(Quality.Flute1),
                nameof(Quality.Innerliner1),
                nameof(Quality.Flute2),
                nameof(Quality.Innerliner2),
                nameof(Quality.Flute3),
                nameof(Quality.Innerliner3),
                $"{nameof(Quality.Outerliner)}.{nameof(PaperType.ColorIdComboBoxItem)}",
            };

            IQueryBuilder<Quality> qualityQueryBuilder = new QueryBuilder<Quality>(
                DbContext.Qualities,
                includes: propertiesToLoad);

            // A base condition that matches every row, so the default query returns all qualities
            // until other expressions narrow it.
            qualityQueryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Sort definitions in column order; only Code starts active (descending), so the
            // newest codes appear first until the user sorts another column.
            var dictionaryMap = new List<SortableField<Quality>>()
            {
                new SortableField<Quality>(entity => entity.Code, (int)SortDirection.Descending),
                new SortableField<Quality>(entity => entity.Product.Description1, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.FluteDefinition.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Outerliner.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Flute1.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Innerliner1.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Flute2.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Innerliner2.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Flute3.Code,  (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Innerliner3.Code, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.IsWaterproof, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.IsProductionQuality, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.IsRequestedQuality, (int)SortDirection.None),
            };

            ISorter<Quality> sorter = new Sorter<Quality>(dictionaryMap);

            // Pages of 15 rows with at most 7 page links shown; e.g. 100 matching qualities give 7
            // pages, the last holding 10 rows.
            Paginator = new Paginator<Quality>(qualityQueryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter);

            // Starts loading the first page, with ModelBuilder wrapping each entity.
            BuildListAsync(ModelBuilder);

            // Export works over the same Paginator, so it follows the current filter and sort.
            this.DynaExportViewModel = new QualitiesExportViewModel(Paginator as Paginator<Quality>);
        }

        /// <inheritdoc/>
        public override List<AddType> AddTypes
        {
            get
            {
                // Built once; an installation that is both a box-type and a bag factory gets both
                // entries, and one that is neither gets an empty list.
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();

                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsFoldingCartonFactory())
                    {
                        // The "QualityAdd" key is the parameter later handed to Add to choose the
                        // box quality window.
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.BoxQualityAdd.Title.Label"), "QualityAdd", MaterialDesignThemes.Wpf.PackIconKind.LayersMore));
                    }

                    if (InstallationUtils.IsBagsFactory())
                    {
                        // The "BagQualityAdd" key selects the bag quality window in Add.
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.BagQualityAdd.Title.Label"), "BagQualityAdd", MaterialDesignThemes.Wpf.PackIconKind.LayersMoreOutline));
                    }
                }

                return _addTypes;
            }
        }

        /// <inheritdoc/>
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    // Created lazily with the qualities-specific actions panel; a value set
                    // through the setter replaces it and notifies the view.
                    _editableListSelectableActions = new Core.UserControls.Qualities.QualitiesEditableListActions();
                }

                return _editableListSelectableActions;
            }

            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged(nameof(EditableListSelectableActions));
            }
        }

        /// <summary>
        /// Model builder method that converts the Entity into a Model
        /// </summary>
        /// <param name="entity"> The entity </param>
        /// <returns> The model </returns>
        public override QualityModel ModelBuilder(Quality entity)
        {
            return new QualityModel(entity);
        }


        /// <inheritdoc/>
        public override void Add(object param)
        {
            // A null parameter means no add type was picked, so the installation decides: bag
            // factories get the bag form, all others the box form.
            if (param == null)
            {
                if (InstallationUtils.IsBagsFactory())
                {
                    param = "BagQualityAdd";
                }
                else
                {
                    param = "QualityAdd";
                }
            }

            // Any value other than "BagQualityAdd" falls through to the box quality form.
            if (param.ToString() == "BagQualityAdd")
            {
                // Bag quality windows keep their default sizing; both branches pass this list view
                // model so the add form can refresh it after saving.
                WindowsManager.OpenWindow(
                    new AddWindow(
                        new BagQualityAdd(this, new BagQualityModel(new Quality()))),
                    "Qualities.QualityAdd.Title.Label");
            }
            else
            {
                WindowsManager.OpenWindow(
                    new AddWindow(
                        new QualityAdd(this, new QualityModel(new Quality())))
                        {
                            // The box quality form opens maximized with manual sizing instead of
                            // sizing to its content.
                            SizeToContent = SizeToContent.Manual,
                            WindowState = WindowState.Maximized,
                        },
                    "Qualities.QualityAdd.Title.Label");
            }
        }

        /// <inheritdoc/>
        public override void Edit(QualityModel model)
        {
            // The edit window is chosen by the stored quality type, not by installation, so bag
            // qualities stay editable in any installation.
            if (model.Entity.Type == QualityType.Bag)
            {
                // Only the Id is passed, so the edit form loads the entity itself.
                WindowsManager.OpenWindow(
                    new EditWindow(
                        new BagQualityEdit(this, model.Entity.Id)),
                    "Qualities.QualityEdit.Title.Label");
            }
            else
            {
                WindowsManager.OpenWindow(
                    new EditWindow(
                        new QualityEdit(this, model.Entity.Id))
                        {
                            SizeToContent = SizeToContent.Manual,
                            WindowState = WindowState.Maximized,
                        },
                    "Qualities.QualityEdit.Title.Label");
            }
        }

        /// <inheritdoc/>
        public override void Delete(QualityModel model)
        {
            // The dialog's view model receives this list so it can refresh it after the delete.
            ShowDialog(
                new ConfirmDeletionDialog
                {
                    DataContext = new QualityDeleteViewModel(this, model),
                }.BuildContentPresenterTemplate(),
                string.Empty);
        }

        /// <inheritdoc/>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // Opens a new, independent QualitiesEditableList in its own maximized window after the
            // base undock logic runs.
            WindowsManager.OpenWindow(new Child(new QualitiesEditableList().BuildContentPresenterTemplate()) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Qualities.Text");
        }

        private bool CanComparePrices(QualityModel item)
        {
            // Price comparison is enabled for every row and for the multi-selection case.
            return true; //false means the button won't be enabled
        }

        private void ComparePrices(QualityModel item)
        {
            List<QualityModel> qualities;

            // A null item means the command was invoked without a row, so all selected rows are
            // compared; ModelsListAsync.Result blocks until the list has loaded.
            if (item == null)
            {
                qualities = ModelsListAsync.Result.Where(x => x.IsSelected).ToList();
            }
            else
            {
                qualities = new List<QualityModel>(1) { item };
            }

            var qpc = new QualitiesCompareView(qualities.Select(x => x.Entity).ToList(), 1, 1000, 1000);
            var w = new Child(qpc);

            w.SizeToContent = SizeToContent.Manual;
            // The window takes 60% of the primary screen's working area, e.g. 1920 x 1040 gives
            // 1152 x 624.
            w.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 0.6;
            w.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.6;

            WindowsManager.OpenWindow(w, "Qualities.QualitiesEditableList.ComparePrices.Label");
        }

        private bool CanSetM2Prices(QualityModel item)
        {
            // A null permission value counts as false, disabling the button.
            return CanSeeQualitiesMinimumM2Prices.GetValueOrDefault(); //false means the button won't be enabled
        }

        private void SetM2Prices(QualityModel item)
        {
            List<QualityModel> qualities;

            // Same row choice as ComparePrices: the given row, or every selected row when none is
            // given.
            if (item == null)
            {
                qualities = ModelsListAsync.Result.Where(x => x.IsSelected).ToList();
            }
            else
            {
                qualities = new List<QualityModel>(1) { item };
            }

            // The rows are handed over as the view's DataContext, so edits land on the tracked
            // entities and are persisted by the DbContext save in the close callback.
            Child w = new Child(new UserControls.Qualities.QualitiesM2MinimumPrices() { DataContext = qualities });

            w.SizeToContent = SizeToContent.WidthAndHeight;
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The callback runs when the window is handled by WindowsManager and persists every
            // pending change in this view model's DbContext.
            WindowsManager.OpenWindow(w, "Qualities.QualitiesEditableList.SetM2Prices.Label", () =>
                {

                    int result = DbContext.SaveChanges();

                    // Any result other than -1 is reported as a successful save.
                    if (result != -1)
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                    }
                    else
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                    }

                    // Flipping IsSelected on rows that are selected clears the whole selection.
                    foreach (var selectedItem in ModelsListAsync.Result.Where(x => x.IsSelected))
                    {
                        selectedItem.IsSelected = !selectedItem.IsSelected;
                    }

                    // Reloads the list so the grid reflects the saved prices.
                    Filter();
                });
        }
    }
}
