using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletMovementCustomRules;
using ERP.Core.Interfaces;
using Database = ERP.Database;
using System.Windows;
namespace ERP.Core.ViewModels.PalletMovementCustomRules
{
    /// <summary>
    /// This class contains the logic for the editable list inner view model of an <see cref="Database.PalletMovementCustomRule"/> entity
    /// </summary>
    public class PalletMovementCustomRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<PalletMovementCustomRuleModel, Database.PalletMovementCustomRule>
    {
        #region Attributes

        /// <summary>
        /// Contains the value of the "OpenCustomPalletMovementRulesCommand" property
        /// </summary>
        private DelegateCommand _openCustomPalletMovementRulesCommand;

        #endregion
        #region Properties

        /// <summary>
        /// Gets the open pallet movement rules command
        /// </summary>
        public DelegateCommand OpenCustomPalletMovementRulesCommand => _openCustomPalletMovementRulesCommand ??= new DelegateCommand(param => OpenCustomPalletMovementRules(param));

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes the class
        /// </summary>
        /// <param name="fatherCollection">Father collection</param>
        /// <param name="dbContext">Database context</param>
        public PalletMovementCustomRulesInnerEditableListViewModel(ObservableCollection<Database.PalletMovementCustomRule> fatherCollection, Database.ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {

        }

        #endregion
        #region Methods and functions

        /// <summary>
        /// Builds the model to represent an entity
        /// </summary>
        /// <param name="entity">Entity to be represented by the model</param>
        /// <returns>The built model</returns>
        public override PalletMovementCustomRuleModel ModelBuilder(Database.PalletMovementCustomRule entity)
        {
            // Each rule entity is wrapped in a new model every time this is called, so no model
            // instance is reused.
            return new PalletMovementCustomRuleModel(entity);
        }

        /// <summary>
        /// Opens the pallet movement rules form
        /// </summary>
        /// <param name="param">Command parameter</param>
        private void OpenCustomPalletMovementRules(object param)
        {
            // The rules list control uses this view model as its DataContext, so it shares the
            // same rule list and commands.
            var child = new Child(new UserControls.PalletMovementCustomRules.PalletMovementCustomRulesInnerEditableList())
            {
                DataContext = this
            };
            // A fixed 600 by 600 window.
            child.SetStaticDimensions(600, 600);
            WindowsManager.OpenWindowDialog(child, null, "Views.MainWindow.Menu.Items.PalletMovementCustomRules.Text");
        }

        /// <summary>
        /// Creates a model for adding an <see cref="Database.PalletMovementCustomRule"/> entity
        /// </summary>
        /// <param name="param">Optional parameter</param>
        public override void Add(object param)
        {
            //user control initialization
            var palletMovementCustomRule = new Database.PalletMovementCustomRule();
            // A new, untracked rule is created here; it joins the customer's list only when the
            // add dialog saves.
            var palletMovementCustomRuleAddForm = new PalletMovementCustomRuleAdd(this, new PalletMovementCustomRuleModel(palletMovementCustomRule));

            //window initialization
            var palletMovementCustomRuleAddWindow = new AddWindow(palletMovementCustomRuleAddForm, false);

            //window dimensions
            palletMovementCustomRuleAddWindow.MinHeight = 130;
            // The add and edit dialogs both use a fixed width of 600, and their height can grow
            // from a minimum of 130.
            palletMovementCustomRuleAddWindow.MaxWidth = 600;
            palletMovementCustomRuleAddWindow.MinWidth = 600;

            //window opening
            WindowsManager.OpenWindowDialog(palletMovementCustomRuleAddWindow, Window, "Entities.Customer.Properties.PalletMovementCustomRuleAdd.Label");
        }

        /// <summary>
        /// Creates a model for deleting an <see cref="Database.PalletMovementCustomRule"/> entity
        /// </summary>
        /// <param name="model">Model to be deleted</param>
        public override void Delete(PalletMovementCustomRuleModel model)
        {
        }

        /// <summary>
        /// Creates a model for editing an <see cref="Database.PalletMovementCustomRule"/> entity
        /// </summary>
        /// <param name="model">Model to be edited</param>
        public override void Edit(PalletMovementCustomRuleModel model)
        {
            //user control initialization
            var palletMovementCustomRuleEditForm = new PalletMovementCustomRuleEdit(this, model);

            //window initialization
            var palletMovementCustomRuleEditWindow = new EditWindow(palletMovementCustomRuleEditForm, false);

            //window dimensions
            palletMovementCustomRuleEditWindow.MinHeight = 130;
            // Same sizes as the add dialog so both forms lay out alike.
            palletMovementCustomRuleEditWindow.MaxWidth = 600;
            palletMovementCustomRuleEditWindow.MinWidth = 600;

            //window opening
            WindowsManager.OpenWindowDialog(palletMovementCustomRuleEditWindow, Window, "Entities.Customer.Properties.PalletMovementCustomRuleEdit.Label");
        }

        #endregion
    }
}
