/*
 * Loads the materials not marked deleted into a selectable list, each shown as its code and
 * description joined by " - ". The view model's constructor starts loading through the base
 * class's BuildItemsWrapper, and BuildItems adds one item per material to Items. Every item holds
 * the view model's UpdateAction and calls it whenever its selection changes.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class MaterialSelectionViewModel : BaseSelectionViewModel<MaterialSelectionItem>
    {
        public MaterialSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // Only Id, Code and Description are projected, so no full material entities are
            // loaded.
            var materials = await DbContext.Materials
                .Where(x => !x.IsDeleted)
                .Select(x => new { x.Id, x.Code, x.Description })
                .ToListAsync();

            foreach (var item in materials)
            {
                Items.Add(new MaterialSelectionItem(item.Id, item.Code, item.Description, UpdateAction));
            }
        }
    }

    public class MaterialSelectionItem : BaseSelectionItem
    {
        #region Constructor

        public MaterialSelectionItem(int materialId, string code, string description, Action updateAction)
        {
            Id = materialId;
            _fullName = code + " - " + description;
            UpdateAction = updateAction;
        }

        #endregion Constructor

        #region Private Fields

        private bool _isSelected;
        private string _fullName;

        #endregion Private Fields

        #region Public Fields

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The field is set before UpdateAction runs, so the callback already sees the new
                // selection; the action is called without a null check and must be non-null.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }

        public Action UpdateAction { get; set; }

        public override string DisplayMemberPath => _fullName;

        #endregion Public Fields
    }
}
