using ERP.DAL.Repositories;
using ERP.Entities;
using System.Threading.Tasks;
using ERP.Constants;
using ERP.Core.Exceptions;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace ERP.Core.AuthorizedOperations
{
    /// <summary>
    /// Clase auxiliar usada para salvar los datos necesarios para modificar el costo de compra de un producto en la tabla ItArt y los pedidos de compra que se encuentren en estado no enviado
    /// </summary>
    public class IncreasePurchaseItemCostData : AuthorizedOperationData
    {
        /// <summary>
        /// Propiedad que almacena el id del articulo el cual se le va a hacer el cambio en el costo de compra
        /// </summary>
        public int ItartID { get; set; }
        /// <summary>
        /// Propiedad que almacena el codigo del articulo en caso que el ID del articulo no se pueda utilizar para la operacion
        /// </summary>
        public string ArticleID { get; set; }
        /// <summary>
        /// Propiedad que almacena el costo de compra actual, usualmente son campos enviados como solo lectura
        /// </summary>
        public decimal CurrentCostValue { get; set; }
        /// <summary>
        /// Propiedad que almacena el nuevo costo de compra
        /// </summary>
        public decimal NewCostValue { get; set; }

        /// <summary>
        /// Payload for tipooperacion 2, built from the stored JSON when a request is handled.
        /// </summary>
        public override AuthorizedOperation CreateOperation(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud)
        {
            return new IncreasePurchaseItemCost(uow, solicitud, this);
        }
    }

    /// <summary>
    /// Representación y auxiliar de una solicitud de autorización para cambiar/modificar el costo de compra de un producto en la tabla ItArt y los pedidos de compra que se encuentren en estado no enviado
    /// </summary>
    public class IncreasePurchaseItemCost : AuthorizedOperation
    {
        private IncreasePurchaseItemCostData _data;
        /// <summary>
        /// Constructor auxiliar usado al momento de manejar una solicitud de autorización
        /// </summary>
        /// <param name="uow">Unidad de trabajo usado para acceder a la base de datos</param>
        /// <param name="solicitud">Objeto con información de la solicitud de autorización y de la operación a ejecutar</param>
        /// <param name="data">DataObject con la información de la operación a ejecutar</param>
        public IncreasePurchaseItemCost(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud, AuthorizedOperationData data = null) : base(uow, solicitud)
        {
            // The cast throws if the stored JSON does not produce an IncreasePurchaseItemCostData.
            _data = (IncreasePurchaseItemCostData)baseData;
        }
        /// <summary>
        /// Constructor usada al momento de crear una solicitud de autorizacion
        /// </summary>
        public IncreasePurchaseItemCost(UnitOfWorkEF UoW, string usuariosolicita, AuthorizedOperationData  data = null) : base(UoW, usuariosolicita, data)
        {
            _data = (IncreasePurchaseItemCostData)baseData;
            // Type code 2 marks requests for this class, and the duplicate check below filters on
            // it.
            solicitud.tipooperacion = 2;
        }

        /// <summary>
        /// Representación de los datos necesarios para ejecutar la operación
        /// </summary>
        public IncreasePurchaseItemCostData Data { get { return _data; } }

        public override AuthorizedOperationData  CreateData()
        {
            return new IncreasePurchaseItemCostData();
        }

        /// <summary>
        /// This only saves changes already pending in the unit of work; it makes no change of its
        /// own from Data.
        /// </summary>
        public override async Task<bool> Execute()
        {
            await UOW.SaveAndRefreshChangesAsync();
            return true;
        }

        /// <summary>
        /// Metodo usado para verificar si ya se solicitó o si ya existe una autorización que se encuentre pendiente
        /// </summary>
        /// <exception cref="ValidationException"></exception>
        public static async Task<bool> VerifyIfRequestAuthorizationAlreadyExists(int itartID, UnitOfWorkEF uow)
        {
            //Tomando los registros que se encuentren pendientes de aprobacion
            var Requests = await uow.solicitudaprobacionoperacionRepo
                                        .GetQuery().Where(t => t.tipooperacion == 2 && t.estado == (short)RequestApprovalOperationStatus.Requested)
                                        .Select(t => new { t.id, t.estado, t.operacion })
                                        .ToListAsync();
            foreach (var record in Requests)
            {
                //Verificando que exista la propiedad necesaria en la tabla para la transaccion
                AuthorizedOperationData data = AuthorizedOperationData.CreateData(record.operacion);
                // A pending request with the same ItartID blocks a new one; payloads that parse to
                // null are skipped.
                if (data != null && data is IncreasePurchaseItemCostData && ((IncreasePurchaseItemCostData)data).ItartID == itartID)
                {
                    throw new ValidationException($"Ya realizó una solicitud para realizar un cambio sobre este registro {itartID} y está en espera de ser aprobada", null);
                }
            }
            // The method only returns true or throws, never false.
            return true;
        }
    }            
}
