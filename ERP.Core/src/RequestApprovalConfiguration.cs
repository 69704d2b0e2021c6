/*
 * Base types for request approval configurations: an entity row plus a data object listing who may
 * approve an operation. Constructing a configuration adds a new solicitudaprobacionconfiguracion
 * to the unit of work straight away. RequestApprovalConfigurationHelper turns stored JSON into the
 * data object for an operation type.
 */
using ERP.DAL;
using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Collections.Generic;
using Fennetix.Common.Serialization;
using ERP.Constants;

namespace ERP.Core
{
    public abstract class RequestApprovalConfiguration
    {
        protected UnitOfWorkEF UOW;
        protected solicitudaprobacionconfiguracion SolicitudAprobacionConfiguracion;
        protected RequestApprovalConfigurationData ConfigurationData;

        /// <summary>
        /// CreateConfigurationData is called from this base constructor, so an override runs before
        /// the derived constructor body and cannot rely on fields that body sets. The entity is
        /// added but not saved; committing is left to whoever calls Save on the UOW.
        /// </summary>
        public RequestApprovalConfiguration(UnitOfWorkEF uow, RequestApprovalConfigurationData data = null)
        {
            UOW = uow;
            SolicitudAprobacionConfiguracion = new solicitudaprobacionconfiguracion();
            ConfigurationData = data ?? CreateConfigurationData();
            UOW.solicitudaprobacionconfiguracionRepo.Add(SolicitudAprobacionConfiguracion);
        }

        public abstract RequestApprovalConfigurationData CreateConfigurationData();
    }

    public abstract class RequestApprovalConfigurationData
    {
        /// <summary>
        /// Lista de IDS de los usuarios, que individualmente, podrán autorizar una operación sin importar si se cumplan las condiciones de uno o varios niveles
        /// </summary>
        public List<string> UsersCanAuthorizeTheOperation { get; set; }
        public ApprovalRequestOperationType OperationType { get; set; }
    }

    public class RequestApprovalConfigurationHelper
    {
        /// <summary>
        /// Only CostIncrease is handled; any other type throws NotImplementedException naming the
        /// enum value.
        /// </summary>
        public static CostIncreaseApprovalConfigurationData GetConfigurationData(string configurationData, ApprovalRequestOperationType OperationType) 
        {
            if(OperationType == ApprovalRequestOperationType.CostIncrease)
            {
                return JsonSerialization.Deserialize<CostIncreaseApprovalConfigurationData>(
                    configurationData);
            }

            throw new NotImplementedException("No hubo una configuracion de operación para el tipo '" + Enum.GetName(typeof(ApprovalRequestOperationType), OperationType) + "'");
        }
        public static RequestApprovalConfiguration NewRequestApprovalConfiguration(RequestApprovalConfiguration configurationData)
        {

            return null;
        }

    }
}
