/*
 * Backs an editable list of StereoDefinitionMachine entities taken from a parent collection, each
 * wrapped as a StereoDefinitionMachineModel. Adding and editing happen in separate dialog windows
 * rather than in the list itself. Each dialog gets this view model, so it can work with the list.
 * The dialog is opened over the view model's Window, with a title given as a localization-style
 * key.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.StereoDefinitionMachines;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionsMachinesInnerEditableListViewModel : BaseInnerEditableListViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine>
    {
        /// <summary>
        /// Default Builder
        /// </summary>
        /// <param name="fatherCollection"></param>
        /// <param name="dbContext"></param>
        public StereoDefinitionsMachinesInnerEditableListViewModel(ObservableCollection<StereoDefinitionMachine> fatherCollection, ErpDatabaseContainer dbContext) 
            : base(fatherCollection, dbContext)
        {
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // A fresh StereoDefinitionMachine is wrapped in a new model for the add form. Nothing
            // is placed in the parent collection here, so any insertion is left to the dialog
            // content, which receives this view model.
            WindowsManager.OpenWindowDialog(new AddWindow(new StereoDefinitionMachineAdd(this, new StereoDefinitionMachineModel(new StereoDefinitionMachine())), 
                                                          false), 
                                            Window, 
                                            "StereoDefinitionMachines.StereoDefinitionMachineAdd.Title.Label");
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(StereoDefinitionMachineModel model)
        {
        }

        /// <summary>
        /// Edit
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(StereoDefinitionMachineModel model)
        {
            // The edit form receives the existing model instance, so it works on the same entity
            // that the list row shows.
            WindowsManager.OpenWindowDialog(new EditWindow(new StereoDefinitionMachineEdit(this, model),
                                                           false),
                                            Window,
                                            "StereoDefinitionMachines.StereoDefinitionMachineEdit.Title.Label");
        }

        /// <summary>
        /// Model Builder
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override StereoDefinitionMachineModel ModelBuilder(StereoDefinitionMachine entity)
        {
            // Used by the base list to wrap each entity from the parent collection; the model
            // receives the entity itself, not a copy.
            return new StereoDefinitionMachineModel(entity);
        }
    }
}
