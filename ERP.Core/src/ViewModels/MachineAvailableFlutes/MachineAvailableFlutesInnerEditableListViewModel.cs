/*
 * Backs the inline editable list of available flutes for a machine, working directly on the
 * parent's collection of MachineAvailableFlute entities. New rows are blank entities appended to
 * that collection. Deletion removes the entity from the collection and, if the database context is
 * tracking it, from the context's set as well. Both operations then raise a change notice for
 * ModelsList. The flute definition choices are loaded from the database on first use and cached.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.MachineAvailableFlutes
{
          [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:File name must match first type name", Justification = "<Pending>")]
    public class MachineAvailableFlutesInnerEditableListViewModel : BaseInnerEditableListViewModel<MachineAvailableFluteModel, MachineAvailableFlute>
    {
        /// <summary>
        /// Stays null until FluteDefinitionsComboItems is first read, then is reused for the life
        /// of this view model, so definitions added or deleted later are not picked up.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // Skips soft-deleted definitions and maps each Id to a label joining Code
                        // and Flute, so code "B" with flute "3" becomes "B - 3".
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Flute
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }


        public MachineAvailableFlutesInnerEditableListViewModel(ObservableCollection<MachineAvailableFlute> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {

        }

        public override void Add(object param)
        {
            // The blank entity is only added to FatherCollection; this method does not attach it
            // to DbContext.
            var newEntity = new MachineAvailableFlute();
            FatherCollection.Add(newEntity);
            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(MachineAvailableFluteModel model)
        {
            FatherCollection.Remove(model.Entity);
            // A row created by Add and never saved is Detached, and Entity Framework's Remove
            // rejects entities the context is not tracking, so such rows are only dropped from the
            // collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.Set<MachineAvailableFlute>().Remove(model.Entity);
            }
            NotifyPropertyChanged("ModelsList");
        }

        public override MachineAvailableFluteModel ModelBuilder(MachineAvailableFlute entity)
        {
            return new MachineAvailableFluteModel(entity);
        }

        public override void Edit(MachineAvailableFluteModel model)
        {
        }
    }
}
