/*
 * Approval data for cost increases: it fixes the operation type, adds document type ids, and
 * starts both id lists empty rather than null.
 */
using ERP.DAL.Repositories;
using ERP.Entities;
using System.Collections.Generic;
using Fennetix.Common.Serialization;
using ERP.Constants;

namespace ERP.Core
{
    public class CostIncreaseApprovalConfigurationData : RequestApprovalConfigurationData
    {
        public List<string> TipodocIDs { get; set; } 

        public CostIncreaseApprovalConfigurationData()
        {
            OperationType = ApprovalRequestOperationType.CostIncrease;
            UsersCanAuthorizeTheOperation = new List<string>();
            TipodocIDs = new List<string>();
        }
    }
}
