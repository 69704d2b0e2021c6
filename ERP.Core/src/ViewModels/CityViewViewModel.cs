/*
 * Holds one city's view state on top of the base view logic and gives each instance its own new
 * GeographicsViewModel, which the public setter can replace.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class CityViewViewModel : BaseViewViewModel<CityModel, Database.City>
    {
        public GeographicsViewModel GeographicsViewModel { get; set; }

        public CityViewViewModel(IEditableListViewModel<CityModel, Database.City> editableListViewModel, CityModel model) : base(editableListViewModel, model)
        {
            GeographicsViewModel = new GeographicsViewModel();
        }
    }
}
