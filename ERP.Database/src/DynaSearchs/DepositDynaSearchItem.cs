/*
 * Holds one deposit search row for DYNASEARCH_Deposits with its address data. It turns
 * DepositTypeResourceKey into a localized type name through the resource manager.
 */
using Infralution.Localization.Wpf.Properties;
using System;
using System.Text;

namespace ERP.Database.DynaSearchs
{
    public class DepositDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public Nullable<int> DepositTypeId { get; set; }
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string Description { get; set; }
        public string DepositTypeResourceKey { get; set; }
        /// <summary>
        /// Has no null guard, unlike the color names in PurchaseQualityDynaSearchItem, so
        /// DepositTypeResourceKey must be set before this is read.
        /// </summary>
        public string DepositTypeName => Resources.ResourceManager.GetString(DepositTypeResourceKey);
        public string Address { get; set; }
        public string Cap { get; set; }
        public string CityName { get; set; }

    }
}
