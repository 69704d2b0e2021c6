using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// The non-generic base of the search lists' view models (<c>BaseDynaSearchListViewModel</c>), so
    /// that a view can give every search list one template: a <see cref="DynaSearch"/> box over it.
    /// </summary>
    public abstract class DynaSearchViewModel : BaseViewModel, IDynaSearch
    {
        protected DynaSearchViewModel() : base(true)
        {
        }
    }
}
