/*
 * Extends IRepository<rutavenprogramaciondia> with a query for the rows of one selected day.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IRutavenProgramacionDia : IRepository<rutavenprogramaciondia>
    {
        List<rutavenprogramaciondia> GetRoutesByDay(DateTime fechadiaseleccionado);
    }
}
