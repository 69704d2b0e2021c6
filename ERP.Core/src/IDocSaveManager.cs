/*
 * Declares a single asynchronous document save that takes a flag for whether the document is new,
 * plus optional settings whose defaults apply when callers omit them.
 */
using ERP.Constants;
using ERP.Core.DatosExtra;
using ERP.Core.Exceptions;
using ERP.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core;

public interface IDocSaveManager
{
    Task<bool> SaveDocumentAsync(bool EsNuevoDoc, TipoConsecNuevoDoc TipoConsec = TipoConsecNuevoDoc.ForzarCauto, bool ValidarExistLock = true,
                                 bool NoVerificarCaja = false, List<proceso> procesos = null,
                                 ConfiguracionComandoSQL TaskCommandParameter = null, bool crearProcesoDesdeCajaDesconectada = false,
                                 logtransac logtranAdded = null, bool eliminarContratosNomina = false);
}
