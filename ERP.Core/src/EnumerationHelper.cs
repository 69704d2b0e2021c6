/*
 * Rebuilds the enumeracion lookup table from the enums and code collections defined in code, so
 * the database mirrors the values the application uses. The one method runs three steps in a fixed
 * order: it removes every existing row through the unit of work's repository, queues one new row
 * per dictionary entry or collection item, and saves them all with a single bulk save at the end.
 * Each row is keyed by its tipoenum (the source type's name) together with idenum and idtexto, so
 * values from different enums can share a number without clashing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ERP.Constants;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Lic;

namespace ERP.Core
{
    public class EnumerationHelper
    {
        /// <summary>
        /// Takes the caller's context instead of creating one, so the caller owns its lifetime; the
        /// unit of work built on it is used only inside this call.
        /// </summary>
        public static async Task UpdateEnumerationTableInDatabase(ERPContext OC)
        {
            var UoW = UnitOfWorkEFFactory.Create(OC);

            // The delete is awaited before any row is added, so the adds that follow can't be
            // swept up by it and the table ends up holding exactly the current set of values.
            await UoW.enumeracionRepo.DeleteAsync();

            // Each dictionary pairs an enum member with its description. For a member named X with
            // value 3, the row gets idenum 3, idtexto "X" and the description as descripcion.
            foreach (var item in ConstantsHelper.GetDiccionario<EstadoDocumento>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(EstadoDocumento).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<RequestApprovalOperationStatus>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(RequestApprovalOperationStatus).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<TipoCuentaEnum>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(TipoCuentaEnum).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<ClaseMeta>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(ClaseMeta).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<DimensionMeta>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(DimensionMeta).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<TipoNotificacionFacturaElectronica>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(TipoNotificacionFacturaElectronica).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            // The two licensing enums are written with their namespace, but tipoenum still takes
            // only the short type name, so their rows are keyed by that bare name like all the
            // others.
            foreach (var item in ConstantsHelper.GetDiccionario<ERP.Lic.Modules>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(ERP.Lic.Modules).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<ERP.Lic.Applications>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(ERP.Lic.Applications).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<ERP.Constants.TipoServicioTransporte>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(TipoServicioTransporte).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<ERP.Constants.TipoEmpaqueTransporte>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(TipoEmpaqueTransporte).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            // These items are code/name pairs with no numeric value, so idenum is left unset and
            // rows are told apart by idtexto; tipoenum is the collection class's name, not the
            // item type's.
            foreach (ClaseComprobante item in ClasesComprobante.Coleccion)
            {
                var enumeration = new enumeracion
                {
                    idtexto = item.Codigo,
                    descripcion = item.Nombre,
                    tipoenum = typeof(ClasesComprobante).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<ClaseRetecodigo>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(ClaseRetecodigo).Name

                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            foreach (var item in ConstantsHelper.GetDiccionario<SubclaseRetecodigo>().ToList())
            {
                var enumeration = new enumeracion
                {
                    idenum = (int)item.Key,
                    idtexto = item.Key.ToString(),
                    descripcion = item.Value,
                    tipoenum = typeof(SubclaseRetecodigo).Name

                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            // Works the same way as the voucher-class loop: only the code and name are stored, and
            // tipoenum is the collection class's name.
            foreach (CodNom item in SubClaseConceptoNomina.Coleccion)
            {
                var enumeration = new enumeracion
                {
                    idtexto = item.Codigo,
                    descripcion = item.Nombre,
                    tipoenum = typeof(SubClaseConceptoNomina).Name
                };
                UoW.enumeracionRepo.Add(enumeration);
            }

            // Nothing is written while rows are being added; this one bulk save sends every queued
            // insert at once.
            await UoW.BulkSaveChangesAsync(false);
        }
    }
}
