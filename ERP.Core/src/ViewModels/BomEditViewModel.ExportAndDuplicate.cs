/*
 * Builds score entries from FEFCO box expressions, fills pallet and bottle fields from a cutter
 * tool, recalculates the CONAI weight, exports the BOM to PDF, and duplicates or versions it.
 * Score building substitutes each {placeholder} with a property value read from this view model,
 * evaluates the text with DataTable.Compute and hands the integer result to the horizontal or
 * vertical score list. CanPopulatePalletInformationsFromCutter stores the cutter it finds in
 * _firstCutter, and both Populate methods read that field. Duplication opens a BomAdd window on a
 * copy of the model, copies notes into it and then closes this window.
 */
using DocumentFormat.OpenXml.Bibliography;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using SpreadsheetLight;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ERP.Core.ViewModels.BomScoreTypes;

namespace ERP.Core.ViewModels
{
    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        /// <summary>
        /// Turns one FEFCO expression into a new score row. The row is horizontal when the
        /// expression's field id equals horizontalScoreId; otherwise it is vertical. Problems with
        /// the expression queue a message on Window instead of throwing.
        /// </summary>
        public void SetFefcoBoxScoresExpressionValue(FefcoBoxExpression fefcoBoxExpression, int horizontalScoreId, int horizontalId, int verticalId, ErpDatabaseContainer dbContext)
        {
            // First throws if no combo box item has the expression's FieldPathId.
            var field = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            var fieldModel = new ComboBoxItemModel(field);
            var finalExpression = fefcoBoxExpression.Expression;
            var fieldPath = field.Name;
            var fieldPathArray = fieldPath.Split('.');

            // Each pass resolves one placeholder and replaces every occurrence of it, so the loop
            // ends once no "{" is left. A "{" with no "}" after it queues the wrong-expression
            // message and adds no score.
            while (finalExpression.Contains("{"))
            {
                // startIndex is just past the first "{", and endIndex is the next "}" after it.
                // For "{Length}*2+{Width}", startIndex is 1, endIndex is 7 and propertyName
                // becomes "Length".
                Int32 startIndex = finalExpression.IndexOf("{") + "{".Length;
                Int32 endIndex = finalExpression.IndexOf("}", startIndex);
                if (endIndex < 0)
                {
                    var unclosedMessageText = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");
                    // The number shown in the message is the position the new score would take,
                    // which is the current count plus one.
                    Window.Enqueue(string.Format(unclosedMessageText, fieldModel.Translated, (field.Id == horizontalScoreId ? Model.HorizontalScores.Count() : Model.VerticalScores.Count()) + 1));
                    return;
                }
                String propertyName = finalExpression.Substring(startIndex, endIndex - startIndex);

                // Matching uses Contains, so the first item in that combo box whose Name includes
                // the placeholder text is taken. That item's full Name, not the placeholder, is
                // then used as the property path.
                var result = dbContext.ComboBoxItems.FirstOrDefault(x => x.Name.Contains(propertyName) && x.ComboBox.Description == "FefcoBoxExpressionsProperties");

                // "0" is used when no item matches or the path cannot be read, so the expression
                // still evaluates.
                var valueAsString = "0";
                if (result == null)
                {
                    var messageText = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");

                    // An unknown placeholder only queues this message. The loop goes on with the
                    // value 0, and a score is still added.
                    Window.Enqueue(string.Format(messageText, fieldModel.Translated, (field.Id == horizontalScoreId ? BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores.Count() : BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.Count()) + 1));
                }
                else
                {
                    object value;
                    // If the path cannot be resolved on this view model, valueAsString stays "0".
                    // A resolved null value also becomes 0.
                    if (DependencyObjectHelper.TryGetDataContextPropertyValueFromPath<object>(this, result.Name, out value))
                    {
                        if (value == null)
                        {
                            value = 0;
                        }

                        valueAsString = value.ToString();
                    }
                }

                // Every occurrence of the same placeholder is replaced at once, so each distinct
                // name is looked up only one time.
                finalExpression = finalExpression.Replace("{" + propertyName + "}", valueAsString);

            }

            // Commas become dots, so a value formatted with a comma decimal separator reads as a
            // decimal point in the expression.
            finalExpression = finalExpression.Replace(',', '.');

            var bomScoreType = new BomScoreType();

            bomScoreType.BomId = this.Model.Entity.Id;
            // Takes the default, non-deleted score type, or null when there is none.
            bomScoreType.ScoreTypeId = dbContext.ScoreTypes.FirstOrDefault(x => x.IsDefault && !x.IsDeleted)?.Id;
            // Orientation follows the same test as the target list: horizontalId when the field is
            // the horizontal score field, verticalId otherwise.
            bomScoreType.OrientationId = field.Id == horizontalScoreId ? horizontalId : verticalId;

            try
            {
                var bomScoreTypeModel = new BomScoreTypeModel(bomScoreType);
                // DataTable.Compute evaluates the arithmetic text. For example, "12.5*2" yields
                // 25.
                using (DataTable dt = new DataTable())
                {
                    //be carful with the below line of code
                    //https://stackoverflow.com/questions/8522742/datatable-compute-giving-argument-exception-in-some-cases
                    var resultValue = dt.Compute(finalExpression, "");

                    // Decimal.ToInt32 truncates toward zero, so 25.7 is stored as "25".
                    bomScoreTypeModel.StringValue = Decimal.ToInt32(Decimal.Parse(resultValue.ToString())).ToString();
                    if (field.Id == horizontalScoreId)
                    {
                        // AddLogic on the matching inner list view model adds the new row to the
                        // horizontal or vertical score list.
                        BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.AddLogic(bomScoreTypeModel);
                    }
                    else
                    {
                        BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.AddLogic(bomScoreTypeModel);
                    }
                }
            }
#pragma warning disable CS0168 // The variable 'ex' is declared but never used
            catch (System.Data.SyntaxErrorException ex)
#pragma warning restore CS0168 // The variable 'ex' is declared but never used
            {
                // Only SyntaxErrorException is caught here. Any other exception from Compute or
                // parsing propagates to the caller.
                var messageText = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");

                Window.Enqueue(string.Format(messageText, fieldModel.Translated, (field.Id == horizontalScoreId ? Model.HorizontalScores.Count() : Model.VerticalScores.Count()) + 1));


                return;
            }


        }

