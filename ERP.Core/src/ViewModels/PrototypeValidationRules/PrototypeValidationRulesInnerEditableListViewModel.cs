/*
 * Edits prototype validation rules that are grouped by their Sequence number; the rules in one
 * group share a BOM status. Each rule model is wrapped in an item view model, sorted by Sequence,
 * and the group with the highest Sequence starts expanded. Add either starts a new group or adds a
 * rule to an existing group. Delete removes a rule from the father collection, from the DbContext
 * when it is tracked, and from the item list, then re-expands the highest group.
 * SetBomStatusIdCommand copies one rule's status to every rule in its group.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.PrototypeValidationRules
{
    /// <summary>
    /// FatherCollection and DbContext come from the base class and are shared with every item view
    /// model created here.
    /// </summary>
    public class PrototypeValidationRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<ERP.Core.Models.PrototypeValidationRuleModel, PrototypeValidationRule>
    {
        #region Atributos
        DelegateCommand _setBomStatusIdCommand;

        /// <summary>
        /// BomStatusId only stores a value and raises notification; none of the methods below read
        /// it.
        /// </summary>
        private int? _bomStatusId;
        private Dictionary<int, string> _bomStatusComboItems;

        private ObservableCollection<PrototypeValidationRuleCollectionItemViewModel> _prototypeValidationRuleCollectionItemsViewModel;  

        private bool disposedValue;

        #endregion

        #region Propiedades

        /// <summary>
        /// The command parameter is cast to PrototypeValidationRule, so a parameter of any other
        /// type throws InvalidCastException. CanExecute always allows the command.
        /// </summary>
        public DelegateCommand SetBomStatusIdCommand
        {
            get
            {
                if (_setBomStatusIdCommand == null)
                {
                    _setBomStatusIdCommand = new DelegateCommand(
                        (param) => this.SetBomStatusId((PrototypeValidationRule)param),
                        (param) => this.CanSetBomStatusId((PrototypeValidationRule)param)
                        );
                }
                return _setBomStatusIdCommand;
            }
        }

        public int? BomStatusId
        {
            get
            {
                return _bomStatusId;
            }
            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged("BomStatusId");
            }
        }

        /// <summary>
        /// Lists only statuses that are not deleted and are available in prototypes. A null
        /// description becomes an empty string, so no entry has null text.
        /// </summary>
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (this._bomStatusComboItems == null)
                {
                    using (var model = new ERP.Core.Models.BomStatusModel())
                        this._bomStatusComboItems = model.GetEntities(x => x.IsDeleted == false && x.AvailableInPrototypes == true, null).Select(x => new { x.Id, Description = x.Description != null ? x.Description.ToString() : "" }).ToDictionary(x => x.Id, x => x.Description);
                }
                return this._bomStatusComboItems;
            }
        }

        /// <summary>
        /// Built once from ModelsList, ordered by Sequence, and sharing Window and DbContext with
        /// every item. For example, with sequences 1, 1, 2, 3, 3 the two items in group 3 start
        /// expanded and the rest stay collapsed.
        /// </summary>
        public ObservableCollection<PrototypeValidationRuleCollectionItemViewModel> PrototypeValidationRuleCollectionItemsViewModel
        {
            get
            {
                if (_prototypeValidationRuleCollectionItemsViewModel == null)
                {
                    _prototypeValidationRuleCollectionItemsViewModel = new ObservableCollection<PrototypeValidationRuleCollectionItemViewModel> (ModelsList.Select(x => new PrototypeValidationRuleCollectionItemViewModel(x, this.Window, this.DbContext)).OrderBy(x => x.Model.Entity.Sequence).ToList());

                    //Al cargar me quedo con el que tiene el maxSequence definido de todos y les pongo IsExpanded a true.
                    if(_prototypeValidationRuleCollectionItemsViewModel.Any())
                    {
                        var maxSequence = _prototypeValidationRuleCollectionItemsViewModel.Select(x => x.Model.Entity.Sequence).DefaultIfEmpty(0).Max();

                        _prototypeValidationRuleCollectionItemsViewModel.Where(x => x.Model.Entity.Sequence == maxSequence).ToList().ForEach(x => x.IsExpanded = true);
                    }
                }
                return _prototypeValidationRuleCollectionItemsViewModel;
            }
        }

        #endregion

        #region Constructores y destructores

        public PrototypeValidationRulesInnerEditableListViewModel(ObservableCollection<PrototypeValidationRule> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {

        }

        #endregion

        #region Metodos

        private bool CanSetBomStatusId(PrototypeValidationRule param)
        {
            return true;
        }

        /// <summary>
        /// Sets param.BomStatusId on every item whose Sequence matches the parameter's. For
        /// example, choosing a status on one rule of group 2 applies it to all of group 2.
        /// Notification is raised for the whole collection property, because the item instances
        /// themselves stay the same.
        /// </summary>
        private void SetBomStatusId(PrototypeValidationRule param)
        {
            foreach (PrototypeValidationRuleCollectionItemViewModel item in this.PrototypeValidationRuleCollectionItemsViewModel.Where(x => x.Model.Entity.Sequence == param.Sequence))
            {
                item.Model.Entity.BomStatusId = param.BomStatusId;
            }

            NotifyPropertyChanged("PrototypeValidationRuleCollectionItemsViewModel");
        }

        /// <summary>
        /// A null parameter starts a new group; any other parameter is taken as the Sequence of an
        /// existing group.
        /// </summary>
        public override void Add(object param)
        {
            PrototypeValidationRule tmp = new PrototypeValidationRule();

            #region BomStatusId

            //Para grupo nuevo.
            if (param == null)
            {
                // The new group takes its status from the first non-deleted rule, or the default
                // value if there is none. Its Sequence is the highest current one plus one: 1 when
                // the collection is empty, or 4 when the existing sequences are 1 and 3. All
                // existing groups are then collapsed.
                tmp.BomStatusId = this.FatherCollection.Where(x => !x.IsDeleted).Select(x => x.BomStatusId).FirstOrDefault();
                tmp.Sequence = this.FatherCollection.Where(x => !x.IsDeleted).Select(x => x.Sequence).DefaultIfEmpty(0).Max() + 1;

                this.PrototypeValidationRuleCollectionItemsViewModel.ToList().ForEach(x => x.IsExpanded = false);
            }
            //Para agregar una regla dentro de un grupo.
            else
            {
                // The parameter's text must be an integer, or int.Parse throws FormatException.
                // The status is copied from the first non-deleted rule already in that group.
                tmp.Sequence = int.Parse(param.ToString());
                tmp.BomStatusId = this.FatherCollection.Where(x => !x.IsDeleted && x.Sequence == tmp.Sequence).Select(x => x.BomStatusId).FirstOrDefault();
            }

            #endregion

            // The entity is added to the father collection first and then wrapped in a new
            // expanded item. The item is appended at the end, not inserted in Sequence order.
            this.FatherCollection.Add(tmp);

            this.PrototypeValidationRuleCollectionItemsViewModel.Add(new PrototypeValidationRuleCollectionItemViewModel(new PrototypeValidationRuleModel(tmp), this.Window, this.DbContext) { IsExpanded = true });
        }

        public override void Delete(PrototypeValidationRuleModel model)
        {
            // Only entities the context tracks are removed from the DbSet; a newly added, detached
            // rule exists only in the collections. EF6 throws if Remove is called on a detached
            // entity.
            FatherCollection.Remove(model.Entity);   

            if (this.DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                this.DbContext.PrototypeValidationRules.Remove(model.Entity);
            }

            // The item is matched by model reference. If none matches, Remove(null) leaves the
            // collection unchanged.
            this.PrototypeValidationRuleCollectionItemsViewModel.Remove(this.PrototypeValidationRuleCollectionItemsViewModel.Where(x => x.Model == model).FirstOrDefault());

            //De todos los grupos me quedo con el que tiene el maxSequence definido y le pongo IsExpanded a true.
            if (this.PrototypeValidationRuleCollectionItemsViewModel.Any())
            {
                // Other groups keep their current expanded state; only the group with the highest
                // remaining Sequence is forced open.
                var maxSequence = this.PrototypeValidationRuleCollectionItemsViewModel.Select(x => x.Model.Entity.Sequence).DefaultIfEmpty(0).Max();

                this.PrototypeValidationRuleCollectionItemsViewModel.Where(x => x.Model.Entity.Sequence == maxSequence).ToList().ForEach(x => x.IsExpanded = true);
            }
        }

        /// <summary>
        /// Editing happens in place on the item view models, so this override does nothing.
        /// </summary>
        public override void Edit(PrototypeValidationRuleModel model)
        {
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// The base is disposed first. The flag only prevents repeated entry; this class releases
        /// no resources of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            //Prevent redundant calls
            if (!this.disposedValue)
            {
                this.disposedValue = true;


            }
        }

        /// <summary>
        /// Each entity is wrapped in a new PrototypeValidationRuleModel with no further setup.
        /// </summary>
        public override PrototypeValidationRuleModel ModelBuilder(PrototypeValidationRule entity)
        {
            return new PrototypeValidationRuleModel(entity);
        }
        #endregion
    }
}
