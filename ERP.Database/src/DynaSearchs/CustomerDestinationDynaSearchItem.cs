/*
 * Represents one customer destination search row from DYNASEARCH_CustomersDestinations. It links a
 * destination to its customer and an optional deposit. FullName builds a display string from the
 * name, address, city and province fields on each read.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class CustomerDestinationDynaSearchItem : BaseDynaSearchItem
    {
        #region Properties

        public override int Id { get; set; }
        public int? CustomerDepositId { get; set; }
        public int DestinationId { get; set; }
        public int CustomerId { get; set; }
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string CityName { get; set; }
        public string Cap { get; set; }
        public string Address { get; set; }
        public string ProvinceCode { get; set; }
        public string TransportAreaCode { get; set; }
        public string TransportAreaDescription { get; set; }
        public Boolean IsActive { get; set; }
        public Boolean IsDefault { get; set; }
        public int SalesAgentId { get; set; }
        public int SalesAgent2Id { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }

        /// <summary>
        /// Computed on every get and never stored or notified. Example: Name1 "Acme", Address "Via
        /// Roma 1", CityName "Milano" and ProvinceCode "MI" give "Acme - Via Roma 1, Milano (MI)".
        /// A null Name1 or Address concatenates as empty text.
        /// </summary>
        public string FullName
        {
            get
            {
                String fullName = Name1 + " - " + Address;

                if (CityName != null)
                {
                    fullName = fullName + ", " + CityName;

                    // The province is appended only inside the city check, so when CityName is
                    // null, any ProvinceCode is ignored.
                    if (ProvinceCode != null)
                        fullName = fullName + " (" + ProvinceCode + ")";
                }

                return fullName;
            }
        }

        #endregion
    }
}
