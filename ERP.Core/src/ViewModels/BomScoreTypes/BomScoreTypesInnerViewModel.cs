/*
 * Builds five score-list view models for one BOM and renders the BOM's score layout as an image,
 * with a dialog that shows it. Each list is created lazily on first read. All five share the BOM
 * entity's BomScoreTypes collection and the same DbContext. Each list also gets a callback that
 * raises a change notice for LiteScoreImage and re-queries OpenImageCommand. ScoreImage and
 * LiteScoreImage read values from all five lists. Two cached dictionaries load score types from
 * the database: colourless ones not tied to a product, and coloured ones for ribbons. FatherModel
 * must be set before any list or image property is read, since each getter uses
 * FatherModel.Entity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Imaging;

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.Boms.BomDetails.BomScores;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using Window = System.Windows.Window;
using WindowStartupLocation = System.Windows.WindowStartupLocation;
using WindowState = System.Windows.WindowState;

namespace ERP.Core.ViewModels.BomScoreTypes
{
    public class BomScoreTypesInnerViewModel : BaseViewModel
    {
        #region properties




        #region logic properties
        /// <summary>
        /// Created on first use. Its can-execute check calls CanOpenImage, so each time the UI
        /// asks, a full LiteScoreImage render is built.
        /// </summary>
        DelegateCommand _openImageCommand;
        public DelegateCommand OpenImageCommand => _openImageCommand ?? (_openImageCommand =
                                                       new DelegateCommand(param => OpenImage(),
                                                           param => CanOpenImage()));
        BomModel _fatherModel;

        public BomModel FatherModel
        {
            get { return _fatherModel; }
            set
            {
                _fatherModel = value;
                NotifyPropertyChanged("FatherModel");
            }
        }

        Dictionary<int, string> _scoreTypeComboItems;

        /// <summary>
        /// Read once and then cached for the life of this instance, so score types added later show
        /// up only in a new view model. The ScoreTypeModel is disposed right after the query. Only
        /// rows that are not deleted, have no ProductId, and whose Color is null, empty or
        /// ScoreTypeModel.NoColor are kept. A null Description becomes an empty string.
        /// </summary>
        public Dictionary<int, string> ScoreTypeComboItems
        {
            get
            {
                if (_scoreTypeComboItems != null) return _scoreTypeComboItems;
                using (ScoreTypeModel scoreTypeModel = new ScoreTypeModel())
                {
                    _scoreTypeComboItems = scoreTypeModel.GetEntities(x => !x.IsDeleted && x.ProductId == null && (x.Color == string.Empty || x.Color == ScoreTypeModel.NoColor || x.Color == null), null).Select(x => new { x.Id, Description = x.Description ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _scoreTypeComboItems;
            }
        }

        Dictionary<int, string> _ribbonScoreTypeComboItems;

        /// <summary>
        /// Same caching and disposal as ScoreTypeComboItems, but the colour test is reversed, so
        /// only coloured, non-deleted types appear. ProductId is not filtered, so product-specific
        /// coloured types are included. The first read runs a database query; the ribbon list
        /// getter triggers it to set HasRibbonScores.
        /// </summary>
        public Dictionary<int, string> RibbonScoreTypeComboItems
        {
            get
            {
                if (_ribbonScoreTypeComboItems != null) return _ribbonScoreTypeComboItems;
                using (ScoreTypeModel scoreTypeModel = new ScoreTypeModel())
                {
                    _ribbonScoreTypeComboItems = scoreTypeModel.GetEntities(x => !x.IsDeleted && x.Color != string.Empty && x.Color != ScoreTypeModel.NoColor && x.Color != null, null).Select(x => new { x.Id, Description = x.Description ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _ribbonScoreTypeComboItems;
            }
        }

        VerticalBomScoreTypesInnerEditableListViewModel _verticalBomScoreTypesInnerEditableListViewModel;
        /// <summary>
        /// The getter builds the list on first read and links it to FatherModel. The setter stores
        /// the value as given: it does not set BomModel or attach the image-refresh callback.
        /// </summary>
        public VerticalBomScoreTypesInnerEditableListViewModel VerticalBomScoreTypesInnerEditableListViewModel
        {
            get
            {
                if (_verticalBomScoreTypesInnerEditableListViewModel != null) return _verticalBomScoreTypesInnerEditableListViewModel;
                _verticalBomScoreTypesInnerEditableListViewModel = new VerticalBomScoreTypesInnerEditableListViewModel(
                        FatherModel.Entity.BomScoreTypes, DbContext, () =>
                        {
                            NotifyPropertyChanged("LiteScoreImage");
                            OpenImageCommand.RaiseCanExecuteChanged();
                        }
                    );
                _verticalBomScoreTypesInnerEditableListViewModel.BomModel = FatherModel;
                return _verticalBomScoreTypesInnerEditableListViewModel;
            }
            set
            {
                _verticalBomScoreTypesInnerEditableListViewModel = value;
                NotifyPropertyChanged("VerticalBomScoreTypesInnerEditableListViewModel");
            }
        }
        HorizontalBomScoreTypesInnerEditableListViewModel _horizontalBomScoreTypesInnerEditableListViewModel;
        /// <summary>
        /// Built the same way as the vertical list, over the same BomScoreTypes collection. Edits
        /// in any list therefore change the data that the other lists and both images read.
        /// </summary>
        public HorizontalBomScoreTypesInnerEditableListViewModel HorizontalBomScoreTypesInnerEditableListViewModel
        {
            get
            {
                if (_horizontalBomScoreTypesInnerEditableListViewModel != null) return _horizontalBomScoreTypesInnerEditableListViewModel;
                _horizontalBomScoreTypesInnerEditableListViewModel = new HorizontalBomScoreTypesInnerEditableListViewModel(
                    FatherModel.Entity.BomScoreTypes, DbContext, () =>
                    {
                        NotifyPropertyChanged("LiteScoreImage");
                        OpenImageCommand.RaiseCanExecuteChanged();
                    }
                    );
                _horizontalBomScoreTypesInnerEditableListViewModel.BomModel = FatherModel;
                return _horizontalBomScoreTypesInnerEditableListViewModel;
            }
            set
            {
                _horizontalBomScoreTypesInnerEditableListViewModel = value;
                NotifyPropertyChanged("HorizontalBomScoreTypesInnerEditableListViewModel");
            }
        }

        RibbonBomScoreTypesInnerEditableListViewModel _ribbonBomScoreTypesInnerEditableListViewModel;

        /// <summary>
        /// Unlike the other lists, this one also gets GetBomRoutingEditViewModel and Window. Both
        /// are read only when the list is created, so assigning those properties later does not
        /// reach an existing list. HasRibbonScores is true when at least one coloured score type
        /// exists.
        /// </summary>
        public RibbonBomScoreTypesInnerEditableListViewModel RibbonBomScoreTypesInnerEditableListViewModel
        {
            get
            {
                if (_ribbonBomScoreTypesInnerEditableListViewModel != null) return _ribbonBomScoreTypesInnerEditableListViewModel;
                _ribbonBomScoreTypesInnerEditableListViewModel =
                    new RibbonBomScoreTypesInnerEditableListViewModel(FatherModel.Entity.BomScoreTypes,
                        DbContext,
                        () =>
                        {
                            NotifyPropertyChanged("LiteScoreImage");
                            OpenImageCommand.RaiseCanExecuteChanged();
                        }, GetBomRoutingEditViewModel);
                _ribbonBomScoreTypesInnerEditableListViewModel.BomModel = FatherModel;
                _ribbonBomScoreTypesInnerEditableListViewModel.Window = Window;
                _ribbonBomScoreTypesInnerEditableListViewModel.HasRibbonScores =
                    RibbonScoreTypeComboItems.Count > 0;
                return _ribbonBomScoreTypesInnerEditableListViewModel;
            }
            set
            {
                _ribbonBomScoreTypesInnerEditableListViewModel = value;
                NotifyPropertyChanged("RibbonBomScoreTypesInnerEditableListViewModel");
            }
        }

        CuttingVerticalBomScoreTypesInnerEditableListViewModel _cuttingVerticalBomScoreTypesInnerEditableListViewModel;
        /// <summary>
        /// Lazy, linked to FatherModel, and refreshes the image through the same callback as the
        /// other four lists.
        /// </summary>
        public CuttingVerticalBomScoreTypesInnerEditableListViewModel CuttingVerticalBomScoreTypesInnerEditableListViewModel
        {
            get
            {
                if (_cuttingVerticalBomScoreTypesInnerEditableListViewModel != null) return _cuttingVerticalBomScoreTypesInnerEditableListViewModel;
                _cuttingVerticalBomScoreTypesInnerEditableListViewModel = new CuttingVerticalBomScoreTypesInnerEditableListViewModel(
                    FatherModel.Entity.BomScoreTypes, DbContext, () =>
                    {
                        NotifyPropertyChanged("LiteScoreImage");
                        OpenImageCommand.RaiseCanExecuteChanged();
                    }
                    );
                _cuttingVerticalBomScoreTypesInnerEditableListViewModel.BomModel = FatherModel;
                return _cuttingVerticalBomScoreTypesInnerEditableListViewModel;
            }
            set
            {
                _cuttingVerticalBomScoreTypesInnerEditableListViewModel = value;
                NotifyPropertyChanged("CuttingVerticalBomScoreTypesInnerEditableListViewModel");
            }
        }
        CuttingHorizontalBomScoreTypesInnerEditableListViewModel _cuttingHorizontalBomScoreTypesInnerEditableListViewModel;
        /// <summary>
        /// Lazy, linked to FatherModel, and refreshes the image through the same callback as the
        /// other four lists.
        /// </summary>
        public CuttingHorizontalBomScoreTypesInnerEditableListViewModel CuttingHorizontalBomScoreTypesInnerEditableListViewModel
        {
            get
            {
                if (_cuttingHorizontalBomScoreTypesInnerEditableListViewModel != null) return _cuttingHorizontalBomScoreTypesInnerEditableListViewModel;
                _cuttingHorizontalBomScoreTypesInnerEditableListViewModel = new CuttingHorizontalBomScoreTypesInnerEditableListViewModel(
                    FatherModel.Entity.BomScoreTypes, DbContext, () =>
                    {
                        NotifyPropertyChanged("LiteScoreImage");
                        OpenImageCommand.RaiseCanExecuteChanged();
                    }
                    );
                _cuttingHorizontalBomScoreTypesInnerEditableListViewModel.BomModel = FatherModel;
                return _cuttingHorizontalBomScoreTypesInnerEditableListViewModel;
            }
            set
            {
                _cuttingHorizontalBomScoreTypesInnerEditableListViewModel = value;
                NotifyPropertyChanged("CuttingHorizontalBomScoreTypesInnerEditableListViewModel");
            }
        }

        /// <summary>
        /// Reading this property can create all five lists and query the database through
        /// RibbonScoreTypeComboItems.
        /// </summary>
        public BitmapImage ScoreImage
        {
            get
            {
                var horizontalScores = HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores
                    .Select(x => x.Value).ToList();
                var verticalScores = VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores
                    .Select(x => x.Value).ToList();
                var cuttingVerticalScores = CuttingVerticalBomScoreTypesInnerEditableListViewModel.CuttingVerticalScores
                    .Select(x => x.Value).ToList();
                var cuttingHorizontalScores = CuttingHorizontalBomScoreTypesInnerEditableListViewModel.CuttingHorizontalScores
                    .Select(x => x.Value).ToList();
                var ribbonScores = RibbonBomScoreTypesInnerEditableListViewModel.RibbonScores.ToList();
                // An image is built only when both axes have content. The width axis needs a
                // non-zero SheetWidth or a non-zero horizontal or cutting horizontal score. The
                // length axis needs a non-zero SheetLength or a non-zero vertical, cutting
                // vertical or ribbon score. Example: SheetWidth 0, SheetLength 1200, horizontal
                // scores {0, 0} and cutting horizontal {} gives null, even with vertical scores
                // present.
                if (!((int?)FatherModel.SheetWidth).IsNullOrZero() || horizontalScores.Any(x => x != 0) || cuttingHorizontalScores.Any(x => x != 0))
                {
                    if (!((int?)FatherModel.SheetLength).IsNullOrZero() || verticalScores.Any(x => x != 0) || cuttingVerticalScores.Any(x => x != 0) || ribbonScores.Any(x => x.Value != 0))
                    {
                        // Ribbon scores are passed as whole items, while the other four lists are
                        // passed as bare values. The true flag is the only argument that differs
                        // from LiteScoreImage.
                        return ScoreTypeModel.BuildImage(FatherModel.SheetWidth, FatherModel.SheetLength, horizontalScores, verticalScores, cuttingHorizontalScores, cuttingVerticalScores, ribbonScores, "F5E7D5", true, FatherModel.FefcoBox?.Code);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Uses the same gathering and the same two-axis test as ScoreImage, but passes false to
        /// BuildImage. The list callbacks notify this property, and CanOpenImage tests it, so its
        /// null or non-null result decides whether the open command is enabled.
        /// </summary>
        public BitmapImage LiteScoreImage
        {
            get
            {
                var horizontalScores = HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores
                    .Select(x => x.Value).ToList();
                var verticalScores = VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores
                    .Select(x => x.Value).ToList();
                var cuttingVerticalScores = CuttingVerticalBomScoreTypesInnerEditableListViewModel.CuttingVerticalScores
                    .Select(x => x.Value).ToList();
                var cuttingHorizontalScores = CuttingHorizontalBomScoreTypesInnerEditableListViewModel.CuttingHorizontalScores
                    .Select(x => x.Value).ToList();
                var ribbonScores = RibbonBomScoreTypesInnerEditableListViewModel.RibbonScores.ToList();
                if (!((int?)FatherModel.SheetWidth).IsNullOrZero() || horizontalScores.Any(x => x != 0) || cuttingHorizontalScores.Any(x => x != 0))
                {
                    if (!((int?)FatherModel.SheetLength).IsNullOrZero() || verticalScores.Any(x => x != 0) || cuttingVerticalScores.Any(x => x != 0) || ribbonScores.Any(x => x.Value != 0))
                    {
                        return ScoreTypeModel.BuildImage(FatherModel.SheetWidth, FatherModel.SheetLength, horizontalScores, verticalScores, cuttingHorizontalScores, cuttingVerticalScores, ribbonScores, "F5E7D5", false, FatherModel.FefcoBox?.Code);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Handed to the ribbon list when it is created; may be null when the constructor gets no
        /// argument.
        /// </summary>
        public Func<BomRoutingEditViewModel> GetBomRoutingEditViewModel { get; set; }

        /// <summary>
        /// Handed to the ribbon list when it is created, and used as its Window.
        /// </summary>
        public DynaWindow Window { get; set; }
        #endregion

        #region view properties

     

        #endregion



        #endregion

        /// <summary>
        /// bomModel must not be null, because each lazy list getter and both image properties
        /// dereference FatherModel. The optional arguments reach only the ribbon list.
        /// </summary>
        public BomScoreTypesInnerViewModel(BomModel bomModel, ErpDatabaseContainer dbContext,
            Func< BomRoutingEditViewModel> getBomRoutingEditViewModel = null, DynaWindow window = null) : base(true)
        {
            FatherModel = bomModel;
            DbContext = dbContext;
            GetBomRoutingEditViewModel = getBomRoutingEditViewModel;
            Window = window;
        }

        /// <summary>
        /// Adds nothing here; it returns the base task unchanged.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }
        #region logic methods
        /// <summary>
        /// Builds a LiteScoreImage only to test it for null, so this costs a full render on every
        /// call.
        /// </summary>
        public bool CanOpenImage()
        {
            return LiteScoreImage != null; ;
        }

        /// <summary>
        /// The drawing control uses this view model as its DataContext, so the dialog binds to the
        /// same lists and image properties as the host view. Edits made there are made to the same
        /// BomScoreTypes collection.
        /// </summary>
        public void OpenImage()
        {
            var scoresDrawing = new ScoresDrawing();
            scoresDrawing.DataContext = this;
            var child = new Child(scoresDrawing) {ShowMaxRestoreButton = false};
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;
            (child.DataContext as BaseViewModel).Window = child;
            // Opens the window as a dialog through the shared window manager, with a resource key
            // passed as the title label.
            WindowsManager.OpenWindowDialog(child, null, "Boms.TabControls.Paper.Scores.Label");
        }
        #endregion

        #region view methods

        #endregion
        /// <summary>
        /// Left empty, so a culture change does not refresh the cached dictionaries or either
        /// image.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
