/*
 * Builds and clears visit schedule rows (rutavenprogramacion) for sales route detail rows
 * (rutavendet), working through the unit of work passed to the constructor. Each generation call
 * first runs RemoveRutaVenProgramacion for the detail from fechaDesde, then
 * GenerateProgramacionInternal expands the detail's one-off, daily, weekly or monthly rule into
 * one schedule row per occurrence and adds each to the schedule repository. The list overloads
 * process details one at a time, awaiting each, in list order. RemoveRutaVenProgramacion refuses
 * to delete schedule rows linked to route tracking (seguimientoruta), and refuses
 * non-administrators whenever matching schedule rows exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.Core.Extensions;
using ERP.Core.Exceptions;
using ERP.Entities;
using ERP.Entities.Results.Sales.Route;
using ERP.Constants;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using static ERP.Constants.FrecuenciaVisita;
using static ERP.Constants.TipoProgramacionVisita;
using Day = Dates.Recurring.Day;
using Ordinal = Dates.Recurring.Ordinal;

namespace ERP.Core
{
    public class SalesRouteManager
    {
        /// <summary>
        /// Set from UoW.DC in the constructor; used for the schedule-to-tracking joins and for the
        /// current user's administrator and database-owner flags.
        /// </summary>
        private ERPContext DC { get; set; }
        public UnitOfWorkEF UoW { get; set; }

        public SalesRouteManager(UnitOfWorkEF UoW)
        {
            this.UoW = UoW;
            DC = UoW.DC;
        }

        /// <summary>
        /// Adds schedule rows for one detail, copying the detail's orden onto each row and never
        /// adding a row dated before fechaDesde; for recurring rules it stops at the earlier of the
        /// detail's fechafin and FechaUltimoDia of fechaDesde.
        /// </summary>
        private void GenerateProgramacionInternal(rutavendet currentRutaVentDet, DateTime fechaDesde)
        {
            // Drops the time of day so occurrences and the fechaDesde comparisons work on whole
            // dates.
            DateTime dtStarting = new DateTime(currentRutaVentDet.fechainicio.Year, currentRutaVentDet.fechainicio.Month, currentRutaVentDet.fechainicio.Day);

            if (currentRutaVentDet.tipoprogramacion == TipoProgramacionVisita.UnaVez.Codigo)
            {
                var currentRutaVenProg = new rutavenprogramacion
                {
                    rutavendet = currentRutaVentDet,
                    fechainicio = dtStarting,
                    fechafin = dtStarting,
                    orden = currentRutaVentDet.orden
                };

                // A one-off visit dated before fechaDesde produces no row; for example a start of
                // the 3rd with fechaDesde on the 10th adds nothing.
                if (currentRutaVenProg.fechainicio < fechaDesde)
                {
                    return;
                }

                UoW.RutaVenProgramacionRepo.Add(currentRutaVenProg);
            }
            else
            {
                // The detail's own end date wins when it comes first, so no row is generated past
                // the detail's validity.
                var dtEnding = fechaDesde.FechaUltimoDia();
                if (currentRutaVentDet.fechafin < dtEnding)
                    dtEnding = currentRutaVentDet.fechafin;

                // cada is the step between occurrences in the unit picked below, e.g. cada 2 with
                // weekly frequency means every other week.
                var recurrenceParse = Dates.Recurring.Recurs.Starting(dtStarting).Every(currentRutaVentDet.cada);
                Dates.Recurring.Type.IRecurring recurrence = null;

                if (currentRutaVentDet.frecuencia == Diario.Codigo)
                {
                    recurrence = recurrenceParse.Days().Ending(dtEnding).Build();
                }
                else if (currentRutaVentDet.frecuencia == Semanal.Codigo)
                {
                    // Monday is only a placeholder: the first flagged day replaces it and later
                    // flagged days are OR-ed in, so with only mie and vie set the mask is
                    // Wednesday|Friday.
                    Day weekDays = Day.Monday;

                    bool weekDaysSwitch = false;

                    if (currentRutaVentDet.lun)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Monday;
                        else weekDays |= Day.Monday;

                        weekDaysSwitch = true;
                    }

                    if (currentRutaVentDet.mar)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Tuesday;
                        else weekDays |= Day.Tuesday;

                        weekDaysSwitch = true;
                    }

                    if (currentRutaVentDet.mie)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Wednesday;
                        else weekDays |= Day.Wednesday;

                        weekDaysSwitch = true;
                    }

                    if (currentRutaVentDet.jue)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Thursday;
                        else weekDays |= Day.Thursday;

                        weekDaysSwitch = true;
                    }

                    if (currentRutaVentDet.vie)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Friday;
                        else weekDays |= Day.Friday;

                        weekDaysSwitch = true;
                    }

                    if (currentRutaVentDet.sab)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Saturday;
                        else weekDays |= Day.Saturday;

                        weekDaysSwitch = true;
                    }

                    if (currentRutaVentDet.dom)
                    {
                        if (!weekDaysSwitch) weekDays = Day.Sunday;
                        else weekDays |= Day.Sunday;

                        weekDaysSwitch = true;
                    }

                    // With no weekday flags set, recurrence stays null and this detail gets no
                    // rows.
                    if (weekDaysSwitch)
                        recurrence = recurrenceParse.Weeks().Ending(dtEnding).FirstDayOfWeek(DayOfWeek.Monday).OnDays(weekDays).Ending(dtEnding).Build();
                }
                else if (currentRutaVentDet.frecuencia == Mensual.Codigo)
                {
                    // First is kept if semana matches none of the cases below.
                    Ordinal ordinal = Ordinal.First;

                    var monthDays = recurrenceParse.Months().Ending(dtEnding);

                    var semanaDelMes = (SemanaDelMes)currentRutaVentDet.semana;
                    switch (semanaDelMes)
                    {
                        case SemanaDelMes.Primer:
                            ordinal = Ordinal.First;
                            break;
                        case SemanaDelMes.Segundo:
                            ordinal = Ordinal.Second;
                            break;
                        case SemanaDelMes.Tercero:
                            ordinal = Ordinal.Third;
                            break;
                        case SemanaDelMes.Cuarto:
                            ordinal = Ordinal.Fourth;
                            break;
                        case SemanaDelMes.Ultimo:
                            // Ultimo (last) is mapped to the fifth ordinal week.
                            ordinal = Ordinal.Fifth;
                            break;
                    }

                    // When semana is the enum's zero value, the visit is tied to a calendar day of
                    // the month (diames) instead of an ordinal week.
                    if (semanaDelMes == default(SemanaDelMes))
                    {
                        monthDays = monthDays.OnDay(currentRutaVentDet.diames);
                    }
                    else
                    {
                        monthDays = monthDays.OnOrdinalWeek(ordinal);

                        var frecuenciaDiaSemana = (FrecuenciaDiaSemana)(int)currentRutaVentDet.diasemana;
                        // When no weekday is defined, only the ordinal week is set on the rule.
                        if (frecuenciaDiaSemana != FrecuenciaDiaSemana.NoDefinido)
                        {
                            // Sunday is kept if diasemana matches none of the cases below.
                            var dayOfWeek = DayOfWeek.Sunday;

                            switch (frecuenciaDiaSemana)
                            {
                                case FrecuenciaDiaSemana.Lunes:
                                    dayOfWeek = DayOfWeek.Monday;
                                    break;
                                case FrecuenciaDiaSemana.Martes:
                                    dayOfWeek = DayOfWeek.Tuesday;
                                    break;
                                case FrecuenciaDiaSemana.Miercoles:
                                    dayOfWeek = DayOfWeek.Wednesday;
                                    break;
                                case FrecuenciaDiaSemana.Jueves:
                                    dayOfWeek = DayOfWeek.Thursday;
                                    break;
                                case FrecuenciaDiaSemana.Viernes:
                                    dayOfWeek = DayOfWeek.Friday;
                                    break;
                                case FrecuenciaDiaSemana.Sabado:
                                    dayOfWeek = DayOfWeek.Saturday;
                                    break;
                                case FrecuenciaDiaSemana.Domingo:
                                    dayOfWeek = DayOfWeek.Sunday;
                                    break;
                            }

                            monthDays = monthDays.OnDay(dayOfWeek);
                        }
                    }

                    recurrence = monthDays.Build();
                }

                // recurrence is null when frecuencia matches none of the three codes or a weekly
                // rule has no days, and then nothing is added.
                if (recurrence != null)
                {
                    // Asking from the day before fechaDesde lets an occurrence falling on
                    // fechaDesde itself be included.
                    var next = recurrence.Next(fechaDesde.AddDays(-1));
                    while (next.HasValue)
                    {
                        var currentRutaVenProg = new rutavenprogramacion
                        {
                            rutavendet = currentRutaVentDet,
                            fechainicio = next.Value,
                            fechafin = next.Value,
                            orden = currentRutaVentDet.orden
                        };

                        // Stops the whole detail at the first occurrence earlier than fechaDesde
                        // rather than skipping it.
                        if (currentRutaVenProg.fechainicio < fechaDesde)
                        {
                            return;
                        }
                        
                        UoW.RutaVenProgramacionRepo.Add(currentRutaVenProg);

                        // Each step asks for the occurrence after the previous one; the loop ends
                        // when the rule yields no further value.
                        next = recurrence.Next(next.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Clears this detail's schedule from fechaDesde and then regenerates it; if the removal
        /// throws, nothing is generated.
        /// </summary>
        public async Task GenerateProgramacionByRutaVenDet(rutavendet currentRutaVentDet, DateTime fechaDesde, DateTime? fechaHasta)
        {
            await RemoveRutaVenProgramacion(currentRutaVentDet.id, fechaDesde);

            GenerateProgramacionInternal(currentRutaVentDet, fechaDesde);
        }

        public async Task GenerateProgramacionByRutaVen(List<rutaven> rutasVentas, DateTime fechaDesde, DateTime? fechaHasta)
        {
            // Detaches tracked detail entities before reloading them with the query below.
            UoW.RutaVenDetRepo.DetachEntries();

            var rutavenIds = rutasVentas.Select(t => t.id).ToList();
            // Keeps only details of the given routes still valid on or after fechaDesde.
            var rutasVenDets = UoW.RutaVenDetRepo.GetQuery(t => rutavenIds.Contains(t.rutavenID) && t.fechafin >= fechaDesde).ToList();
            // Runs in memory after ToList: keeps details whose start date, passed through
            // FechaConPrimerDia, is not after fechaDesde, then orders by orden so rows are
            // generated in route order.
            rutasVenDets = rutasVenDets.Where(r => r.fechainicio.Date.FechaConPrimerDia() <= fechaDesde).OrderBy(t => t.orden).ToList();

            // Passes false because entries were already detached above.
            await GenerateProgramacionByRutaVenDet(rutasVenDets, fechaDesde, false);
        }

        /// <summary>
        /// Details are regenerated sequentially, each with FechaUltimoDia of fechaDesde as its
        /// upper date; a ValidationException on one detail stops the remaining ones.
        /// </summary>
        public async Task GenerateProgramacionByRutaVenDet(List<rutavendet> rutasVenDets, DateTime fechaDesde, bool detachEntries = true)
        {
            if (detachEntries)
                UoW.RutaVenDetRepo.DetachEntries();

            foreach (var t in rutasVenDets)
            {
                await GenerateProgramacionByRutaVenDet(t, fechaDesde, fechaDesde.FechaUltimoDia());
            }
        }

        /// <summary>
        /// Deletes the detail's schedule from its own start date, then the detail row itself;
        /// schedule rows are removed before the detail they reference.
        /// </summary>
        public async Task RemoveRutaVenDetWithProgramacion(RutaVenDetResult rutaVenDetResultToDelete)
        {
            await RemoveRutaVenProgramacion(rutaVenDetResultToDelete.id, rutaVenDetResultToDelete.fechainicio);
            // Also calls the two-argument RemoveByRutaVenDet, which, unlike the previous call,
            // receives no upper date.
            await UoW.RutaVenProgramacionRepo.RemoveByRutaVenDet(rutaVenDetResultToDelete.id, rutaVenDetResultToDelete.fechainicio);

            await UoW.RutaVenDetRepo.RemoveByID(rutaVenDetResultToDelete.id);
        }

        /// <summary>
        /// Validates, then deletes a detail's schedule rows from fechaDesde up to FechaUltimoDia of
        /// fechaDesde.
        /// </summary>
        public async Task RemoveRutaVenProgramacion(int rutaVenDetID, DateTime fechaDesde)
        {
            // True if any schedule row of this detail dated on or after fechaDesde has at least
            // one tracking record joined to it.
            var rutaVenProgramacionExistsWithSeguimientoRuta = (from rvpr in DC.rutavenprogramacion
                                                                join seguirut in DC.seguimientoruta
                                                                on rvpr.id equals seguirut.rutavenprogramacionID
                                                                select new { rvpr, seguirut }).Any(t => t.rvpr.rutavendetID == rutaVenDetID && t.rvpr.fechainicio >= fechaDesde);
            if (rutaVenProgramacionExistsWithSeguimientoRuta)
            {
                throw new ValidationException("No se puede eliminar esta programación porque ya se generó una programación basada en este registro y está asociada a un seguimiento de ruta");
            }

            // Any user may proceed when no schedule rows exist from fechaDesde; otherwise only
            // administrators or database owners pass.
            var rutaVenProgramacionExists = UoW.RutaVenProgramacionRepo.GetQuery().Any(t => t.rutavendetID == rutaVenDetID && t.fechainicio >= fechaDesde);
            if (rutaVenProgramacionExists && !(DC.CurrentUserIsAdministrator || DC.CurrentUserIsDbOwner))
            {
                throw new ValidationException("Se encontró una programación asociada a este registro y usted no es un usuario Administrador");
            }

            await UoW.RutaVenProgramacionRepo.RemoveByRutaVenDet(rutaVenDetID, fechaDesde, fechaDesde.FechaUltimoDia());
        }

        /// <summary>
        /// Deletes each listed detail with its schedule; at the first detail whose schedule has
        /// tracking, it stops and returns that schedule row's tracking records, leaving earlier
        /// details already deleted and later ones untouched.
        /// </summary>
        public async Task<List<seguimientoruta>> RemoveAllRutaVenDetWithProgramacion(List<RutaVenDetResult> listRutaVenDet)
        {
            foreach (var reg in listRutaVenDet)
            {
                // Unlike RemoveRutaVenProgramacion, this check covers every schedule row of the
                // detail regardless of date, and no administrator check is made.
                var rutaVenProgramacionWithSeguimiento = (from rvpr in DC.rutavenprogramacion
                                                          join seguirut in DC.seguimientoruta
                                                          on rvpr.id equals seguirut.rutavenprogramacionID
                                                          where rvpr.rutavendetID == reg.id
                                                          select rvpr).ToList();

                if (rutaVenProgramacionWithSeguimiento != null && rutaVenProgramacionWithSeguimiento.Count() > 0)
                {
                    return rutaVenProgramacionWithSeguimiento.FirstOrDefault().seguimientorutas.ToList();
                }
                else
                {
                    // Schedule rows are removed before the detail row that they belong to.
                    await UoW.RutaVenProgramacionRepo.RemoveByRutaVenDet(reg.id, reg.fechainicio);
                    await UoW.RutaVenDetRepo.RemoveByID(reg.id);
                }
            }
            // null means every listed detail was deleted.
            return null;
        }
    }
}
