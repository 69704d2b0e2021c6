/*
 * Plain data holder that groups a supplier, an order string, a product and a list of cost centers,
 * with no logic of its own.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Services;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace ERP.Core.ViewModels {
    public class CostCentersSelectorItem
    {
        
        public ERP.Database.Supplier Supplier { get; set; }
        public string Order { get; set; }
        public ERP.Database.Product Product { get; set; }
        
        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<ERP.Database.CostCenter> CostCenters{ get; set; }
    }

}
