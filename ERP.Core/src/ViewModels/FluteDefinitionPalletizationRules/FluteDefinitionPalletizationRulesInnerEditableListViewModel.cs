/*
 * Shows a tree of palletization rules drawn from an ObservableCollection of entities that is
 * passed in and shared with the add and edit dialogs. ModelsList holds models for the root rules
 * only. It is built lazily through Predicate and rebuilt after the dialogs set it to null. Add and
 * Edit open modal windows that receive this list and a model; Delete does nothing here.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.FluteDefinitionPalletizationRules;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Data.Entity;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.FluteDefinitionPalletizationRules
{
    public class FluteDefinitionPalletizationRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<
        FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule>
    {
        #region properties
        ObservableCollection<FluteDefinitionPalletizationRuleModel> _modelsList;
        /// <summary>
        /// Built on first read from the FatherCollection entries that pass Predicate, each wrapped
        /// by ModelBuilder. Setting it to null raises change notification, and the next read
        /// rebuilds it with entities added or removed since then.
        /// </summary>
        public ObservableCollection<FluteDefinitionPalletizationRuleModel> ModelsList
        {
            get
            {
                if (_modelsList == null)
                {
                    _modelsList = new ObservableCollection<FluteDefinitionPalletizationRuleModel>(
                        FatherCollection.Where(Predicate).Select(child => ModelBuilder(child)));
                }
                return _modelsList;
            }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged(nameof(ModelsList));
            }
        }
        #endregion
        #region Constructors
        public FluteDefinitionPalletizationRulesInnerEditableListViewModel(
            ObservableCollection<FluteDefinitionPalletizationRule> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
            // A rule counts as a root only if it is not deleted and has neither a parent id nor a
            // parent navigation. The navigation check matters because Add sets only
            // FatherFluteDefinitionPalletizationRule, leaving the id unset on a new child.
            Predicate = fluteDefinitionPalletizationRule => !fluteDefinitionPalletizationRule.IsDeleted &&
                fluteDefinitionPalletizationRule.FatherPalletizationRuleId.IsNullOrZero() &&
                fluteDefinitionPalletizationRule.FatherFluteDefinitionPalletizationRule == null;
        }
        #endregion
        #region methods

        /// <summary>
        /// Wraps a fresh entity in a model and links it to the parent when the parameter is a rule
        /// model. The add dialog then opens with this list and the new model; nothing is put into
        /// FatherCollection here.
        /// </summary>
        public override void Add(object param)
        {
            FluteDefinitionPalletizationRuleModel fluteDefinitionPalletizationRuleModel =
                new FluteDefinitionPalletizationRuleModel(new FluteDefinitionPalletizationRule());

            FluteDefinitionPalletizationRuleModel fluteDefinitionPalletizationRuleModel1
                    = param as FluteDefinitionPalletizationRuleModel;

            if (fluteDefinitionPalletizationRuleModel1 != null)
            {
                fluteDefinitionPalletizationRuleModel.Entity.FatherFluteDefinitionPalletizationRule
                    = fluteDefinitionPalletizationRuleModel1.Entity;
            }

            WindowsManager.OpenWindowDialog(new AddWindow(new FluteDefinitionPalletizationRuleAdd(this, fluteDefinitionPalletizationRuleModel)),
                this.Window, "PalletTypePalletizationRules.PalletTypePalletizationRuleAdd.Title.Label");
        }

        public override void Delete(FluteDefinitionPalletizationRuleModel model)
        { }

        /// <summary>
        /// Opens the edit dialog on the existing model, passing this list so saving and deleting
        /// work on its FatherCollection and DbContext.
        /// </summary>
        public override void Edit(FluteDefinitionPalletizationRuleModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new FluteDefinitionPalletizationRuleEdit(this, model)),
                 this.Window, "PalletTypePalletizationRules.PalletTypePalletizationRuleEdit.Title.Label");
        }

        public override FluteDefinitionPalletizationRuleModel ModelBuilder(FluteDefinitionPalletizationRule entity)
        {
            return new FluteDefinitionPalletizationRuleModel(entity);
        }
        #endregion
    }
}
