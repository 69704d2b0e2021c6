/*
 * Reads a seller's route plan for a given day and stores the seller's location tracking points.
 * GetRouteDay turns the date into a weekday number, runs a raw SQL query over route details joined
 * to customer and city, and renumbers the stops in the result. The tracking methods read and write
 * seguimientoruta rows on the same connection.
 */
using ERP.DAL.Mobile.Repositories;
using Fennetix.Common.Core.Linq;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.Results;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ERP.DAL.Mobile.Repositories
{
    public class rutavenRepositorySL : RepositorySL<rutaven>, IRutavenRepository
    {
        public rutavenRepositorySL(UnitOfWorkSL uow)
            : base(uow)
        {
        }

        /// <summary>
        /// obtiene las rutas vendedor con las programacion para el dia marcado
        /// </summary>
        /// <param name="fechadiaseleccionado">Día a consultar</param>
        /// <param name="rutavenseleccionadaID">Código de la ruta</param>
        /// <returns></returns>
        public List<Rutaven_result> GetRouteDay(DateTime fechadiaseleccionado, int rutavenseleccionadaID)
        {
            // Week of year, with weeks starting on Monday and week 1 holding 1 January, reduced to
            // the range 1 to 4. Example: week 8 gives 8 % 4 = 0, which is mapped to 4.
            int numsemana = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(fechadiaseleccionado.Date, CalendarWeekRule.FirstDay, DayOfWeek.Monday) % 4;
            if (numsemana == 0)
            {
                numsemana = 4;
            }
            // Folds 1 to 4 into 1 to 2: 3 becomes 1 and 4 becomes 2, while 1 and 2 stay as they
            // are.
            int num_semana = numsemana == 4 ? 2 : numsemana == 3 ? 1 : numsemana;
            // DayOfWeek counts Sunday as 0. Mapping it to 7 gives Monday 1 through Sunday 7 for
            // the comparison with r.diasemana.
            int numdiasem = Convert.ToInt32(fechadiaseleccionado.DayOfWeek);
            if (numdiasem == 0)
            {
                numdiasem = 7;
            }
            List<object> _params = new List<object>();
            var sql = new StringBuilder();
            // A stop is returned when it is periodic ('P') on that weekday, or a one-off ('U')
            // whose fechainicio equals the given DateTime exactly, including any time part.
            sql.Append(@"SELECT r.id, r.rutavenID, r.clienteID, r.orden, r.frecuencia, r.diasemana,
		                        r.semana, ter.nombrecompleto as nomcliente, ter.nombrec as nomcomercialcliente, 
		                        ciu.nombre as nomciudad,
		                        ter.direccion as direccioncliente,
		                        ter.telefono as telefonocliente,
		                        ter.movil as movilcliente,
		                        ter.geocoordenadas as geocoorcliente
		                        FROM rutavendet r inner join tercero ter on r.clienteID = ter.id
				                        left join ciudad ciu on ter.ciudadID = ciu.codigo
                                WHERE r.rutavenID=@rutavenID AND 
                                    ( 
                                        (
                                            r.tipoprogramacion='P' AND r.diasemana=@diasemana  
                                        )
                                    OR 
                                        (
                                            r.tipoprogramacion='U' AND r.fechainicio=@fechadiaseleccionado
                                        )
                                    )
                                ORDER BY r.orden");

            // Positional binding follows the first appearance of @rutavenID, @diasemana and
            // @fechadiaseleccionado in the SQL.
            _params.Add(rutavenseleccionadaID);
            _params.Add(numdiasem);
            _params.Add(fechadiaseleccionado);
            _params.Add(numsemana);
            _params.Add(num_semana);

            // Runs raw SQL straight on the connection.
            List<Rutaven_result> rutasven = UOW.DB.Connection.Query<Rutaven_result>(sql.ToString(), _params.ToArray());
            // Overwrites orden with 1, 2, 3 and so on in the returned order. Stored orders such as
            // 10, 20, 40 therefore become consecutive positions.
            int position = 0;
            foreach (Rutaven_result rutav in rutasven)
            {
                position++;
                rutav.orden = position;
            }
            return rutasven;
        }

        /// <summary>
        /// True when the vendor has no tracking point stored (on the given day, when one is given).
        /// </summary>
        public bool IsVendorWithoutTrackingRoute(string vendedorID, DateTime? fecha = null)
        {
            var query = UOW.DB.Connection.Table<seguimientoruta>().Where(s => s.vendedorID == vendedorID);
            if (fecha.HasValue)
            {
                // The window runs from midnight up to, but not including, the next midnight.
                DateTime desde = fecha.Value.Date, hasta = fecha.Value.Date.AddDays(1);
                query = query.Where(s => s.fechahora >= desde && s.fechahora < hasta);
            }
            // True when no row matches. With no date given, any stored point for the vendor
            // counts.
            return query.Count() == 0;
        }

        /// <summary>
        /// Stores the vendor's tracking point, replacing the row with the same id.
        /// </summary>
        public int UpdateTrackingRouteForVendor(seguimientoruta seguimientoruta)
        {
            // Returns the row count reported by InsertOrReplace.
            return UOW.DB.Connection.InsertOrReplace(seguimientoruta);
        }
    }
}
