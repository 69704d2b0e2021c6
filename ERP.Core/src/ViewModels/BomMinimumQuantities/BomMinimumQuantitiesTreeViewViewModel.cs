/*
 * Loads the root minimum and maximum quantity rules into two collections for the tree views, and
 * opens add and edit windows for them. After an add under a rule, only that rule's children are
 * reloaded from the database. After a root add or any edit, both root collections are dropped and
 * loaded again on their next read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomMinimumQuantities;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.BomMinimumQuantities
{
    /// <summary>
    /// The trees of minimum and maximum order quantity rules: each root rule holds its
    /// sub-conditions, which production order rows walk to find their quantity limit.
    /// </summary>
    public class BomMinimumQuantitiesTreeViewViewModel : BaseViewModel
    {
        private DelegateCommand _addMinimumCommand;
        private DelegateCommand _addMaximumCommand;
        private DelegateCommand _editCommand;
        /// <summary>
        /// Cached roots; Reload sets them to null so the next read queries the database again.
        /// </summary>
        private ObservableCollection<BomMinimumQuantityModel> _minimumQuantities;
        private ObservableCollection<BomMinimumQuantityModel> _maximumQuantities;

        public BomMinimumQuantitiesTreeViewViewModel() : base(true)
        {
        }

        public ObservableCollection<BomMinimumQuantityModel> MinimumQuantities =>
            _minimumQuantities ?? (_minimumQuantities = LoadRoots(BomMinimumQuantityTypes.Minimum));

        public ObservableCollection<BomMinimumQuantityModel> MaximumQuantities =>
            _maximumQuantities ?? (_maximumQuantities = LoadRoots(BomMinimumQuantityTypes.Maximum));

        /// <summary>
        /// Adds a minimum rule: a sub-condition of the rule passed, else a root.
        /// </summary>
        public DelegateCommand AddMinimumCommand =>
            _addMinimumCommand ?? (_addMinimumCommand = new DelegateCommand(param => Add(param as BomMinimumQuantityModel, BomMinimumQuantityTypes.Minimum)));

        public DelegateCommand AddMaximumCommand =>
            _addMaximumCommand ?? (_addMaximumCommand = new DelegateCommand(param => Add(param as BomMinimumQuantityModel, BomMinimumQuantityTypes.Maximum)));

        /// <summary>
        /// Enabled only when the command parameter is a rule model.
        /// </summary>
        public DelegateCommand EditCommand =>
            _editCommand ?? (_editCommand = new DelegateCommand(param => Edit(param as BomMinimumQuantityModel), param => param is BomMinimumQuantityModel));

        /// <summary>
        /// Roots are rules that are not deleted, have no father and match the given type, in
        /// Sequence order; ToList runs the query before the models are created in memory.
        /// </summary>
        private ObservableCollection<BomMinimumQuantityModel> LoadRoots(BomMinimumQuantityTypes type)
        {
            return new ObservableCollection<BomMinimumQuantityModel>(DbContext.BomMinimumQuantities
                .Where(x => !x.IsDeleted && x.FatherBomMinimumQuantityId == null && x.Type == type)
                .OrderBy(x => x.Sequence).ToList()
                .Select(x => new BomMinimumQuantityModel(x)));
        }

        public void Add(BomMinimumQuantityModel father, BomMinimumQuantityTypes type)
        {
            // A sub-condition always takes its father's type, so adding a minimum under a maximum
            // rule still creates a maximum rule; the type passed in is used only for roots.
            var bomMinimumQuantity = new BomMinimumQuantity
            {
                Type = father?.Entity.Type ?? type,
                FatherBomMinimumQuantityId = father?.Entity.Id
            };

            // When the window closes, the tree is refreshed from the father, or from the roots
            // when there is no father.
            WindowsManager.OpenWindow(new AddWindow(new BomMinimumQuantityAdd(new BomMinimumQuantityModel(bomMinimumQuantity))),
                "Views.MainWindow.Menu.Items.BomMinimumQuantities.Text", () => Reload(father));
        }

        public void Edit(BomMinimumQuantityModel model)
        {
            // Edits reload both root lists, whichever node was edited.
            WindowsManager.OpenWindow(new EditWindow(new BomMinimumQuantityEdit(model.Entity.Id)),
                "Views.MainWindow.Menu.Items.BomMinimumQuantities.Text", () => Reload(null));
        }

        private void Reload(BomMinimumQuantityModel father)
        {
            if (father != null)
            {
                // Reloads the father's children from the database, then clears the model's
                // children and expands the node so the new sub-condition is shown.
                DbContext.Entry(father.Entity).Collection(x => x.ChildrenBomMinimumQuantities).Load();
                father.ClearChildren();
                father.IsExpanded = true;
                return;
            }

            _minimumQuantities = null;
            _maximumQuantities = null;
            // Both notifications make the bindings read the properties again, which loads fresh
            // roots.
            NotifyPropertyChanged(nameof(MinimumQuantities));
            NotifyPropertyChanged(nameof(MaximumQuantities));
        }
    }
}
