/*
 * Confirms a country deletion: the base class removes the country, and only afterwards is the
 * source list refiltered, so the reloaded grid no longer shows the removed row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Geographics.Countries;
using ERP.Core.Utils;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CountryDeleteViewModel : BaseDeleteViewModel<CountryModel, Country>
    {
        public CountryDeleteViewModel(IEditableListViewModel<CountryModel, Country> editableListViewModel, CountryModel model) : base(editableListViewModel, model) { }
        #region Methods

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
