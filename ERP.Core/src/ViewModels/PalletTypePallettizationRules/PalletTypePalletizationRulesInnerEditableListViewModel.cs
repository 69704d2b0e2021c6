/*
 * Shows a pallet type's palletization rules from a parent-owned collection as a tree rooted at
 * rules without a father, and opens the add and edit dialogs on this list. ModelsList is cached
 * and rebuilt only after it is set to null, which the add dialog does after saving. Delete does
 * nothing here.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.PalletTypePallettizationRules
{
    public class PalletTypePalletizationRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule>
    {
        private ObservableCollection<PalletTypePalletizationRuleModel> _modelsList;
        /// <summary>
        /// Hides the base ModelsList with a cached list built from the root rules that pass
        /// Predicate. Assigning null forces the next read to rebuild the list and raises the
        /// change.
        /// </summary>
        new public ObservableCollection<PalletTypePalletizationRuleModel> ModelsList
        {
            get
            {
                if (_modelsList == null)
                {
                    _modelsList = new ObservableCollection<PalletTypePalletizationRuleModel>(FatherCollection.Where(Predicate).Select(child =>
                    {
                        return ModelBuilder(child);
                    }));
                }
                return _modelsList;

            }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged("ModelsList");
            }
        }

        public PalletTypePalletizationRulesInnerEditableListViewModel(ObservableCollection<PalletTypePalletizationRule> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            // A rule is a root when it is not deleted, its father Id passes IsNullOrZero and it
            // has no father object. The object check keeps out new children whose father is set
            // only as an object, as Add does.
            Predicate = (PalletTypePalletizationRule palletTypePalletizationRule) => !palletTypePalletizationRule.IsDeleted && palletTypePalletizationRule.FatherPalletizationRuleId.IsNullOrZero() && palletTypePalletizationRule.FatherPalletTypePalletizationRule == null;
        }

        public override void Add(object param)
        {
            var newPalletTypePalletizationRule = new PalletTypePalletizationRuleModel(new PalletTypePalletizationRule());
            // Passing a rule model as the parameter makes the new rule its child; any other
            // parameter gives a root rule.
            if (param is PalletTypePalletizationRuleModel model)
            {
                newPalletTypePalletizationRule.Entity.FatherPalletTypePalletizationRule = model.Entity;
            }
            WindowsManager.OpenWindowDialog(new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.PalletTypePalletizationRules.PalletTypePalletizationRuleAdd(this, newPalletTypePalletizationRule), false), Window, "PalletTypePalletizationRules.PalletTypePalletizationRuleAdd.Title.Label");
        }
        public override void Delete(PalletTypePalletizationRuleModel model)
        {
        }

        public override void Edit(PalletTypePalletizationRuleModel model)
        {
            WindowsManager.OpenWindowDialog(new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.PalletTypePalletizationRules.PalletTypePalletizationRuleEdit(this, model), false), Window, "PalletTypePalletizationRules.PalletTypePalletizationRuleEdit.Title.Label");
        }

        public override PalletTypePalletizationRuleModel ModelBuilder(PalletTypePalletizationRule entity)
        {
            return new PalletTypePalletizationRuleModel(entity);
        }
    }
}
