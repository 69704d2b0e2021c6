/*
 * Backs the About page with a single flag that reads and writes the ShouldUpdate value of the
 * shared SalesSettings. No state is kept in the view model itself.
 */
using System.Runtime.CompilerServices;
using Fennetix.Common.Data;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM;
using Fennetix.Common.WebApi.Client;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Lic;

namespace ERP.Sales.Mobile.ViewModels
{
    public class AboutViewModel : ViewModelBase<ApplicationPages>
    {
        private readonly SalesSettings settings;

        public AboutViewModel(SalesSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Writes go straight to the SalesSettings instance passed to the constructor.
        /// </summary>
        public bool ShouldUpdate
        {
            get => settings.ShouldUpdate;
            set => settings.ShouldUpdate = value;
        }
    }
}
