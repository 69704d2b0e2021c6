/*
 * Checks that SalesRouteManager.GenerateProgramacionByRutaVenDet turns a route line's schedule
 * into dated visit rows. The rows run from a given day up to the end of that month, and the tests
 * cover weekly, every-other-week, monthly last-weekday and one-time schedules. Each test gets a
 * unit of work from the shared PostgreSql fixture. It reads the generated rows from the context's
 * Local collection, so the rows are checked while still unsaved. Every call passes null as the
 * third argument.
 */
using ERP.Constants;
using ERP.Entities;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// Dated visits of a sales route line, generated from its schedule up to the month end.
    /// </summary>
    [Collection("PostgreSql")]
    public class SalesRoutesTests
    {
        private readonly PostgreSqlDatabase _db;

        public SalesRoutesTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Lists the start dates of every visit row the context tracks, in ascending order, so a
        /// test compares whole ordered sequences.
        /// </summary>
        private static List<DateTime> Visits(ERP.DAL.Repositories.UnitOfWorkEF uow) =>
            uow.DC.rutavenprogramacion.Local.Select(t => t.fechainicio).OrderBy(t => t).ToList();

        [Fact]
        public async Task AWeeklyLineOnMondaysAndThursdaysGetsItsVisitsFromTheGivenDayToTheMonthEnd()
        {
            using var uow = _db.CreateUnitOfWork();
            // Worked case: 2 March 2026 is a Monday and the given day, 10 March, is a Tuesday. The
            // Mondays and Thursdays from then to 31 March are 12, 16, 19, 23, 26 and 30.
            var line = new rutavendet
            {
                tipoprogramacion = TipoProgramacionVisita.Periodica.Codigo,
                frecuencia = FrecuenciaVisita.Semanal.Codigo,
                cada = 1,
                lun = true,
                jue = true,
                fechainicio = new DateTime(2026, 3, 2, 8, 30, 0),
                fechafin = new DateTime(2026, 12, 31),
                orden = 4
            };

            await new SalesRouteManager(uow).GenerateProgramacionByRutaVenDet(line, new DateTime(2026, 3, 10), null);

            // The expected dates are at midnight even though the line starts at 08:30, so a visit
            // carries its day without the line's time.
            Assert.Equal(new[] { 12, 16, 19, 23, 26, 30 }.Select(d => new DateTime(2026, 3, d)), Visits(uow));
            // Every generated visit copies the line's orden of 4.
            Assert.All(uow.DC.rutavenprogramacion.Local, v => Assert.Equal(4, v.orden));
        }

        [Fact]
        public async Task AMonthlyLineOnTheLastWeeksFridayAndAnEveryOtherWeekLineFollowTheirRule()
        {
            using (var uow = _db.CreateUnitOfWork())
            {
                // 31 March 2026 is a Tuesday, so the last Friday of March is the 27th, and it is
                // the only visit.
                var lastFriday = new rutavendet
                {
                    tipoprogramacion = TipoProgramacionVisita.Periodica.Codigo,
                    frecuencia = FrecuenciaVisita.Mensual.Codigo,
                    cada = 1,
                    semana = (short)SemanaDelMes.Ultimo,
                    diasemana = (short)FrecuenciaDiaSemana.Viernes,
                    fechainicio = new DateTime(2026, 1, 1),
                    fechafin = new DateTime(2026, 12, 31)
                };
                await new SalesRouteManager(uow).GenerateProgramacionByRutaVenDet(lastFriday, new DateTime(2026, 3, 1), null);
                Assert.Equal(new[] { new DateTime(2026, 3, 27) }, Visits(uow));
            }

            using (var uow = _db.CreateUnitOfWork())
            {
                // Weeks are counted from the start's week (Monday 2 March), so the weeks of
                // 16 and 30 March are the visited ones.
                var everyOtherWednesday = new rutavendet
                {
                    tipoprogramacion = TipoProgramacionVisita.Periodica.Codigo,
                    frecuencia = FrecuenciaVisita.Semanal.Codigo,
                    cada = 2,
                    mie = true,
                    fechainicio = new DateTime(2026, 3, 4),
                    fechafin = new DateTime(2026, 12, 31)
                };
                await new SalesRouteManager(uow).GenerateProgramacionByRutaVenDet(everyOtherWednesday, new DateTime(2026, 3, 10), null);
                // Counting from the week of 2 March, the visited weeks run 2–8, 16–22 and 30
                // March–5 April. The 4th is before 10 March, and the Wednesday of the last week is
                // 1 April, past the month end, so only the 18th remains.
                Assert.Equal(new[] { new DateTime(2026, 3, 18) }, Visits(uow));
            }
        }

        [Fact]
        public async Task AOneTimeVisitBeforeTheGivenDayAndAWeeklyLineWithNoDayGiveNoVisits()
        {
            using var uow = _db.CreateUnitOfWork();
            // Both calls share one manager and unit of work, so the empty result shows that
            // neither call added a row.
            var manager = new SalesRouteManager(uow);

            // A one-time visit dated 9 March falls before the given day of 10 March and produces
            // nothing.
            await manager.GenerateProgramacionByRutaVenDet(new rutavendet
            {
                tipoprogramacion = TipoProgramacionVisita.UnaVez.Codigo,
                fechainicio = new DateTime(2026, 3, 9),
                fechafin = new DateTime(2026, 3, 9)
            }, new DateTime(2026, 3, 10), null);
            // A weekly line with no weekday flag set has no day to visit.
            await manager.GenerateProgramacionByRutaVenDet(new rutavendet
            {
                tipoprogramacion = TipoProgramacionVisita.Periodica.Codigo,
                frecuencia = FrecuenciaVisita.Semanal.Codigo,
                cada = 1,
                fechainicio = new DateTime(2026, 3, 2),
                fechafin = new DateTime(2026, 12, 31)
            }, new DateTime(2026, 3, 10), null);

            Assert.Empty(Visits(uow));
        }
    }
}
