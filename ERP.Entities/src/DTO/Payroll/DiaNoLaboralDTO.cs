/*
 * A non-working day with its date and description, where año and mes are separate fields that
 * nothing here derives from fecha.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class DiaNoLaboralDTO : BindableBase
    {
        public int id {  get; set; }

        public DateTime fecha { get; set; }

        public string descripcion { get; set; }

        public int año { get; set; }

        public string mes { get; set; }

    }
}
