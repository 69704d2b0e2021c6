/*
 * Drives the main qualities list, whose rows are QualityItem entries of three kinds: bag, folding
 * carton and corrugated sheet. Add, edit and view each pick a window by that kind, and the static
 * window builders can also be called elsewhere with just a type and an id. Which kinds can be
 * added depends on the factory type of the installation. Two commands act either on one passed row
 * or, when none is passed, on every selected row. One compares prices in a child window; the other
 * edits minimum m2 prices, saves them through the shared DbContext and then rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Qualities;
using ERP.Core.UserControls.Qualities.Bag;
using ERP.Core.UserControls.Qualities.CorrugatedSheet;
using ERP.Core.UserControls.Qualities.FoldingCarton;
using ERP.Core.UserControls.QualitiesView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesViewListViewModel : BomsViews.BaseViewListViewModel<QualityItem>
    {
        private DelegateCommand _comparePricesCommand;
        private DelegateCommand _setM2PricesCommand;

        /// <summary>
        /// A QualityItem parameter targets that row. A null or non-QualityItem parameter makes
        /// ComparePrices use the selected rows instead.
        /// </summary>
        public DelegateCommand ComparePricesCommand
        {
            get
            {
                if (_comparePricesCommand == null)
                {
                    _comparePricesCommand =
                        new DelegateCommand(param => ComparePrices(param as QualityItem),
                            param => CanComparePrices());
                }

                return _comparePricesCommand;
            }
        }

        /// <summary>
        /// Whether the command can run depends only on the cached m2-price permission; the row
        /// passed in has no effect.
        /// </summary>
        public DelegateCommand SetM2PricesCommand
        {
            get
            {
                if (_setM2PricesCommand == null)
                {
                    _setM2PricesCommand =
                        new DelegateCommand(param => SetM2Prices(param as QualityItem),
                            param => CanSetM2Prices(param as QualityItem));
                }

                return _setM2PricesCommand;
            }
        }

        public QualitiesViewFilterViewModel _qualitiesViewFilterViewModel;

        /// <summary>
        /// Created lazily with BuildList as its callback, so filter changes rebuild the list.
        /// </summary>
        public override BaseViewFilterViewModel<QualityItem> FilterViewModel
        {
            get
            {
                if (_qualitiesViewFilterViewModel == null)
                {
                    _qualitiesViewFilterViewModel = new QualitiesViewFilterViewModel(BuildList);
                }

                return _qualitiesViewFilterViewModel;
            }
        }

        private List<AddType> _addTypes;

        /// <summary>
        /// Computed on the first read and cached for the life of the view model.
        /// </summary>
        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    // An installation can pass several checks and get several options, or pass
                    // none and get an empty list. The keys "CorrugatedSheet", "FoldingCarton" and
                    // "Bag" are parsed as QualityType names in GetAddWindow, so they must match
                    // those enum member names.
                    _addTypes = new List<AddType>();

                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() ||
                        InstallationUtils.IsBoxFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.BoxQualityAdd.Title.Label"),
                            "CorrugatedSheet", (PackIconKind)4141));

                    if (InstallationUtils.IsFoldingCartonFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.FoldingCartonQualityAdd.Title.Label"),
                            "FoldingCarton", (PackIconKind)2316));

                    if (InstallationUtils.IsBagsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.BagQualityAdd.Title.Label"),
                            "Bag", (PackIconKind)4921));
                }

                return _addTypes;
            }
        }

        private System.Windows.Controls.UserControl _editableListSelectableActions;

        /// <summary>
        /// Defaults to a new QualitiesEditableListActions on the first read. Assigning another
        /// control replaces it and notifies bindings.
        /// </summary>
        public override System.Windows.Controls.UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new QualitiesEditableListActions();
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
        /// The rows are built as soon as the view model is constructed, before any filter change.
        /// </summary>
        public QualitiesViewListViewModel()
        {
            BuildList();
        }

        public override void Add(object param)
        {
            // With no explicit type, the default follows a fixed priority: bags, then folding
            // carton, then corrugated sheet. For example, an installation that is both a bags and
            // a folding carton factory opens the bag form.
            if (param == null)
            {
                if (InstallationUtils.IsBagsFactory())
                {
                    param = "Bag";
                }
                else if (InstallationUtils.IsFoldingCartonFactory())
                {
                    param = "FoldingCarton";
                }
                else
                {
                    param = "CorrugatedSheet";
                }
            }

            WindowsManager.OpenWindow(GetAddWindow(param.ToString()), "Qualities.QualityAdd.Title.Label");
        }

        /// <summary>
        /// The string is parsed as a QualityType name. If parsing fails, qualityType keeps the
        /// enum's zero value and is switched on like any parsed value. A value with no case of its
        /// own opens the corrugated sheet form. Every form starts from a new, empty Quality with no
        /// source list. The bag window keeps its default sizing, while the other two open
        /// maximized.
        /// </summary>
        public static DynaWindow GetAddWindow(string param)
        {
            Enum.TryParse(param, out QualityType qualityType);

            switch (qualityType)
            {
                case QualityType.Bag:
                    return new AddWindow(
                        new BagQualityAdd(null, new BagQualityModel(new Quality())));
                case QualityType.FoldingCarton:
                    return new AddWindow(
                            new FoldingCartonQualityAdd(null, new QualityModel(new Quality())))
                        { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
                case QualityType.CorrugatedSheet:
                default:
                    return new AddWindow(
                            new CorrugatedSheetQualityAdd(null, new QualityModel(new Quality())))
                        { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            }
        }

        public override void Edit(QualityItem viewItem)
        {
            // The row's QualityType is cast to the enum, so a number with no matching member opens
            // the corrugated sheet editor.
            WindowsManager.OpenWindow(GetEditWindow((QualityType)viewItem.QualityType, viewItem.Id),
                "Qualities.QualityEdit.Title.Label");
        }

        public static DynaWindow GetEditWindow(QualityType value, int id)
        {
            switch (value)
            {
                case QualityType.Bag:
                    return new EditWindow(
                        new BagQualityEdit(null, id));
                case QualityType.FoldingCarton:
                    return new EditWindow(
                            new FoldingCartonQualityEdit(null, id))
                        { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
                case QualityType.CorrugatedSheet:
                default:
                    return new EditWindow(
                            new CorrugatedSheetQualityEdit(null, id))
                        { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            }
        }

        public override void View(QualityItem viewItem)
        {
            WindowsManager.OpenWindow(GetViewWindow((QualityType)viewItem.QualityType, viewItem.Id),
                "Qualities.QualityView.Title.Label");
        }

        /// <summary>
        /// Uses the same edit controls as GetEditWindow, but hosts them in a ViewWindow instead of
        /// an EditWindow.
        /// </summary>
        public static DynaWindow GetViewWindow(QualityType value, int id)
        {
            switch (value)
            {
                case QualityType.Bag:
                    return new ViewWindow(
                        new BagQualityEdit(null, id));
                case QualityType.FoldingCarton:
                    return new ViewWindow(
                            new FoldingCartonQualityEdit(null, id))
                        { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
                case QualityType.CorrugatedSheet:
                default:
                    return new ViewWindow(
                            new CorrugatedSheetQualityEdit(null, id))
                        { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            }
        }

        public override void Undock(object param)
        {
            // Opens a new QualitiesViewList control in a separate maximized child window, titled
            // with the qualities menu resource.
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new QualitiesViewList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                },
                "Views.MainWindow.Menu.Items.Qualities.Text");
        }

        public override void Export()
        {
            // Exports a snapshot of the loaded rows sorted by QualityCode, with PageLimit set to
            // the row count; for example, 250 loaded rows give a page limit of 250.
            var viewModel =
                new QualitiesViewExportViewModel(new ObservableCollection<QualityItem>(ItemsCollection.ToList()
                    .OrderBy(x => x.QualityCode)))
                {
                    PageLimit = ItemsCollection.Count()
                };
            var window = new BaseViewExportWindow(viewModel);

            // The export window opens as a dialog over this view's Window.
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Price comparison is refused when no user type is known or the user type is a Customer;
        /// any other entity type allows it.
        /// </summary>
        private bool CanComparePrices()
        {
            BaseEntity userType = SessionHandler.GetUserType();
            if (userType == null) return false;
            Customer customer = userType as Customer;
            if (customer != null) return false;
            return true;
        }

        private void ComparePrices(QualityItem item)
        {
            // Uses its own context on the selected connection string rather than the shared
            // DbContext. The qualities are loaded with ToList before the context is disposed at
            // the end of this block.
            using (var erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                       .SelectedConnectionString))
            {
                // A null item means the command came without a row, so every selected row is
                // compared. With nothing selected, the id list is empty and so is the comparison.
                List<int> ids = item == null
                    ? ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList()
                    : new List<int>(1) { item.Id };
                List<Quality> items = erpDbContext.Qualities.Where(x => ids.Contains(x.Id)).ToList();

                // The window takes 60% of the primary screen's working area in each direction; for
                // example, 1920 by 1040 gives 1152 by 624.
                DynaWindow window = new Child(new QualitiesCompareView(items))
                {
                    SizeToContent = SizeToContent.Manual,
                    Width = Screen.PrimaryScreen.WorkingArea.Width * 0.6,
                    Height = Screen.PrimaryScreen.WorkingArea.Height * 0.6
                };

                WindowsManager.OpenWindow(window, "Qualities.QualitiesEditableList.ComparePrices.Label");
            }
        }

        private bool? _canSeeQualitiesMinimumM2Prices;

        /// <summary>
        /// Worked out on the first read and cached, so later changes to permissions or to
        /// IsOpenedInView are not reflected.
        /// </summary>
        public bool? CanSeeQualitiesMinimumM2Prices
        {
            get
            {
                if (_canSeeQualitiesMinimumM2Prices == null)
                {
                    using (var erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                               .SelectedConnectionString))
                    {
                        // Without a current session the user id falls back to 0.
                        var userId = SessionHandler.CurrentSession?.UserId ?? 0;
                        var userSecureField = erpDbContext.UserSecureFields
                            .Where(x => x.UserId == userId && !x.IsDeleted && !x.IsVisible &&
                                        x.SecureField.Name == "QualitiesMinimumM2Prices")
                            .FirstOrDefault();
                        // A non-deleted, non-visible QualitiesMinimumM2Prices secure field for
                        // this user hides the prices only when the list is opened in a view; in
                        // every other case the value starts as true.
                        if (userSecureField == null || !IsOpenedInView)
                            _canSeeQualitiesMinimumM2Prices = true;
                        else
                            _canSeeQualitiesMinimumM2Prices = false;
                    }

                    // Edit permission is also required: with no restricting field but
                    // CanEditPermission false, the result is still false.
                    _canSeeQualitiesMinimumM2Prices = _canSeeQualitiesMinimumM2Prices.Value && CanEditPermission;
                }

                return _canSeeQualitiesMinimumM2Prices;
            }
        }

        private bool CanSetM2Prices(QualityItem item)
        {
            return CanSeeQualitiesMinimumM2Prices.GetValueOrDefault();
        }

        private void SetM2Prices(QualityItem item)
        {
            // Models are loaded through the shared DbContext, so edits made in the window are
            // tracked there and written by the SaveChanges in the callback.
            List<QualityModel> items = item == null
                ? ItemsCollection.Where(x => x.IsSelected)
                    .Select(x => new QualityModel(x.Id, DbContext)).ToList()
                : new List<QualityModel>(1) { new QualityModel(item.Id, DbContext) };

            DynaWindow window = new Child(new QualitiesM2MinimumPrices { DataContext = items })
                { SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };

            WindowsManager.OpenWindow(window,
                "Qualities.QualitiesEditableList.SetM2Prices.Label",
                () =>
                {
                    // SaveChanges writes every pending change on the shared DbContext, not only
                    // the m2 prices.
                    int therows = DbContext.SaveChanges();
                    if (therows != -1)
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                    }
                    else
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                    }

                    // Every row matched here is selected, so flipping IsSelected clears the whole
                    // selection before the list is rebuilt.
                    foreach (QualityItem selectedItem in ItemsCollection.Where(x => x.IsSelected))
                    {
                        selectedItem.IsSelected = !selectedItem.IsSelected;
                    }

                    BuildList();
                });
        }
    }
}