        /// <summary>
        /// Collects the routing materials of non-deleted components whose type is the configured
        /// processing type and whose material type is the configured "other" type. It then queries
        /// the product of each in turn and stops at the first one whose material belongs to the
        /// cutter product type. That product is stored in _firstCutter.
        /// </summary>
        private Boolean CanPopulatePalletInformationsFromCutter(BomRoutingModel param)
        {
            var cutterProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;

            var processingTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
            var otherMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other");

            // The Any filter keeps only routings that have at least one non-deleted material.
            // SelectMany then yields all of their materials, so deleted ones are filtered out
            // again afterwards.
            var processings = Model.Entity.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null).Select(x => x.BomRouting).Where(x => x.BomRoutingMaterials.Any(y => !y.IsDeleted)).SelectMany(x => x.BomRoutingMaterials).Where(x => !x.IsDeleted && x.TypeId == processingTypeId && x.MaterialTypeId == otherMaterialTypeId).ToList();

            // This uses a separate, short-lived context on the selected connection string rather
            // than the view model's DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var bomRoutingMaterial in processings)
                {

                    // The Include calls load the tools and their ToolDetail eagerly. The Populate
                    // methods read them after this context has been disposed, when lazy loading is
                    // no longer possible.
                    _firstCutter = dbContext.Products
                        .Include(x => x.ProductGroup.Material)
                        .Include(x => x.ProductGroup)
                        .Include(x => x.Tools.Select(y => y.ToolDetail))
                        .Where(x => x.Id == bomRoutingMaterial.ProductId && x.ProductGroup.Material.ProductTypeId == cutterProductTypeId).FirstOrDefault();



                    if (_firstCutter != null)
                    {
                        return true;
                    }
                }
            }

            return false;



        }

        private void PopulatePalletInformationsFromCutter(BomRoutingModel param)
        {
            // Every level down to the routing entity must exist, because the values are written
            // into the selected routing.
            if (SelectedBomRoutingEditViewModel != null && SelectedBomRoutingEditViewModel.Model != null && SelectedBomRoutingEditViewModel.Model.Entity != null && SelectedBomRoutingEditViewModel.Model.Entity.BomRouting != null)
            {
                if (_firstCutter != null)
                {
                    // Only the first non-deleted tool of the cached cutter is used.
                    var tool = _firstCutter.Tools.FirstOrDefault(x => x.IsDeleted == false);
                    if (tool != null)
                    {
                        // A null pallet type id becomes 0. The same GetValueOrDefault turns null
                        // tool quantities into 0 in the lines below.
                        PalletTypesSearchListViewModel.SetSelectedModel(tool.PalletTypeId.GetValueOrDefault());
                        SelectedBomRoutingEditViewModel.QuantityPerPallet = tool.QuantityPerPallet.GetValueOrDefault();
                        SelectedBomRoutingEditViewModel.LayersPerPallet = tool.LayersPerPallet.GetValueOrDefault();
                        SelectedBomRoutingEditViewModel.BundlesPerLayer = tool.BundlesPerLayer.GetValueOrDefault();
                        SelectedBomRoutingEditViewModel.QuantityPerBundle = tool.QuantityPerBundle.GetValueOrDefault();
                        // The overall pallet dimensions go straight to the routing entity, copied
                        // as they are without defaulting. The quantities above go through the view
                        // model's properties instead.
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = tool.PalletOverallWidth;
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = tool.PalletOverallLength;
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = tool.PalletOverallHeight;
                    }


                }


            }
        }

        /// <summary>
        /// Uses the same cutter search, so it also refreshes _firstCutter for
        /// PopulateObjectInBoxInformationsFromCutter.
        /// </summary>
        private bool CanPopulateObjectInBoxInformationsFromCutter(BomRoutingModel param)
        {
            return CanPopulatePalletInformationsFromCutter(param);
        }

        private void PopulateObjectInBoxInformationsFromCutter(BomRoutingModel param)
        {
            if (SelectedBomRoutingEditViewModel != null && SelectedBomRoutingEditViewModel.Model != null && SelectedBomRoutingEditViewModel.Model.Entity != null && SelectedBomRoutingEditViewModel.Model.Entity.BomRouting != null)
            {
                if (_firstCutter != null)
                {
                    var tool = _firstCutter.Tools.FirstOrDefault(x => x.IsDeleted == false);
                    if (tool != null)
                    {
                        // The bottle data is written to the BOM's own BomDetail, not to the
                        // routing. Null tool values become 0. ToolDetail is available because it
                        // was eagerly included.
                        Model.Entity.BomDetail.BottleHeight = tool.ToolDetail.BottleHeight.GetValueOrDefault();
                        Model.Entity.BomDetail.ObjectTypeId = tool.ToolDetail.ObjectTypeId.GetValueOrDefault();
                        Model.Entity.BomDetail.BottleNeckDiameter = tool.ToolDetail.BottleNeckDiameter.GetValueOrDefault();
                        Model.Entity.BomDetail.BottleBottomDiameter = tool.ToolDetail.BottleBottomDiameter.GetValueOrDefault();
                        Model.Entity.BomDetail.BottleQuantityId = tool.ToolDetail.BottleQuantityId.GetValueOrDefault();
                        Model.Entity.BomDetail.BottlesPerBox = tool.ToolDetail.BottlesPerBox.GetValueOrDefault();
                        Model.Entity.BomDetail.BottlesSchemaId = tool.ToolDetail.BottlesSchemaId.GetValueOrDefault();
                    }
                }
            }
        }

        public bool CanRecalculateConaiWeight()
        {
            return true;
        }
        public async Task RecalculateConaiWeight()
        {
            // Rounds to the configured number of decimals. With 4 decimals, 1.23456 becomes
            // 1.2346.
            decimal newConaiWeight = Math.Round(Model.GetConaiWeight(), AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));

            // The user is asked only when the rounded value differs from the stored one.
            if (this.Model.ConaiWeight != newConaiWeight)
            {
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text
                };

                // The format "####.0000" always shows four decimals and drops a leading zero, so
                // 0.5 is shown as ".5000".
                var dialogResult = await DialogManager.ShowMessageAsync(Window, string.Format(Properties.Resources.BomDetails_RecalculateConaiWeight_ConfirmDialog_Text, this.Model.ConaiWeight, newConaiWeight.ToString("####.0000")), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    this.Model.ConaiWeight = newConaiWeight;
                    // Raises a change notification for HighLightInfoWeight after ConaiWeight
                    // changes, so bindings re-read it.
                    this.Model.NotifyPropertyChanged(nameof(this.Model.HighLightInfoWeight));
                }

            }

        }

        /// <summary>
        /// Export is allowed only for a saved BOM that currently passes validation.
        /// </summary>
        public override bool CanExport()
        {
            return !Model.Entity.IsNew && IsValid;
        }

        public override async Task Export()
        {
            await Export(Window, this.Model, this.DbContext);
        }


        /// <summary>
        /// The method is static, so it can export any BOM given its window and context. It asks the
        /// user for a template type matching "*Bom" and shows an indeterminate progress dialog. It
        /// then builds a separate BomModel from the entity id on a new lazy-loading context and
        /// exports that model.
        /// </summary>
        public static async Task Export(DynaWindow window, BomModel currentBomModel, ErpDatabaseContainer sourceDbContext)
        {
            var templateType = await ERP.Core.Helpers.PdfTemplateHelper.GetPdfsPath(window, "*Bom", false);

            // An empty selection means the user cancelled, so the method ends before the progress
            // dialog opens.
            if (String.IsNullOrEmpty(templateType))
            {
                return;
            }

            var loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            try
            {

                using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = true;
                    using (var bomModel = new BomModel(currentBomModel.Entity.Id, dbContext))
                    {
                        bomModel._initModel();
                        var export = new PdfExporter<Bom>() { DataSource = bomModel };



                        // The template is read from the caller's context by its type name. If none
                        // matches, template is null.
                        var template = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == templateType);


                        using (var pdfTemplateModel = new PdfTemplateModel(template))
                        {
                            string generatedFilePath;
                            // Only the "Bom" template writes to the BOM's attachment path and may
                            // register the file as an attachment. Other templates pass no target
                            // path.
                            if (templateType == "Bom")
                            {
                                ERP.Database.AttachmentType attachmentType;
                                bool repeatedFilePath;
                                // repeatedFilePath reports whether the path is already in use. Its
                                // value and its negation set the two flags passed to the exporter.
                                var attachmentPath = BomModel.GetAttachmentPath(sourceDbContext, currentBomModel.Entity.Code, out repeatedFilePath, out attachmentType);
                                generatedFilePath = await Exporter.ExportTask(export, pdfTemplateModel, attachmentPath, null, new Progress<int>(), !repeatedFilePath, repeatedFilePath);
                                // With no attachment type, the file is still generated and opened,
                                // but it is not recorded as an attachment.
                                if (attachmentType != null)
                                {
                                    var attachment = AttachmentModel.Build(generatedFilePath, attachmentType.Id);
                                    // The duplicate check runs on the new context, but the
                                    // attachment is added and saved through sourceDbContext.
                                    var exitsAttachmentWithSameDetails = dbContext.Attachments.Any(x => x.IsDeleted == false && x.AttachmentTypeId == attachment.AttachmentTypeId && x.TableRecordId == currentBomModel.Entity.Id && x.RelativeFolderPath == attachment.RelativeFolderPath && x.FileName == attachment.FileName);
                                    if (!exitsAttachmentWithSameDetails)
                                    {
                                        currentBomModel.AddAttachment(sourceDbContext, attachment);
                                        await sourceDbContext.SaveChangesAsync();

                                    }

                                }

                                await loader.CloseAsync();
                                // Process.Start opens the generated file with the system's default
                                // handler for its type.
                                Process.Start(generatedFilePath);
                            }
                            else
                            {
                                generatedFilePath = await Exporter.ExportTask(export, templateType, null, null, new Progress<int>(), false, true);
                                await loader.CloseAsync();
                                Process.Start(generatedFilePath);
                            }





                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure closes the progress dialog and is otherwise swallowed, so no error
                // reaches the user.
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// When a new version can be created, the user chooses between abort, duplicate and
        /// version. Otherwise, only a plain duplicate confirmation is shown. Each accepted path
        /// closes this window afterwards.
        /// </summary>
        public override async void DuplicateCommandAction(BomModel model)
        {

            if (CanCreateNewVersion())
            {
                var canCreate = await DialogsManager.PromptDuplicateOrVersionDialog(this.Window);

                if (canCreate == VersionResultType.Abort)
                {
                    return;
                }
                else if (canCreate == VersionResultType.Duplicate)
                {
                    // An estimate status id of 0 means none is configured, and the question below
                    // is skipped.
                    var estimateStatusId = BomStatusModel.GetEstimateStatusId();

                    if (!estimateStatusId.IsNullOrZero())
                    {
                        var settings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };

                        var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Entities.Bom.Properties.DuplicateAsEstimateBom.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
                        // Answering No resets the id to 0, so _duplicate keeps the status copied
                        // from the original.
                        if (result != MessageDialogResult.Affirmative)
                            estimateStatusId = 0;
                    }

                    _duplicate(model, estimateStatusId);


                    Window.Close();
                }
                else if (canCreate == VersionResultType.Version)
                {
                    var isDuplicate = await DialogsManager.PromptYesNoDialog(this.Window, Properties.Resources.BomEdit_ConfirmCreateNewVersion_Label, "");

                    if (isDuplicate)
                    {
                        // The window closes only after the new version has been created.
                        await CreateNewVersion();

                        Window.Close();
                    }
                }
            }
            else
            {
                // This is the same duplicate flow as above, used when versioning is not possible.
                var isDuplicate = await DialogsManager.PromptDuplicateDialog(this.Window);

                if (isDuplicate)
                {
                    var estimateStatusId = BomStatusModel.GetEstimateStatusId();

                    if (!estimateStatusId.IsNullOrZero())
                    {
                        var settings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };

                        var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Entities.Bom.Properties.DuplicateAsEstimateBom.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
                        if (result != MessageDialogResult.Affirmative)
                            estimateStatusId = 0;
                    }

                    _duplicate(model, estimateStatusId);


                    Window.Close();
                }
            }


        }

        public override bool CanDuplicate()
        {
            return true;
        }

        /// <summary>
        /// Copies this.Model, not the model argument, through DbContext. It then finishes the copy,
        /// optionally sets the estimate status, and opens it in a maximized BomAdd window.
        /// </summary>
        private void _duplicate(BomModel model, int estimateStatusId = 0)
        {
            var duplicatedModel = new BomModel(this.Model.Duplicate(DbContext));


            duplicatedModel.AfterDuplicate();
            // ParseFromOriginalBomModel receives the original model, so the copy can take values
            // from it.
            duplicatedModel.ParseFromOriginalBomModel(this.DbContext, this.Model);

            if (!estimateStatusId.IsNullOrZero())
            {
                duplicatedModel.BomStatusId = estimateStatusId;
            }

            var win = new AddWindow(new ERP.Core.UserControls.Boms.BomAdd(this.SourceEditableListViewModel as BomsEditableListViewModel, duplicatedModel, false))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };


            // Notes and attachments are added through the add window's own context, so they are
            // saved together with the new BOM.
            var originalDbContext = (win.DataContext as BomAddViewModel).DbContext;

            // FirstOrDefault on the ids returns 0 when no note usage for this entity is flagged
            // for the pallet label. In that case, no note is excluded.
            var palletNoteId = DbContext.NoteUsages.Where(x => x.EntityName == this.Model.Table.EntityName && !x.IsDeleted && x.ShowOnPalletLabel == true).Select(x => x.Id).FirstOrDefault();

            if (CustomizedCode.IsLandebex())
            {
                // Under this customisation, notes and attachments are copied for the BOM, each
                // non-deleted component and each component's routing. Each copy uses the entity's
                // OldId and a table name.
                _duplicateNotesAndAttachments(originalDbContext, duplicatedModel.Entity, duplicatedModel.Entity.OldId, "Bom");

                foreach (var component in duplicatedModel.Entity.BomComponents.Where(x => !x.IsDeleted))
                {
                    _duplicateNotesAndAttachments(originalDbContext, component, component.OldId, "BomComponent");

                    if (component.BomRouting != null)
                    {
                        _duplicateNotesAndAttachments(originalDbContext, component.BomRouting, component.BomRouting.OldId, "BomRouting");
                    }
                }
            }
            else
            {
                // Otherwise, only the BOM's own notes are copied, as new Note objects with the
                // same usage and text.
                foreach (var note in this.Model.Notes)
                {
                    // Every note is copied, except that under the WELVIVIO customisation the note
                    // whose usage is flagged for the pallet label is left out.
                    if (!CustomizedCode.IsWELVIVIO() || note.UsageId != palletNoteId)
                    {
                        var nNote = new Note
                        {
                            TableRecordId = -1,
                            UsageId = note.UsageId,
                            Text = note.Text
                        };
                        duplicatedModel.AddNote(originalDbContext, nNote);
                    }
                }
            }

            // The add window opens first, and this edit window closes after it.
            WindowsManager.OpenWindow(win, "Boms.BomNotesSummary.Bom");
            Window.Close();
        }

    }
}
