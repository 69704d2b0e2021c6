/*
 * An abstract base view model for custom screens over an entity model. It holds seven permission
 * flags that each start as true and can be replaced together by SetPermissions. The constructor
 * passes true to the base view model and sets the functionality string to "Custom".
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels
{
    public abstract class BaseCustomViewModel<EntityModel, Entity> : BaseViewModel,
        ICustomViewModel<EntityModel, Entity>, ISensibleMenuItem
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Every flag defaults to true, so a screen that never calls SetPermissions allows every
        /// action.
        /// </summary>
        public bool CanAddPermission { get; set; } = true;
        public bool CanEditPermission { get; set; } = true;
        public bool CanViewPermission { get; set; } = true;
        public bool CanExportExcelPermission { get; set; } = true;
        public bool CanExportCrystalPermission { get; set; } = true;
        public bool CanDuplicatePermission { get; set; } = true;
        public bool CanDeletePermission { get; set; } = true;

        public BaseCustomViewModel() : base(true)
        {
            ApplicationFunctionalityString = "Custom";
        }

        /// <summary>
        /// The parameters start with edit and then add, which is not the order the properties are
        /// declared in. Callers passing positional arguments must follow this signature order, or
        /// the wrong flag is set.
        /// </summary>
        public virtual void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
        {
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDuplicatePermission = canDuplicatePermission;
            CanDeletePermission = canDeletePermission;
        }
    }
}
