using System.Windows;
using ERP.Database;
using ERP.Domain;
using System.ComponentModel.DataAnnotations;
using ERP.Core.Converters;
using System.Net.Http;
using System.Data.Entity;
using ERP.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using FluentValidation.Results;
using System.Linq.Expressions;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Database.Helpers;
using ERP.Domain.Helpers;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
    }
}
