using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Domain;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel to handle an <see cref="Domain.Interfaces.Listeable"/> List.
    /// </summary>
    /// <typeparam name="EntityModel">Generic model extending <see cref="Domain.BaseModel"/> to save the <paramref name="Entity"/> data in a list.</typeparam>
    /// <typeparam name="Entity">Generic entity extending <see cref="BaseDbMap"/>.</typeparam>
    public abstract class BaseInlineEditableListViewModel<EntityModel, Entity>
        : BaseEditableListViewModel<EntityModel, Entity>
            where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
            where Entity : BaseEntity
    {
        #region Attributes

        private DelegateCommand _saveCommand;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Command on save the entity.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                // The command is created once on first access and passes the command parameter to
                // both the save action and CanSave.
                _saveCommand ??= new DelegateCommand(param => SaveCommandAction(param),
                param => CanSave(param));

                return _saveCommand;
            }
        }

        /// <summary>
        /// Boolean if the list should show the top menu or not.
        /// </summary>
        public bool ShouldShowTopMenu { get; set; } = true;

        #endregion Properties

        #region Constructors

        public BaseInlineEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            ApplicationFunctionalityString = "InlineEditableList";
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns true when a row is selected or could be selected, enabling the save command. Its side
        /// effect is to select the first row when nothing is selected and the list is not empty.
        /// </summary>
        public virtual bool CanSave(object param)
        {
            if (SelectedModel == null)
            {
                if (ModelsList == null || ModelsList.Count == 0)
                {
                    return false;
                }

                // First() is safe here because the empty and null cases have already returned.
                SelectedModel = ModelsList.First(); // Selected first model.
            }

            return true;
        }

        // Command-called save method: Gets called on save button pressed.
        public void SaveCommandAction(object param)
        {
            if (!BeforeSave(param))
            {
                return;
            }

            if (!Save(param))
            {
                return;
            }

            AfterSave(param);
        }

        /// <summary>
        /// Returns true on success; returning false skips AfterSave.
        /// </summary>
        public abstract bool Save(object param);

        /// <summary>
        /// Method to execute <b>before</b> the <see cref="SaveCommandAction(object)"/> gets called.
        /// </summary>
        public virtual bool BeforeSave(object param)
        {
            return true;
        }

        /// <summary>
        /// Method to execute <b>after</b> the <see cref="Save(object)"/> gets called.
        /// </summary>
        public virtual void AfterSave(object param)
        {
        }

        #endregion Public Methods
    }
}
