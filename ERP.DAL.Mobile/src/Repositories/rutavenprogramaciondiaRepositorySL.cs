/*
 * Returns the day programs whose whole time span falls inside one calendar day.
 */
using ERP.DAL.Mobile.Repositories;
using Fennetix.Common.Core.Linq;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.DAL.Mobile.Repositories
{
    public class rutavenprogramaciondiaRepositorySL : RepositorySL<rutavenprogramaciondia>, IRutavenProgramacionDia
    {
        public rutavenprogramaciondiaRepositorySL(UnitOfWorkSL uow)
            : base(uow)
        {
        }

        /// <summary>
        /// get the data in transactions for one day
        /// </summary>
        /// <param name="fechadiaseleccionado">selected day</param>
        /// <returns></returns>
        public List<rutavenprogramaciondia> GetRoutesByDay(DateTime fechadiaseleccionado)
        {
            // The bounds run from 00:00:00 to 23:59:59 of the given date. A program that starts
            // the day before, or ends after 23:59:59 (for example at 23:59:59.5), is not returned.
            DateTime fechaInicio = new DateTime(fechadiaseleccionado.Year, fechadiaseleccionado.Month, fechadiaseleccionado.Day);
            DateTime fechaHasta = new DateTime(fechadiaseleccionado.Year, fechadiaseleccionado.Month, fechadiaseleccionado.Day, 23, 59, 59);

            return GetQuery(t => t.fechaInicio >= fechaInicio && t.fechaFin <= fechaHasta).ToList();
        }
    }
}
