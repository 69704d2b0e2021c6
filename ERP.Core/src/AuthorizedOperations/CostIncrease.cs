using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.AuthorizedOperations
{
    /// <summary>
    /// Payload for tipooperacion 1; it is serialized to JSON into solicitud.operacion and read back
    /// when the request is handled.
    /// </summary>
    public class CostIncreaseData : AuthorizedOperationData
    {
        public int ProvartDetalleID { get; set; }
        public string ArticleID { get; set; }
        public string SupplierID { get; set; }

        public decimal CurrentCostValue { get; set; }
        public decimal NewCostValue { get; set; }

        public override AuthorizedOperation CreateOperation(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud)
        {
            return new CostIncrease(uow, solicitud, this);
        }
    }

    /// <summary>
    /// Clase usada para manejar las solicitudes de autorizaciones para cambios en el costo de compra de articulos
    /// </summary>
    public class CostIncrease : AuthorizedOperation
    {
        private CostIncreaseData _data;

        /// <summary>
        /// Constructor usado a la hora de manejar la solicitud de autorizacion
        /// </summary>
        public CostIncrease(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud, AuthorizedOperationData data = null) : base(uow, solicitud)
        {
            // The cast throws if the stored JSON does not produce a CostIncreaseData.
            _data = (CostIncreaseData)baseData;
        }

        /// <summary>
        /// Constructor usado a la hora de crear una nueva solicitud de autorizacion para cambiar el valor del costo
        /// </summary>
        public CostIncrease(UnitOfWorkEF uow, string usuariosolicita, AuthorizedOperationData data = null) : base(uow, usuariosolicita, data)
        {
            _data = (CostIncreaseData)baseData;
            // Type code 1 marks cost-change requests for this class.
            solicitud.tipooperacion = 1;
        }

        /// <summary>
        /// Representación de los datos necesarios para ejecutar la operación
        /// </summary>
        public CostIncreaseData Data { get { return _data; } }

        /// <summary>
        /// Metodo heredado que retorna una instancia de la clase CostIncreaseData que es usada para almacenar la solicitud de cambio en el costo de compra
        /// </summary>
        public override AuthorizedOperationData CreateData()
        {
            return new CostIncreaseData();
        }

        /// <summary>
        /// Metodo que se encarga de ejecutar el cambio en la tabla ProvartDetalle sobre el precio especificado
        /// </summary>
        public override async Task<bool> Execute()
        {
            // GetById returning null for an unknown ProvartDetalleID makes this line throw, and
            // the transaction in ExecuteAndConfirm is then not committed.
            UOW.ProvArtDetalleRepo.GetById(Data.ProvartDetalleID).vrcosto = Data.NewCostValue;
            await UOW.SaveAndRefreshChangesAsync();
            return true;
        }

        /// <summary>
        /// Metodo usado para verificar si ya se solicitó o si ya existe una autorización que se encuentre pendiente
        /// </summary>
        /// <exception cref="System.ApplicationException"></exception>
        public static async Task RequestedForApproval(int provartdetalleID, UnitOfWorkEF UOW)
        {
            //Tomando los registros que se encuentren pendientes de aprobacion
            var Requests = await UOW.solicitudaprobacionoperacionRepo
                                        .GetQuery().Where(t => t.estado == (short)RequestApprovalOperationStatus.Requested)
                                        .Select(t=>new { t.id, t.estado,  t.operacion })
                                        .ToListAsync();
            // Every pending request of every type is loaded and parsed, since this query does not
            // filter on tipooperacion.
            foreach(var record in Requests)    
            {
                //Verificando que exista la propiedad necesaria en la tabla para la transaccion
                AuthorizedOperationData data = AuthorizedOperationData.CreateData(record.operacion);
                // Only CostIncreaseData payloads for the same ProvartDetalleID count as
                // duplicates; payloads that parse to null are skipped.
                if (data != null && data is CostIncreaseData && ((CostIncreaseData)data).ProvartDetalleID == provartdetalleID)
                {
                    throw new System.ApplicationException("Ya realizó una solicitud para realizar un cambio sobre este registro y está en espera de ser aprobada");
                }
            }
        }
    }
}
