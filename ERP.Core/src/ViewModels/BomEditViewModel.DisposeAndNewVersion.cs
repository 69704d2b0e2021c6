/*
 * Releases the BOM edit view model's child search lists, inner lists, field management and combo
 * collections on disposal, and creates a new BOM version from the current one. Creating a version
 * builds a new model from the current one, asks a yes/no question, and opens an add window seeded
 * with that model. It then copies the current notes into the new model through the add window's
 * own DbContext and closes this window. Disposal happens once, guarded by the disposed flag, and
 * defers to the base class last.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Components;
using ERP.Core.Converters;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.Boms.BomAlternativeCycles;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Core.ViewModels.LinkedProductions;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductLines;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Helpers;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels;

/// <summary>
/// Represents the view model for the Bom (Bill of Materials) edit view.
/// </summary>
public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
{
    #region Dispose Pattern

    protected override void Dispose(bool disposing)
    {
        // The _disposed guard makes repeated Dispose calls no-ops, so children and the base class
        // are released only on the first call.
        if (!_disposed)
        {
            // Children are released only when disposing is true; the flag is set and the base is
            // called either way.
            if (disposing)
            {
                // Dispose of the _customersSearchListViewModel
                _customersSearchListViewModel?.Dispose();
                // Nulling each field after disposing it drops the reference, so later code sees
                // null instead of a disposed object.
                _customersSearchListViewModel = null;

                _customersDestinationsSearchListViewModel?.Dispose();
                _customersDestinationsSearchListViewModel = null;

                _productCategoriesSearchListViewModel?.Dispose();
                _productCategoriesSearchListViewModel = null;

                _productLinesDynaSearchList?.Dispose();
                _productLinesDynaSearchList = null;

                _purchaseSuppliersSearchListViewModel?.Dispose();
                _purchaseSuppliersSearchListViewModel = null;

                _purchaseSuppliersSearchListViewModelFinishedGood?.Dispose();
                _purchaseSuppliersSearchListViewModelFinishedGood = null;

                _productionQualitiesSearchListViewModel?.Dispose();
                _productionQualitiesSearchListViewModel = null;

                _requestQualitiesSearchListViewModel?.Dispose();
                _requestQualitiesSearchListViewModel = null;

                _bomScoreTypesInnerViewModel?.Dispose();
                _bomScoreTypesInnerViewModel = null;

                _fefcoBoxesSearchListViewModel?.Dispose();
                _fefcoBoxesSearchListViewModel = null;

                _palletTypesSearchListViewModel?.Dispose();
                _palletTypesSearchListViewModel = null;

                _bomViewModelFieldsManagement?.Dispose();
                _bomViewModelFieldsManagement = null;

                _bomComponentsInnerViewModel?.Dispose();
                _bomComponentsInnerViewModel = null;

                _linkedProductionsInnerEditableListViewModel?.Dispose();
                _linkedProductionsInnerEditableListViewModel = null;
                // The combo item collections are only cleared and dropped, not disposed, as are
                // the prototype references below.
                _objectTypesComboItems?.Clear();
                _objectTypesComboItems = null;

                _bottleCapacitiesComboItems?.Clear();
                _bottleCapacitiesComboItems = null;

                _bottlesSchemasComboItems?.Clear();
                _bottlesSchemasComboItems = null;

                _linkedPrototype = null;
                _protoType = null;

                _bomAlternativeCycleInnerEditableListViewModel?.Dispose();
                _bomAlternativeCycleInnerEditableListViewModel = null;
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }

    #endregion
    
    #region CreateNewVersion
    
     private async Task CreateNewVersion(object arg)
        {
            // The new version model is built against this view's DbContext, before the dialog or
            // window is shown.
            var model = Model.CreateNewVersion(DbContext);
            // The yes/no answer is passed unchanged to BomAdd as isCurrentVersion.
            var isCurrentVersion = await DialogsManager.PromptYesNoDialog(Window, "",
                App.Resources.GetByKey("Bom.CreateVersion.ShouldSetOldBomOutOfProduction.Label"), MessageDialogStyle.AffirmativeAndNegative);

            AddWindow bomAdd = new AddWindow(new BomAdd(SourceEditableListViewModel as BomsEditableListViewModel, model, isCurrentVersion), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            // Notes are added through the add view model's DbContext rather than this one; the
            // cast assumes the window's DataContext is a BomAddViewModel.
            var dbContext = ((bomAdd.DataContext as BomAddViewModel)!).DbContext;
            // Picks the Id of the first non-deleted note usage for this entity that shows on the
            // pallet label, or the default value when none matches.
            var noteUsage = DbContext.NoteUsages
                                     .Where(x => x.EntityName == Model.Table.EntityName
                                                 && !x.IsDeleted
                                                 && x.ShowOnPalletLabel )
                                     .Select(x => x.Id)
                                     .FirstOrDefault();

            foreach (var x in Model.Notes)
            {
                // Under the SADASPK customization, notes with that pallet-label usage are not
                // copied to the new version.
                if(CustomizedCode.IsSADASPK() && x.UsageId == noteUsage)
                    continue;
                
                // Each copy is a new Note carrying only the usage and text, with TableRecordId set
                // to -1 instead of the source's record id.
                Note note = new Note();
                note.TableRecordId = -1;
                note.UsageId = x.UsageId;
                note.Text = x.Text;
                model.AddNote(dbContext, note);
            }
            
            // The new window is opened before this one is closed, so the user moves straight into
            // editing the new version.
            WindowsManager.OpenWindow(bomAdd, "Boms.BomNotesSummary.Bom");

            ((Window)Window).Close();
        }
        
        #endregion
    }
