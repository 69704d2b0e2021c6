using Fennetix.Common.Serialization;
using ERP.DAL.Repositories;
using ERP.Entities;
using System;

namespace ERP.Core.AuthorizedOperations
{
    /// <summary>
    /// Representa el contrato con los distintos tipos de datos que pueden ser registrados 
    /// en una solicitud de aprobación para indicar la operación
    /// que se va a ejecutar luego de que la solicitud sea aprobada.
    /// </summary>
    public abstract class AuthorizedOperationData
    {
        public AuthorizedOperationData()
        {
            // The runtime type name is saved in DataName, so the JSON carries the discriminator
            // CreateData reads.
            DataName = GetType().Name;
        }

        /// <summary>
        /// Nombre de la clase derivada de esta clase.
        /// </summary>
        public string DataName { get; }

        /// <summary>
        /// Crea un objeto aprobable en base a la información registrada en la solicitud de aprobación.
        /// </summary>
        /// <param name="uow"></param>
        /// <param name="solicitud"></param>
        /// <returns></returns>
        public abstract AuthorizedOperation CreateOperation(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud);

        /// <summary>
        /// Crea un objeto a partir de la operación serializada en un json.
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public static AuthorizedOperationData CreateData(string operation)
        {
            // Reads only the DataName token, then picks the concrete type to deserialize into.
            string dataName = JsonSerialization.GetTokenAsString(operation, nameof(DataName));
            return CreateData(operation, dataName);
        }

        /// <summary>
        /// Crea un objeto a partir de la operación serializada y el nombre del tipo de datos que la representa.
        /// </summary>
        /// <param name="operationData"></param>
        /// <param name="operationDataName"></param>
        /// <returns></returns>
        public static AuthorizedOperationData CreateData(string operationData, string operationDataName)
        {
            // Only the names listed here are supported. A new subclass must be added, or it throws
            // NotImplementedException.
            if(operationDataName == nameof(CostIncreaseData))
            {
                return JsonSerialization.Deserialize<CostIncreaseData>(operationData);
            }
            else if (operationDataName == nameof(IncreasePurchaseItemCostData))
            {
                return JsonSerialization.Deserialize<IncreasePurchaseItemCostData>(operationData);
            }

            throw new NotImplementedException("No hubo una operación coincidente con el nombre '" + operationDataName + "'");
        }

    }
}
