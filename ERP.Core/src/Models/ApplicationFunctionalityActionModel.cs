/*
 * Returns, as a list, every action in the application's shared database context whose owning
 * functionality has the same Id as the one passed in.
 */
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Models
{
    public static class ApplicationFunctionalityActionModel
    {
        public static List<ApplicationFunctionalityAction> GetByApplicationFunctionality(ApplicationFunctionality applicationFunctionality)
        {
            return App.DatabaseContext.ApplicationFunctionalityActions.Where(x => x.ApplicationFunctionality.Id ==
                                                                                  applicationFunctionality.Id).ToList();

        }
    }
}
