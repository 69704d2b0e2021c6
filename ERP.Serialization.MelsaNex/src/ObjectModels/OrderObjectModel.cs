/*
 * Holds an order header: two customer references, document number and date, customer reference
 * data, a type, and two lists of rows. The constructor creates both row lists so callers can add
 * rows without a null check. Each row type can point back here through its order property.
 */
using System;
using System.Collections.Generic;
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class OrderObjectModel : IObjectModel
    {


        #region Constructors

        public OrderObjectModel()
        {
            // Starting with empty lists means a new order iterates as zero rows. The setters are
            // public, though, so a caller can still replace either list with null.
            productionOrderRows = new List<ProductionOrderRowObjectModel>();
	        salesOrderRows = new List<SalesOrderRowObjectModel>();
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public bool isLocked { get; set; }
        public CustomerObjectModel customer { get; set; }
        public CustomerObjectModel invoiceCustomer { get; set; }
        public string documentNumber { get; set; }
        public DateTime date { get; set; }
        public string customerReference { get; set; }
        public int? customerReferenceRow { get; set; }
        public DateTime? customerReferenceDate { get; set; }
        public ComboBoxItemObjectModel type { get; set; }
        public List<ProductionOrderRowObjectModel> productionOrderRows { get; set; }
	    public List<SalesOrderRowObjectModel> salesOrderRows { get; set; }
        #endregion Properties
    }

}
