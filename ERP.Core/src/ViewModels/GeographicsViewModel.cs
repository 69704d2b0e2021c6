/*
 * Hosts an unpaginated countries list.
 */
using System.ComponentModel;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class GeographicsViewModel : BaseViewModel
    {
        public CountriesEditableListViewModel CountriesViewModel { get; set; }

        public GeographicsViewModel() : base(true)
        {
            CountriesViewModel = new CountriesEditableListViewModel() { ShouldPaginate = false };
        }

        /// <summary>
        /// The empty override ignores culture changes on this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object taget, PropertyChangedEventArgs args)
        {
        }
    }
}
