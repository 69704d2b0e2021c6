/*
 * Record status; Active is zero, so a default value reads Active.
 */
namespace ERP.Core.Models.Entities;

public enum ErpRecordStatus
{
    Active = 0,
    Inactive = 1
}
