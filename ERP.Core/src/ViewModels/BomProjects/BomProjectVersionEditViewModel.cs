/*
 * Edits the versions of one BOM project. It builds a tree of version levels from the project's
 * in-memory versions and shows one editor at a time in BomTypeContent: a single-BOM editor or a
 * multi-BOM editor, for an existing, root or child version. Commands let the user review a version
 * into a child version, validate it, and turn a validated version into a new BOM or multi-BOM
 * opened in its own window. Editors report a save through _onSave, which rebuilds the tree, closes
 * the editor and re-evaluates the command states. BomProjectModel, DbContext and Window must be
 * set before the tree is loaded, as the constructor does.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BagBoms;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.BomProjects;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation.Results;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.BomProjects
{
    class BomProjectVersionEditViewModel : BaseViewModel
    {
        #region Properties

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// None means no load is running; each load sets this to the source's token while it works
        /// and back to None when done, and the next load checks it to decide whether to cancel and
        /// discard the current source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;


        /// <summary>
        /// Created lazily, so after a load sets it to null the next read hands out a fresh source
        /// with a fresh token.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }


        bool _isLoading = false;
        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged; loads set
        /// it through a dispatcher.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }
        /// <summary>
        /// Shared with every editor built here; its Entity.BomProjectVersions feeds the tree,
        /// father lookups, revision numbering and CanAddVersion.
        /// </summary>
        public BomProjectModel BomProjectModel { get; set; }
        /// <summary>
        /// Fallback choice of editor for a version with no BOM, no multi-BOM and no father, which
        /// is the case for a new root; AddVersion sets it just before building.
        /// </summary>
        public bool IsMultiBomProject { get; set; }

        /// <summary>
        /// A multi-BOM link wins over a BOM link, so a version with both set gets the multi-BOM
        /// editor. With a null version the null-conditional checks give false on both tests, so the
        /// single-BOM editor is built. Example: AddVersion(true) builds a root with no ids and no
        /// father, so IsMultiBomProject (true) picks the multi-BOM view; a Review child of a
        /// version with MultiBomId 7 inherits the multi-BOM view through its father.
        /// </summary>
        private UserControl _buildBomTypeContent(BomProjectVersion bomProjectVersion, bool isNew) {
            bool isMultiBom = bomProjectVersion?.MultiBomId.IsNullOrZero() == false || bomProjectVersion?.MultiBom != null;
            
            if (!isMultiBom && 
                bomProjectVersion?.BomId.IsNullOrZero() == true && 
                bomProjectVersion?.Bom == null)
            {
                // Only reached for a version linked to neither kind, such as a freshly built child
                // or root.
                var fatherBomProjectVersion = _getFatherBomProjectVersion(bomProjectVersion);
                isMultiBom = fatherBomProjectVersion != null ? fatherBomProjectVersion.MultiBomId.IsNullOrZero() == false || fatherBomProjectVersion.MultiBom != null : IsMultiBomProject;
            }

            if (isMultiBom) {
                // Each editor gets the shared context, project model and window, plus _onSave as
                // the callback it runs after saving.
                return new BomProjectVersionMultiBomEditView(DbContext, BomProjectModel, bomProjectVersion, isNew, _onSave, Window);
            }
            else {
                return new BomProjectVersionBomEditView(DbContext, BomProjectModel, bomProjectVersion, isNew, _onSave, Window);
            }
        }

        /// <summary>
        /// Looks only in the project's loaded version collection, not the database; a null or zero
        /// father id, or an id not in the collection, gives null.
        /// </summary>
        private BomProjectVersion _getFatherBomProjectVersion(BomProjectVersion bomProjectVersion) {
            if (bomProjectVersion == null || bomProjectVersion.FatherBomProjectVersionId.IsNullOrZero())
            {
                return null;
            }
            
            return BomProjectModel.Entity.BomProjectVersions.Where(x => x.Id == bomProjectVersion.FatherBomProjectVersionId).FirstOrDefault();
        }

        UserControl _bomTypeContent;
        /// <summary>
        /// Setting it also re-raises CanAddVersion, which depends on whether an editor is open.
        /// </summary>
        public UserControl BomTypeContent
        {
            get => _bomTypeContent;
            set
            {
                _bomTypeContent = value;
                NotifyPropertyChanged(nameof(BomTypeContent));
                NotifyPropertyChanged(nameof(CanAddVersion));
            }
        }

        List<BomProjectVersionLevel> _bomProjectVersionLevels;
        /// <summary>
        /// Replaced as a whole by LoadPrototypeHistoryItemLevels; the setter also re-raises
        /// CanAddVersion so bindings re-read it after a reload.
        /// </summary>
        public List<BomProjectVersionLevel> BomProjectVersionLevels
        {
            get => _bomProjectVersionLevels;
            set
            {
                _bomProjectVersionLevels = value;
                NotifyPropertyChanged(nameof(BomProjectVersionLevels));
                NotifyPropertyChanged(nameof(CanAddVersion));
            }
        }

        /// <summary>
        /// A root version can be added only while no editor is open and the project has no versions
        /// at all; once a saved version appears in the collection this stays false.
        /// </summary>
        public bool CanAddVersion =>
            BomTypeContent == null &&
            BomProjectModel.Entity.BomProjectVersions.Count == 0;

        #endregion

        #region Commands

        DelegateCommand _addBomVersionCommand;
        public DelegateCommand AddBomVersionCommand
        {
            get
            {
                if (_addBomVersionCommand == null)
                {
                    _addBomVersionCommand = new DelegateCommand((object param) =>
                    {
                        AddVersion(false);
                    });
                }

                return _addBomVersionCommand;
            }
        }

        DelegateCommand _addMultiBomVersionCommand;
        public DelegateCommand AddMultiBomVersionCommand
        {
            get
            {
                if (_addMultiBomVersionCommand == null)
                {
                    _addMultiBomVersionCommand = new DelegateCommand((object param) =>
                    {
                        AddVersion(true);
                    });
                }

                return _addMultiBomVersionCommand;
            }
        }



        /// <summary>
        /// The project must pass validation first. The flag is stored before building because
        /// _buildBomTypeContent falls back on IsMultiBomProject for a root with no links and no
        /// father.
        /// </summary>
        public void AddVersion(bool isMultiBom)
        {

            if (!CanCreateVersion()) return;

            IsMultiBomProject = isMultiBom;
            BomTypeContent = _buildBomTypeContent(_buildNewRootVersion(), true);
        }

        /// <summary>
        /// On failure the error messages are joined one per line, so errors "A" and "B" give "A"
        /// and "B" on two lines; if that text is blank, a default resource message is used. The
        /// message goes to the window's Enqueue on its dispatcher; with no window nothing is shown,
        /// but false is still returned.
        /// </summary>
        public bool CanCreateVersion() {
            if (BomProjectModel.Validate()) return true;

            BomProjectModel.NotifyErrors();

            var error = string.Join(Environment.NewLine, BomProjectModel.Errors.Select(x => x.ErrorMessage));

            if (string.IsNullOrWhiteSpace(error)) error = App.Resources.GetByKey("Default.Messages.SaveError.Snackbar");

            Window?.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(error);
            });
            return false;
        }

        /// <summary>
        /// A root is always version 1, revision 1, with no father; it is handed to the editor and
        /// not added to the project's collection here.
        /// </summary>
        private BomProjectVersion _buildNewRootVersion() {
            return new BomProjectVersion()
            {
                BomProjectId = BomProjectModel.Entity.Id,
                FatherBomProjectVersionId = null,
                Version = 1,
                Revision = 1,
            };
        }

        DynaWindow _window;
        /// <summary>
        /// Passing the new window to the open editor's view model keeps that editor working with
        /// the current window; the editor's DataContext must be a BaseViewModel. In the constructor
        /// no editor exists yet, so nothing is passed on.
        /// </summary>
        public DynaWindow Window {
            get => _window;
            set {
                _window = value;

                if (BomTypeContent != null)
                {
                    (BomTypeContent.DataContext as BaseViewModel).Window = Window;
                }
            }
        }

        DelegateCommand _openVersionBomCommand;
        /// <summary>
        /// The parameter is cast to BomProjectVersionLevel, so the binding must pass a tree level;
        /// it opens that level's version in an editor through LoadDetails.
        /// </summary>
        public DelegateCommand OpenVersionBomCommand
        {
            get
            {
                if (_openVersionBomCommand == null)
                {
                    _openVersionBomCommand = new DelegateCommand((object param) =>
                    {
                        LoadDetails((BomProjectVersionLevel) param);
                    });
                }

                return _openVersionBomCommand;
            }
        }

        /// <summary>
        /// False for anything that is not a level or a level with no version.
        /// </summary>
        public bool CanOpenVersionBom(object parameter)
        {
            var param = parameter as BomProjectVersionLevel;

            if (param == null) return false;

            if (param.BomProjectVersion == null) return false;

            return true;
        }

        /// <summary>
        /// Opens an existing version (isNew false) directly, without the loading flag or token
        /// handling that LoadDetails does.
        /// </summary>
        public void OpenVersionBom(object parameter)
        {
            var param = parameter as BomProjectVersionLevel;

            if (param == null) return;

            BomTypeContent = _buildBomTypeContent(param.BomProjectVersion, false);
        }

        DelegateCommand _reviewCommand;
        public DelegateCommand ReviewCommand
        {
            get
            {
                if (_reviewCommand == null)
                {
                    _reviewCommand = new DelegateCommand((object param) =>
                    {
                        Review((BomProjectVersionLevel)param);
                    }, 
                    (object param) => { return CanReview((BomProjectVersionLevel)param);});
                }

                return _reviewCommand;
            }
        }

        /// <summary>
        /// A level needs a version linked to a BOM or a multi-BOM whose status is not 3. Example:
        /// BomId 12 with status 2 gives true; BomId null with MultiBomId 0 gives false.
        /// CanCreateBom accepts only status 3, so a version can never be both reviewed and
        /// converted.
        /// </summary>
        private bool CanReview(BomProjectVersionLevel param)
        {
            if (param == null) return false;

            if (param.BomProjectVersion.BomId.IsNullOrZero()
                && param.BomProjectVersion.MultiBomId.IsNullOrZero())
                return false;

            if (param.BomProjectVersion.ValidationStatus == 3)
                return false;

            return true;
        }

        /// <summary>
        /// Runs after project validation and a yes/no confirmation. The child takes the father's
        /// version number plus one and the next free revision for that number, and opens in a
        /// new-version editor.
        /// </summary>
        private async Task Review(BomProjectVersionLevel param)
        {
            if (!CanCreateVersion()) return;

            var result = await DialogsManager.PromptYesNoDialog(Window, "", App.Resources.GetByKey("ERP.Core.Properties.Resources.Dialogs.NewVersion.Text"));

            if (!result) return;

            BomModel bomModel = param.BomProjectVersion.BomId.IsNullOrZero() ? null : new BomModel(param.BomProjectVersion.BomId.Value, DbContext);


            BomProjectVersion newBomProjectVersion = new BomProjectVersion();
            newBomProjectVersion.BomProjectId = BomProjectModel.Entity.Id;
            // The father link lets _buildBomTypeContent choose the editor kind from the father,
            // since the child has no BOM or multi-BOM of its own yet.
            newBomProjectVersion.FatherBomProjectVersionId = param.BomProjectVersion.Id;
            newBomProjectVersion.Version = param.BomProjectVersion.Version + 1;
            // Example: father at version 2 and the project already holds version 3 with revisions
            // 1 and 2, so the child becomes version 3 revision 3; if no version 3 exists it
            // becomes revision 1.
            newBomProjectVersion.Revision = _getNextRevision(newBomProjectVersion.Version);
            // The father's status stays 1 if it was 1 and otherwise becomes 0, so a father at
            // status 2 drops to 0 when reviewed.
            param.BomProjectVersion.ValidationStatus = param.BomProjectVersion.ValidationStatus == 1 ? 1 : 0;

            BomTypeContent = _buildBomTypeContent(newBomProjectVersion, true);
        }

        /// <summary>
        /// DefaultIfEmpty(0) keeps Max from throwing when no version has this number, so the first
        /// revision is 0 + 1 = 1.
        /// </summary>
        private int _getNextRevision(int version) {
            return BomProjectModel.Entity.BomProjectVersions.Where(x => x.Version == version).Select(x => x.Revision).DefaultIfEmpty(0).Max() + 1;
        }

        DelegateCommand _convertToBomCommand;
        /// <summary>
        /// Runs CreateBom only while CanCreateBom accepts the level.
        /// </summary>
        public DelegateCommand ConvertToBomCommand
        {
            get
            {
                if (_convertToBomCommand == null)
                {
                    _convertToBomCommand = new DelegateCommand((object param) =>
                    {
                        CreateBom((BomProjectVersionLevel)param);
                    },
                    (object param) => { return CanCreateBom((BomProjectVersionLevel)param); });
                }

                return _convertToBomCommand;
            }
        }

        DelegateCommand _validateCommand;
        /// <summary>
        /// Runs Validate only while CanValidate accepts the level.
        /// </summary>
        public DelegateCommand ValidateCommand
        {
            get
            {
                if (_validateCommand == null)
                {
                    _validateCommand = new DelegateCommand((object param) =>
                    {
                        Validate((BomProjectVersionLevel)param);
                    },
                    (object param) => { return CanValidate((BomProjectVersionLevel)param); });
                }

                return _validateCommand;
            }
        }

        /// <summary>
        /// Only a version with status 2 can be validated.
        /// </summary>
        private bool CanValidate(BomProjectVersionLevel param)
        {
            if (param == null) return false;

            if (param.BomProjectVersion.ValidationStatus != 2) return false;

            return true;
        }

        /// <summary>
        /// Shows the validation dialog in the DialogHost named "Validation" and waits for it to
        /// close. A null result returns false with no changes; a result that is not a
        /// BomProjectVersion returns true, also with no changes.
        /// </summary>
        private async Task<bool> Validate(BomProjectVersionLevel param)
        {
            var result = await DialogHost.Show(new BomProjectValidation(param.BomProjectVersion, false), "Validation");

            if (result == null) return false;

            if (result is BomProjectVersion)
            {
                // The result arrives as the dialog's BomProjectVersion and its validation fields
                // are copied onto the version. Property change events are raised by hand so that
                // bound views refresh, and the command states are re-evaluated.
                var prototypeHistoryItem = result as BomProjectVersion;

                // The copy runs on the calling thread's dispatcher. Once the status changes, the
                // three command predicates give new answers; for example, status 3 enables
                // ConvertToBom and disables Review and Validate, which is why they are raised
                // here.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    param.BomProjectVersion.ValidationReasonId = prototypeHistoryItem.ValidationReasonId;
                    param.BomProjectVersion.ValidationNote = prototypeHistoryItem.ValidationNote;
                    param.BomProjectVersion.ValidationStatus = prototypeHistoryItem.ValidationStatus;

                    param.BomProjectVersion.NotifyPropertyChanged(nameof(param.BomProjectVersion.ValidationNote));
                    param.BomProjectVersion.NotifyPropertyChanged(nameof(param.BomProjectVersion.ValidationStatus));
                    param.BomProjectVersion.NotifyPropertyChanged(nameof(param.BomProjectVersion.ValidationReasonId));

                    _commandsRaiseCanExecuteChanged();
                });

                // The save happens after the copy so the copied fields are part of the pending
                // changes in the shared context.
                await DbContext.SaveChangesAsync();
            }

            return true;

        }

        /// <summary>
        /// Only a version at status 3 can be turned into a BOM.
        /// </summary>
        private bool CanCreateBom(BomProjectVersionLevel param)
        {
            if (param == null) return false;

            if (param.BomProjectVersion.ValidationStatus != 3) return false;

            return true;
        }

        /// <summary>
        /// A version linked to both kinds is left alone, a multi-BOM link goes to _createMultiBom,
        /// and everything else is copied from its BOM into a new BomModel shown in an add window.
        /// Nothing is saved here; saving is left to that window.
        /// </summary>
        private async Task CreateBom(BomProjectVersionLevel param)
        {
            if (!param.BomProjectVersion.MultiBomId.IsNullOrZero()
                && !param.BomProjectVersion.BomId.IsNullOrZero())
                return;

            if (!param.BomProjectVersion.MultiBomId.IsNullOrZero())
            {
                await _createMultiBom(param);
                return;
            }

            // Uses its own short-lived context, separate from the shared DbContext; the context
            // and the new model are both disposed when these blocks end, after the window has been
            // opened.
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                using (var newBomModel = new BomModel(new Bom()))
                {

                    newBomModel.CustomerId = BomProjectModel.Entity.CustomerId;
                    newBomModel.Description1 = BomProjectModel.Entity.Description1;

                    // Eager-loads the detail, components with routing, score types and BCT values
                    // in one query without tracking. FirstAsync throws when no BOM has this id,
                    // which includes a null BomId.
                    Bom originalBom = await dbContext.Boms
                        .Include(nameof(Bom.BomDetail))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting))
                        .Include(nameof(Bom.BomScoreTypes))
                        .Include(nameof(Bom.BomDetailBctValues))
                        .Where(x => x.Id == param.BomProjectVersion.BomId)
                        .AsNoTracking()
                        .FirstAsync();

                    // Links the new BOM to the one it was copied from.
                    newBomModel.Entity.OriginalBomId = originalBom.Id;

                    newBomModel.Entity.BomDetail.BusinessUnitId = originalBom.BomDetail.BusinessUnitId;
                    newBomModel.Entity.BomDetail.BoxWidth = originalBom.BomDetail.BoxWidth;
                    newBomModel.Entity.BomDetail.BoxLength = originalBom.BomDetail.BoxLength;
                    newBomModel.Entity.BomDetail.BoxHeight = originalBom.BomDetail.BoxHeight;
                    newBomModel.Entity.BomDetail.BoxInternalWidth = originalBom.BomDetail.BoxInternalWidth;
                    newBomModel.Entity.BomDetail.BoxInternalLength = originalBom.BomDetail.BoxInternalLength;
                    newBomModel.Entity.BomDetail.BoxInternalHeight = originalBom.BomDetail.BoxInternalHeight;
                    newBomModel.Entity.BomDetail.BoxSizePrintingModeId = originalBom.BomDetail.BoxSizePrintingModeId;

                    // Sheet, piece and tool sizes are set through the model's properties rather
                    // than on BomDetail directly.
                    newBomModel.SheetWidth = originalBom.BomDetail.SheetWidth;
                    newBomModel.SheetLength = originalBom.BomDetail.SheetLength;
                    newBomModel.PieceWidth = originalBom.BomDetail.PieceWidth;
                    newBomModel.PieceLength = originalBom.BomDetail.PieceLength;
                    newBomModel.ToolLength = originalBom.BomDetail.ToolLength;
                    newBomModel.ToolWidth = originalBom.BomDetail.ToolWidth;

                    newBomModel.IsGeneric = originalBom.IsGeneric;

                    // Logically deleted score types are skipped. When CustomizedCode.IsDORDANIA()
                    // holds, the score type id is cleared, while value, orientation and sequence
                    // are still copied.
                    foreach (var originalScoreType in originalBom.BomScoreTypes.Where(x => !x.IsDeleted)) {
                        var newScoreType = new BomScoreType()
                        {
                            ScoreTypeId = CustomizedCode.IsDORDANIA() ? null : originalScoreType.ScoreTypeId,
                            Value = originalScoreType.Value,
                            OrientationId = originalScoreType.OrientationId,
                            Sequence = originalScoreType.Sequence
                        };
                        newBomModel.Entity.BomScoreTypes.Add(newScoreType);
                    }

                    // Only non-deleted components that have a routing are copied, and only their
                    // routing fields. Each copy gets a new BomRouting, so no ids or tracked
                    // objects are shared with the original.
                    foreach (var originalComponent in originalBom.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null)) {

                        BomComponent newComponent = new BomComponent() {
                            BomRouting = new BomRouting() {
                                Sequence = originalComponent.BomRouting.Sequence,
                                ProductGroupIdIn = originalComponent.BomRouting.ProductGroupIdIn,
                                ProductGroupIdOut = originalComponent.BomRouting.ProductGroupIdOut,
                                InsertModeId = originalComponent.BomRouting.InsertModeId,
                                MachineId = originalComponent.BomRouting.MachineId,
                                NumberIn = originalComponent.BomRouting.NumberIn,
                                NumberOut = originalComponent.BomRouting.NumberOut,
                                OverwrittenSpeed = originalComponent.BomRouting.OverwrittenSpeed,
                                OverwrittenSpeedMeasureUnitId = originalComponent.BomRouting.OverwrittenSpeedMeasureUnitId,
                                OverwrittenMinimumProductionTime = originalComponent.BomRouting.OverwrittenMinimumProductionTime,
                                OverwrittenSetUpTime = originalComponent.BomRouting.OverwrittenSetUpTime,
                            }
                        };

                        newBomModel.Entity.BomComponents.Add(newComponent);
                    }

                    // The project's pallet, bundle, strapping and wrapping settings go onto the
                    // routing with the highest Sequence. Example: sequences 1, 3, 2 order as 1, 2,
                    // 3, so sequence 3 receives them; among equal sequences the stable OrderBy
                    // makes the last one added win.
                    if (newBomModel.Entity.BomComponents.Any(x => !x.IsDeleted && x.BomRouting != null))
                    {
                        var lastRouting = newBomModel.Entity.BomComponents
                            .Where(x => !x.IsDeleted && x.BomRouting != null)
                            .Select(x => x.BomRouting)
                            .OrderBy(x => x.Sequence)
                            .Last();

                        if (lastRouting != null)
                        {
                            lastRouting.PalletTypeId = BomProjectModel.Entity.PalletTypeId;
                            lastRouting.PalletOverallWidth = BomProjectModel.Entity.PalletOverallWidth;
                            lastRouting.PalletOverallLength = BomProjectModel.Entity.PalletOverallLength;
                            lastRouting.PalletOverallHeight = BomProjectModel.Entity.PalletOverallHeight;
                            lastRouting.BundlesPerLayer = BomProjectModel.Entity.BundlesPerLayer;
                            lastRouting.LayersPerPallet = BomProjectModel.Entity.LayersPerPallet;
                            lastRouting.QuantityPerPallet = BomProjectModel.Entity.QuantityPerPallet;
                            lastRouting.VerticalBundlesPerPallet = BomProjectModel.Entity.VerticalBundlesPerPallet;
                            lastRouting.QuantityPerBundle = BomProjectModel.Entity.QuantityPerBundle;
                            lastRouting.PalletSchema = BomProjectModel.Entity.PalletSchema;
                            lastRouting.IsPalletStrapped = BomProjectModel.Entity.IsPalletStrapped;
                            lastRouting.StrappingTypeId = BomProjectModel.Entity.StrappingTypeId;
                            lastRouting.IsPalletWrapped = BomProjectModel.Entity.IsPalletWrapped;
                            lastRouting.WrappingTypeId = BomProjectModel.Entity.WrappingTypeId;
                        }
                    }

                    // Certification, quality, print, tooling, cost and packaging-fee fields of the
                    // detail are copied as they are.
                    newBomModel.Entity.BomDetail.CertificationId = originalBom.BomDetail.CertificationId;
                    newBomModel.Entity.BomDetail.DeclarationId = originalBom.BomDetail.DeclarationId;
                    newBomModel.Entity.BomDetail.FefcoBoxId = originalBom.BomDetail.FefcoBoxId;
                    newBomModel.Entity.BomDetail.ProductCategoryId = originalBom.BomDetail.ProductCategoryId;
                    newBomModel.Entity.BomDetail.Ect = originalBom.BomDetail.Ect;
                    newBomModel.Entity.BomDetail.FlatCrush = originalBom.BomDetail.FlatCrush;
                    newBomModel.Entity.BomDetail.Bct = originalBom.BomDetail.Bct;
                    newBomModel.Entity.BomDetail.Cobb = originalBom.BomDetail.Cobb;
                    newBomModel.Entity.BomDetail.QualityCode = originalBom.BomDetail.QualityCode;
                    newBomModel.Entity.BomDetail.RecicledPercent = originalBom.BomDetail.RecicledPercent;
                    newBomModel.Entity.BomDetail.ContentWeightKg = originalBom.BomDetail.ContentWeightKg;
                    newBomModel.Entity.BomDetail.IsCqNeeded = originalBom.BomDetail.IsCqNeeded;
                    newBomModel.Entity.BomDetail.PaintsNumber = originalBom.BomDetail.PaintsNumber;
                    newBomModel.Entity.BomDetail.PaintCoverage = originalBom.BomDetail.PaintCoverage;
                    newBomModel.Entity.BomDetail.M2Paint = originalBom.BomDetail.M2Paint;
                    newBomModel.Entity.BomDetail.InksNumber = originalBom.BomDetail.InksNumber;
                    newBomModel.Entity.BomDetail.InkCoverage = originalBom.BomDetail.InkCoverage;
                    newBomModel.Entity.BomDetail.M2Ink = originalBom.BomDetail.M2Ink;
                    newBomModel.Entity.BomDetail.CutterPurchaseCost = originalBom.BomDetail.CutterPurchaseCost;
                    newBomModel.Entity.BomDetail.CutterBudgetQuantity = originalBom.BomDetail.CutterBudgetQuantity;
                    newBomModel.Entity.BomDetail.GluePoints = originalBom.BomDetail.GluePoints;
                    newBomModel.Entity.BomDetail.StereoPurchaseCost = originalBom.BomDetail.StereoPurchaseCost;
                    newBomModel.Entity.BomDetail.StereoBudgetQuantity = originalBom.BomDetail.StereoBudgetQuantity;
                    newBomModel.Entity.BomDetail.ProductionCostPerUnit = originalBom.BomDetail.ProductionCostPerUnit;
                    newBomModel.Entity.BomDetail.BctMultiplier = originalBom.BomDetail.BctMultiplier;
                    newBomModel.Entity.BomDetail.ConaiId = originalBom.BomDetail.ConaiId;
                    newBomModel.Entity.BomDetail.M2Conai = originalBom.BomDetail.M2Conai;
                    newBomModel.Entity.BomDetail.ConaiWeight = originalBom.BomDetail.ConaiWeight;

                    // Copies only the non-deleted BCT parameter pairs, as new entities.
                    foreach (var originalBomDetailBctValue in originalBom.BomDetailBctValues.Where(x => !x.IsDeleted)) {
                        var newBomDetailBctValue = new BomDetailBctValue()
                        {
                            BctCalculationParamId = originalBomDetailBctValue.BctCalculationParamId,
                            BctCalculationParamValueId = originalBomDetailBctValue.BctCalculationParamValueId
                        };

                        newBomModel.Entity.BomDetailBctValues.Add(newBomDetailBctValue);
                    }

                    // The BOM type comes from the project's prototype type; FirstAsync throws if
                    // the project's TypeId matches no row.
                    PrototypeType bomProjectType = await dbContext.PrototypeTypes.Where(x => x.Id == BomProjectModel.Entity.TypeId).FirstAsync();

                    newBomModel.Entity.Type = bomProjectType.BomType;

                    UserControl userControl = null;
                    
                    // A type of 2 opens BagBomAdd; any other value opens BomAdd.
                    if (newBomModel.Entity.Type == 2)
                    {
                        userControl = new BagBomAdd(null, newBomModel, false);
                    }
                    else
                    {
                        userControl = new BomAdd(null, newBomModel, false);
                    }

                    // The window opens maximized with manual sizing, so it does not shrink to fit
                    // its content.
                    WindowsManager.OpenWindow(new AddWindow(userControl, false)
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual,
                    },
                    "Boms.BomNotesSummary.Bom");
                }
            }
        }

        /// <summary>
        /// Duplicates the multi-BOM through a separate context, then sets a fixed placeholder code,
        /// the project's customer and the current session's user, or 0 when there is no session.
        /// The new model is then initialized against the shared DbContext, not the temporary one.
        /// </summary>
        private async Task _createMultiBom(BomProjectVersionLevel param) {
            if (param.BomProjectVersion.MultiBomId.IsNullOrZero()) return;

            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                using (var multiBomModel = new MultiBomModel())
                {
                    var duplicatedMultiBom = multiBomModel.Duplicate(param.BomProjectVersion.MultiBomId.Value, dbContext);
                    duplicatedMultiBom.Code = "#######";
                    duplicatedMultiBom.CustomerId = BomProjectModel.Entity.CustomerId;
                    duplicatedMultiBom.UserId = Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0;

                    var newMultiBomModel = new MultiBomModel(duplicatedMultiBom);
                    newMultiBomModel.InitializeBomModel(DbContext);

                    WindowsManager.OpenWindow(
                        new AddWindow(new MultiBomAdd(null, newMultiBomModel), false)
                        {
                            WindowState = WindowState.Maximized,
                            SizeToContent = SizeToContent.Manual,
                        },
                        "MultiBoms.MultiBomAdd.Title.Label"
                    );
                }
            }
        }

        #endregion

        #region General

        /// <summary>
        /// Callback that editors run after saving. The tree is reloaded before the editor is
        /// cleared, so the CanAddVersion notification raised by clearing sees the updated version
        /// count.
        /// </summary>
        public async Task _onSave()
        {

            await LoadPrototypeHistoryItemLevels();

            BomTypeContent = null;

            _commandsRaiseCanExecuteChanged();
        }

        /// <summary>
        /// If a load is marked as running, its source is cancelled, disposed and set to null, so
        /// the getter below creates a new one. The editor is built synchronously between setting
        /// IsLoading on and off, and the token goes back to None afterwards.
        /// </summary>
        public async Task LoadDetails(BomProjectVersionLevel bomProjectVersionLevel) {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            // Uses the dispatcher of the calling thread.
            Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = true; });

            _currentCancellationToken = CancellationTokenSource.Token;

            BomTypeContent = _buildBomTypeContent(bomProjectVersionLevel.BomProjectVersion, false);

            Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = false; });

            _currentCancellationToken = CancellationToken.None;

        }

        /// <summary>
        /// Clears the current list in place, shows the loading state, waits 200 ms, then builds the
        /// tree from a snapshot list of the project's versions and assigns it, raising change
        /// notifications. If BuildTree throws, only IsLoading is reset: the list stays cleared, and
        /// the token stays set, so the next load cancels and replaces the source.
        /// </summary>
        public async Task LoadPrototypeHistoryItemLevels()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }


            BomProjectVersionLevels?.Clear();
            // The main window's dispatcher is used; with no main window the flag is not set.
            Application.Current.MainWindow?.Dispatcher.Invoke(() => { IsLoading = true; });

            // Yields for 200 ms before building, so the busy state set just above can be rendered
            // first.
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                BomProjectVersionLevels = BomProjectVersionLevel.BuildTree(BomProjectModel.Entity.BomProjectVersions.ToList());

                _currentCancellationToken = CancellationToken.None;

                Application.Current.MainWindow?.Dispatcher.Invoke(() => {  IsLoading = false; });
            }
            catch (Exception ex)
            {
                Application.Current.MainWindow?.Dispatcher.Invoke(() => { IsLoading = false; });
            }
        }

        /// <summary>
        /// Runs on each validation tick from the base class and re-evaluates the three
        /// status-driven commands, so their enabled state follows status changes made anywhere,
        /// then defers to the base.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            _commandsRaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Covers only the commands with can-execute predicates tied to ValidationStatus; the add
        /// and open commands are not refreshed here.
        /// </summary>
        public void _commandsRaiseCanExecuteChanged()
        {
            ReviewCommand.RaiseCanExecuteChanged();
            ConvertToBomCommand.RaiseCanExecuteChanged();
            ValidateCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Window is set first, while no editor exists. DbContext and BomProjectModel are set
        /// before the load because it reads BomProjectModel.Entity. The load is not awaited, so the
        /// constructor returns during its 200 ms delay and the tree fills in later.
        /// </summary>
        public BomProjectVersionEditViewModel(ErpDatabaseContainer dbContext, BomProjectModel bomProject,
             DynaWindow window) : base(true)
        {
            Window = window;
            DbContext = dbContext;
            BomProjectModel = bomProject;

            LoadPrototypeHistoryItemLevels();
        }
        #endregion
    }
}
