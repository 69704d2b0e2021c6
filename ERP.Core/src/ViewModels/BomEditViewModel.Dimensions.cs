/*
 * Drives the pallet-dimension and Fefco box calculations of the BOM edit window. The Can…
 * predicates back command availability; some query a new ErpDatabaseContainer on the selected
 * connection string, and some also set tooltip and visibility properties.
 * CalculatePalletDimensions gets the dimensions from BomModel.PalletDimensionsSetup, opens a
 * pallet schema or pallet type dialog, then recomputes the pallet quantity.
 * CalculateFefcoBoxDimensions first checks that the Fefco box expressions without a formula have a
 * value on this view model. It then evaluates the formula expressions in Sequence order, filling
 * {placeholders} from property paths, computing with DataTable.Compute and writing each result
 * back by reflection.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomPalletSchemas;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    #region Bom Edit ViewModels
    /// <summary>ViewModel for the Bom line edit window.</summary>
    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        /// <summary>
        /// Returns true as soon as one pallet setting is found: a pallet type, max height, wrapping
        /// or strapping flag, or wrapping or strapping type. The destination is checked first. The
        /// customer is queried only when there is no destination or the destination has none of
        /// these settings. Both lookups skip deleted records.
        /// </summary>
        public bool CanImportDestinationOrCustomerPalletType()
        {
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!MathExtensions.IsNullOrZero(Model.DestinationId))
                {
                    Destination destination = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault();
                    if (!MathExtensions.IsNullOrZero(destination.PalletTypeId)) return true;
                    if (!MathExtensions.IsNullOrZero(destination.PalletMaxHeight)) return true;
                    if (destination.IsPalletWrapped) return true;
                    if (!MathExtensions.IsNullOrZero(destination.WrappingTypeId)) return true;
                    if (destination.IsPalletStrapped) return true;
                    if (!MathExtensions.IsNullOrZero(destination.StrappingTypeId)) return true;
                }
                if (!MathExtensions.IsNullOrZero(Model.Entity.CustomerId))
                {
                    Customer destination = databaseContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault();
                    if (!MathExtensions.IsNullOrZero(destination.PalletTypeId)) return true;
                    if (!MathExtensions.IsNullOrZero(destination.PalletMaxHeight)) return true;
                    if (destination.IsPalletWrapped == true) return true;
                    if (!MathExtensions.IsNullOrZero(destination.WrappingTypeId)) return true;
                    if (destination.IsPalletStrapped == true) return true;
                    if (!MathExtensions.IsNullOrZero(destination.StrappingTypeId)) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Besides enabling the pallet calculation command, this rebuilds the tooltip explaining
        /// why it is disabled. It needs the last routing to be selected and to have a pallet type.
        /// </summary>
        public bool CanCalculatePalletDimensions()
        {
            // Reset first, so a message from an earlier evaluation does not stay visible when the
            // method returns early on the next line.
            IsCalculateFefcoBoxDimensionsTooltipVisible = false;
            CalculateFefcoBoxDimensionsTooltip = "";

            if (!IsLastBomRoutingSelected || MathExtensions.IsNullOrZero(SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletTypeId)) return false;
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Like CalculatePalletDimensions, this refreshes the last routing before
                // PalletDimensionsSetup, so the predicate and the action check the same
                // dimensions.
                Model.UpdateLastBomRouting();
                BomModel.PalletDimensionsSetup(Model, databaseContext, out int dimension1, out int dimension2, out decimal height, out int exBundlesLayer);
                if (dimension1 == 0)
                {
                    CalculateFefcoBoxDimensionsTooltip += "Dimensione volumetrica 1 senza valore.";
                }
                if (dimension2 == 0)
                {
                    // The separator is added only when a message is already present. For example,
                    // dimension1 = 0 and height = 0 gives two messages joined by "\n\r", with no
                    // leading separator.
                    CalculateFefcoBoxDimensionsTooltip += (CalculateFefcoBoxDimensionsTooltip == "" ? "" : "\n\r") + "Dimensione volumetrica 2 senza valore.";
                }
                if (height == 0)
                {
                    CalculateFefcoBoxDimensionsTooltip += (CalculateFefcoBoxDimensionsTooltip == "" ? "" : "\n\r") + "Dimensione volumetrica 3 senza valore.";
                }
                // An empty tooltip means all three values are non-zero, so the command is enabled
                // and the tooltip stays hidden.
                if (CalculateFefcoBoxDimensionsTooltip == "")
                {
                    return true;
                }
                IsCalculateFefcoBoxDimensionsTooltipVisible = true;
                return false;
            }
        }
        /// <summary>
        /// Only the two horizontal dimensions are required here; a zero height is still passed to
        /// the dialog.
        /// </summary>
        public void CalculatePalletDimensions()
        {
            Model.UpdateLastBomRouting();
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                BomModel.PalletDimensionsSetup(Model, databaseContext, out int dimension1, out int dimension2, out decimal height, out int exBundlesLayer);
                if (!MathExtensions.IsNullOrZero(dimension1) && !MathExtensions.IsNullOrZero(dimension2))
                {
                    Child child;
                    // If any non-deleted pallet schema exists, the schema-based control is used.
                    // Otherwise it falls back to the pallet type calculation control.
                    if (databaseContext.PalletSchemas.Any(x => !x.IsDeleted))
                    {
                        int minDimension = dimension1;
                        int maxDimension = dimension2;
                        // Dimensions are ordered smallest-first only in this customized case. For
                        // example, dimension1 = 800 and dimension2 = 600 gives min 600 and max 800
                        // here; without it, min is 800 and max is 600.
                        if (Components.CustomizedCode.IsVellalor())
                        {
                            minDimension = dimension1 > dimension2 ? dimension2 : dimension1;
                            maxDimension = dimension1 > dimension2 ? dimension1 : dimension2;
                        }
                        // The pallet type comes from the routing of the last BOM component, and 0
                        // is used when it is null.
                        child = new Child(new BomPalletSchemas(BomComponentsInnerViewModel.BomComponents.LastOrDefault().Model.Entity.BomRouting.PalletTypeId ?? 0, Model.CustomerId, minDimension, maxDimension, height, exBundlesLayer, SelectedBomRoutingEditViewModel.Model.Entity.BomRouting));
                    }
                    else
                    {
                        // This fallback always orders the dimensions, passing the smaller one
                        // first.
                        child = new Child(new UserControls.BomPalletTypes.BomPalletTypeCalculations(BomComponentsInnerViewModel.BomComponents.LastOrDefault().Model.Entity.BomRouting.PalletTypeId ?? 0, Model.CustomerId, dimension1 > dimension2 ? dimension2 : dimension1, dimension1 > dimension2 ? dimension1 : dimension2, height, SelectedBomRoutingEditViewModel.Model.Entity.BomRouting));
                    }
                    (child.DataContext as ViewModels.Base.BaseViewModel).Window = child;
                    // The callback refreshes the three palletizing values and sets
                    // QuantityPerPallet to their product. For example, 10 per bundle × 4 bundles
                    // per layer × 5 layers = 200.
                    WindowsManager.OpenWindowDialog(child, Window, "Views.MainWindow.Menu.Items.BomPalletType.Text", () =>
                    {
                        SelectedBomRoutingEditViewModel.NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel.QuantityPerBundle));
                        SelectedBomRoutingEditViewModel.NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel.BundlesPerLayer));
                        SelectedBomRoutingEditViewModel.NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel.LayersPerPallet));
                        SelectedBomRoutingEditViewModel.QuantityPerPallet = SelectedBomRoutingEditViewModel.QuantityPerBundle * SelectedBomRoutingEditViewModel.BundlesPerLayer * SelectedBomRoutingEditViewModel.LayersPerPallet;
                    });
                    // Returning here skips the zero-dimension snackbar below.
                    return;
                }
                // Reached when either horizontal dimension is null or zero.
                MainWindow.Snackbar.MessageQueue.Enqueue("Dimensione Volumetrica a 0");
            }
        }
        /// <summary>
        /// Enabled only while the components view model holds data from the last deleted machine.
        /// </summary>
        public bool CanImportLastDeletedMachineData()
        {
            if (BomComponentsInnerViewModel.DeletedLastMachineData != null) return true;
            return false;
        }
        /// <summary>
        /// The import view model is disposed after the prompt completes. The callback syncs the
        /// pallet type search list with the imported pallet type (0 when none) and refreshes the
        /// selected routing binding.
        /// </summary>
        public async Task ImportLastDeletedMachinePalletizingData()
        {
            using (ViewModels.BomComponents.DeletedMachinePalletDataViewModel viewModel = new ViewModels.BomComponents.DeletedMachinePalletDataViewModel(BomComponentsInnerViewModel.DeletedLastMachineData))
            {
                await viewModel.PromptImport(Window, SelectedBomRoutingEditViewModel, () =>
                {
                    PalletTypesSearchListViewModel.SetSelectedModel(SelectedBomRoutingEditViewModel.Model.PalletTypeId ?? 0);
                    NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel));
                });
            }
        }
        /// <summary>
        /// True when piece or sheet dimension editing is not allowed, with null counting as not
        /// allowed through GetValueOrDefault, or when the fields manager reports any block.
        /// </summary>
        public bool HasBlockedDimensions
        {
            get
            {
                if (!Model.CanEditPieceDimensions.GetValueOrDefault() || !Model.CanEditSheetDimensions.GetValueOrDefault())
                    return true;
                return BomViewModelFieldsManagement.HasAnyBlocks;
            }
        }
        /// <summary>
        /// Method that determines if the selected Bom must have a calculate Fefco Box dimensions button.
        /// </summary>
        /// <returns>Value that determines if the calculate Fefco Box dimensions button must be added.</returns>
        public bool CanCalculateFefcoBoxDimensions()
        {
            // Blocked dimensions hide the calculate button as well as disabling it.
            if (HasBlockedDimensions)
            {
                CanSeeCalculateFefcoBoxDimensionsButton = false;
                return CanSeeCalculateFefcoBoxDimensionsButton;
            }
            // Without a request quality this returns false but leaves
            // CanSeeCalculateFefcoBoxDimensionsButton unchanged.
            if (MathExtensions.IsNullOrZero(Model.Entity.BomDetail.RequestQualityId))
            {
                return false;
            }
            // The button shows only when a non-zero Fefco box is set and has at least one
            // expression. This check uses the shared App.DatabaseContext rather than a new
            // container.
            CanSeeCalculateFefcoBoxDimensionsButton = Model.Entity.BomDetail.FefcoBoxId is not null && Model.Entity.BomDetail.FefcoBoxId != 0 && App.DatabaseContext.FefcoBoxExpressions.Any(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId);
            if (CanSeeCalculateFefcoBoxDimensionsButton)
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    CalculateFefcoBoxDimensionsButtonTooltip = "";
                    // The tooltip lists, one per line in Sequence order, the fields whose
                    // expression is empty. These are the inputs that must be filled before
                    // calculating.
                    var fefcoBoxExpressions = databaseContext.FefcoBoxExpressions.Include("FieldPathIdComboBoxItem").Where(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId && (x.Expression == null || x.Expression == "")).OrderBy(x => x.Sequence).ToList();
                    foreach (var fefcoBoxExpression in fefcoBoxExpressions)
                    {
                        CalculateFefcoBoxDimensionsButtonTooltip += string.Format(App.Resources.GetByKey("Entities.BomDetail.Properties.Calculate.Label"), App.Resources.GetByKey(fefcoBoxExpression.FieldPathIdComboBoxItem.NameResourceKey)) + "\n";
                    }
                    return CanSeeCalculateFefcoBoxDimensionsButton;
                }
            }
            return CanSeeCalculateFefcoBoxDimensionsButton;
        }
        /// <summary>
        /// Method to calculate the Fefco Box dimensions.
        /// </summary>
        public void CalculateFefcoBoxDimensions()
        {
            // The wait cursor is set back to the arrow once the calculation block ends.
            Mouse.OverrideCursor = Cursors.Wait;
            BomScoreTypeModel bomScoreTypeModel = BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.FirstOrDefault();
            int scoreType = 0;
            // The type of the first vertical score is remembered only when it is set and differs
            // from the default score type. It is reapplied at the end, after the expressions may
            // have rebuilt the scores.
            if (bomScoreTypeModel != null && bomScoreTypeModel.Entity.ScoreTypeId != null && bomScoreTypeModel.Entity.ScoreTypeId != DbContext.ScoreTypes.Where(x => !x.IsDeleted == true && x.IsDefault == true).Select(x => x.Id).FirstOrDefault())
            {
                scoreType = bomScoreTypeModel.Entity.ScoreTypeId.Value;
            }
            using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // This flag stays set while expression results are written into the model and is
                // cleared after the routing step.
                Model.BomDetailModel.IsCalculatingAfterFefcoBox = true;
                List<FefcoBoxExpression> expressions = databaseContext.FefcoBoxExpressions.Include(nameof(FefcoBoxExpression.FieldPathIdComboBoxItem)).Where(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();
                bool isSetupSucceded = true;
                // Expressions without a formula are inputs, so each target field must already hold
                // a non-null value.
                var boxExpressionsNull = expressions.Where(x => x.Expression == null || x.Expression.Length == 0).OrderBy(x => x.Sequence).ToList();
                foreach (var boxExpression in boxExpressionsNull.ToList())
                {
                    // After the first missing value, no further fields are checked. Only that
                    // field is reported, and no formula is evaluated.
                    if (isSetupSucceded)
                    {
                        isSetupSucceded = FefcoBoxExpressionValueControl(boxExpression, databaseContext);
                        if (!isSetupSucceded)
                            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey(boxExpression.FieldPathIdComboBoxItem.NameResourceKey));
                    }
                }
                // These settings give the field-path ids that mark horizontal and vertical score
                // expressions, and the ids of the two score orientations.
                int horizontalScoreId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionsProperties:HorizontalBomsScoreType");
                int verticalScoreId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionsProperties:VerticalBomsScoreType");
                int Horizontal = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Horizontal");
                int Vertical = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Vertical");
                if (isSetupSucceded)
                {
                    // If any formula targets scores, all existing vertical and horizontal scores
                    // are deleted before the formulas run.
                    if (expressions.Any(x => x.Expression != null && (x.FieldPathId == horizontalScoreId || x.FieldPathId == verticalScoreId)))
                    {
                        foreach (BomScoreTypeModel score in BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.ToList())
                            BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.DeleteLogic(score);
                        foreach (BomScoreTypeModel score in BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores.ToList())
                            BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.DeleteLogic(score);
                    }
                    // Sequence order matters because a formula's placeholders read current
                    // property values, including ones written by earlier formulas in this loop.
                    foreach (var boxExpression in expressions.Where(x => x.Expression != null && x.Expression.Length != 0).OrderBy(x => x.Sequence).ToList())
                    {
                        // Score expressions go to SetFefcoBoxScoresExpressionValue with the
                        // orientation ids. All other expressions are written to a model property.
                        if (boxExpression.FieldPathId != horizontalScoreId && boxExpression.FieldPathId != verticalScoreId)
                            SetFefcoBoxExpressionValue(boxExpression, databaseContext);
                        else
                            SetFefcoBoxScoresExpressionValue(boxExpression, horizontalScoreId, Horizontal, Vertical, databaseContext);
                    }
                }
                // Visual score values are recalculated even when the input check failed.
                BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue();
                BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue();
                // The Fefco box routing, or 0 when it has none, is added to the components when
                // the components view model allows it.
                if (BomComponentsInnerViewModel.CanAddRouting(Model.FefcoBox.RoutingId ?? 0))
                    BomComponentsInnerViewModel.AddRouting(Model.FefcoBox.RoutingId ?? 0);
                Model.BomDetailModel.IsCalculatingAfterFefcoBox = false;
                Model.IsFefcoBoxForcingRecalc = false;
                // These notifications make the bindings read the values that may have changed
                // during the calculation.
                Model.NotifyPropertyChanged(nameof(Model.M2Unit));
                Model.NotifyPropertyChanged(nameof(Model.SheetLength));
                Model.NotifyPropertyChanged(nameof(Model.SheetWidth));
                Model.NotifyPropertyChanged(nameof(Model.M2Sheet));
                Model.NotifyPropertyChanged(nameof(Model.MaxDimension));
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            // The remembered non-default type is applied to every vertical score, including those
            // just created by score expressions.
            if (!MathExtensions.IsNullOrZero(scoreType))
            {
                foreach (BomScoreTypeModel scoreTypes in BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.ToList())
                {
                    scoreTypes.Entity.ScoreTypeId = scoreType;
                }
            }
        }
        /// <summary>
        /// Checks if the Fefco box expression value has a value.
        /// </summary>
        /// <returns>Value that determines if the Fefco box expression value has a value or not. </returns>
        public bool FefcoBoxExpressionValueControl(FefcoBoxExpression fefcoBoxExpression, ErpDatabaseContainer dbContext)
        {
            // First throws if no combo item has the expression's field path id. The item's Name is
            // a property path resolved from this view model.
            ComboBoxItem comboBoxItemBoxValue = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            object boxValue = DependencyObjectHelper.GetDataContextPropertyValueFromPath(this, comboBoxItemBoxValue.Name);
            return boxValue is not null;
        }
        /// <summary>
        /// Sets the Fefco box value from the expression.
        /// </summary>
        public void SetFefcoBoxExpressionValue(FefcoBoxExpression fefcoBoxExpression, ErpDatabaseContainer dbContext)
        {
            // The combo item's Name is the dotted property path that receives the result.
            ComboBoxItem comboBoxItemBoxValue = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);

            ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel(comboBoxItemBoxValue);
            string boxExpressionCompile = fefcoBoxExpression?.Expression ?? "";
            string fieldPathName = comboBoxItemBoxValue.Name;
            string[] fieldPath = fieldPathName.Split('.');
            // Each pass replaces the first {name} token and any repeats of it. For example,
            // "{A}+{B}*2" with A = 300 and B = 50 becomes "300+50*2". An unknown placeholder
            // queues an error and is replaced with 0, so the loop still ends.
            while (boxExpressionCompile.Contains("{"))
            {
                int initStringRoutingProcessType = boxExpressionCompile.IndexOf("{") + "{".Length;
                int endStringRoutingProcessType = boxExpressionCompile.IndexOf("}");
                string propertyName = boxExpressionCompile.Substring(initStringRoutingProcessType, endStringRoutingProcessType - initStringRoutingProcessType);
                // The match uses Contains and is limited to items of the
                // FefcoBoxExpressionsProperties combo box, so the first item whose name contains
                // the placeholder text is taken.
                ComboBoxItem comboBoxItemVariable = dbContext.ComboBoxItems.FirstOrDefault(x => x.Name.Contains(propertyName) && x.ComboBox.Description == "FefcoBoxExpressionsProperties");
                string variableValue = "0";
                if (comboBoxItemVariable is null)
                {
                    string messagge = App.Resources.GetByKey("BomDetails.Tooltip.WrongExpression.Text");
                    Window.Enqueue(string.Format(messagge, comboBoxItemModel.Translated));
                }
                else
                {
                    // A path that cannot be resolved leaves "0" in place, and a null value is also
                    // treated as 0.
                    if ((DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, comboBoxItemVariable.Name, out object objVar)))
                    {
                        if (objVar == null) objVar = 0;
                        variableValue = objVar.ToString();
                    }
                }
                boxExpressionCompile = boxExpressionCompile.Replace("{" + propertyName + "}", variableValue);
            }
            // Commas become points so that decimals written with a comma separator, such as
            // "12,5*2", compute as "12.5*2".
            boxExpressionCompile = boxExpressionCompile.Replace(',', '.');
            using (DataTable dataTable = new DataTable())
            {
                try
                {
                    var value = dataTable.Compute(boxExpressionCompile, "");
                    // The last path segment is dropped to reach the owning object. For example,
                    // "A.B.C" resolves "A.B", and property C is then set on it.
                    if (fieldPath.Length > 1)
                    {
                        fieldPathName = string.Join(".", fieldPath.Take(fieldPath.Length - 1));
                    }
                    object editModel = null;
                    if (DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, fieldPathName, out object objField))
                    {
                        editModel = objField;
                    }
                    if (editModel is not null)
                    {
                        // The property's type decides the conversion. For int, the result is
                        // parsed as decimal and truncated, so 12.7 becomes 12. For decimal, it is
                        // parsed directly.
                        PropertyInfo propertyInfo = DependencyObjectHelper.GetDataContextPropertyFromPath(typeof(BomEditViewModel), comboBoxItemBoxValue.Name);
                        {
                            if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
                            {
                                value = Decimal.ToInt32(decimal.Parse(value.ToString()));
                            }
                            else
                            if (propertyInfo.PropertyType == typeof(decimal) || propertyInfo.PropertyType == typeof(decimal?))
                            {
                                value = decimal.Parse(value.ToString());
                            }
                        }
                        // The value is set by reflection, and a change notification is raised when
                        // the owner is a BaseEntity or a BomModel.
                        DependencyObjectHelper.GetDataContextPropertyFromPath(typeof(BomEditViewModel), comboBoxItemBoxValue.Name).SetValue(editModel, value);
                        if (editModel is BaseEntity) (editModel as BaseEntity).NotifyPropertyChanged(propertyInfo.Name);
                        if (editModel is BomModel) (editModel as BomModel).NotifyPropertyChanged(propertyInfo.Name);
                    }
                }
                catch (SyntaxErrorException)
                {
                    // A malformed formula queues the wrong-expression message for the target field
                    // and leaves its property unchanged.
                    string messagge = App.Resources.GetByKey("BomDetails.Tooltip.WrongExpression.Text");
                    Window.Enqueue(string.Format(messagge, comboBoxItemModel.Translated));
                    return;
                }
            }
        }
    }
    #endregion
}
