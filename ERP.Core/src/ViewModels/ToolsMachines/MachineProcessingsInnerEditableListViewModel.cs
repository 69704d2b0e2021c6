/*
 * Drives an inner editable list of machine processings, backed by a parent collection of
 * MachineProcessing entities and a database context handed to the base class. Add and Edit open
 * modal dialogs that receive this view model together with the model. ModelBuilder wraps each
 * entity in a MachineProcessingModel.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MachineProcessings;

namespace ERP.Core.ViewModels.ToolsMachines
{
    public class MachineProcessingsInnerEditableListViewModel : BaseInnerEditableListViewModel<MachineProcessingModel,
        MachineProcessing>
    {
        public bool IsInputProcessing { get; private set; }

        public MachineProcessingsInnerEditableListViewModel(
            ObservableCollection<MachineProcessing> fatherCollection,
            ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            // Entities with IsDeleted set are hidden from the list by this predicate.
            Predicate = e => !e.IsDeleted;
        }

        public override void Add(object param)
        {
            // The new entity is wrapped here but not added to the parent collection. The add
            // dialog receives this view model and the model, and the base Window property serves
            // as its owner.
            var machineProcessingModel = new MachineProcessingModel(new MachineProcessing());

            WindowsManager.OpenWindowDialog(new AddWindow(new MachineProcessingAdd(this, machineProcessingModel), false), 
                Window, "MachineProcessings.MachineProcessingAdd.Title.Label");
        }

        public override void Delete(MachineProcessingModel model)
        {
        }

        public override void Edit(MachineProcessingModel model)
        {
            WindowsManager.OpenWindowDialog(
                new EditWindow(new MachineProcessingEdit(this, model), false),
                Window, "MachineProcessings.MachineProcessingEdit.Title.Label");
        }

        /// <summary>
        /// Builds a new model instance on every call, with no caching.
        /// </summary>
        public override MachineProcessingModel ModelBuilder(MachineProcessing entity)
        {
            return new MachineProcessingModel(entity);
        }
    }
}
