using System.Windows;
using ERP.Database;
using ERP.Domain;
using static ERP.Core.General;
using static ERP.Domain.General;
using static ERP.Domain.Dictionaries;
using ERP.Core.Enums;
using System.ComponentModel.DataAnnotations;
using ERP.Core.Converters;
using ERP.Core.MainServices;
using System.Net.Http;
using ERP.Database.Context;
using System.Data.Entity;
using ERP.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using FluentValidation.Results;
using System.Linq.Expressions;
using ERP.Core.Enums.Reporting;
using ERP.Core.Helpers.OCR;
using ERP.Domain.AbstractClass;
using CrystalDecisions.CrystalReports.Engine;
using static ERP.Domain.Attributes.HeaderAttributes;
using static ERP.Core.Enums.Reporting.ReportingEnums;
using ERP.Domain.Attributes;
using ERP.Database.Helpers;
using Microsoft.Xaml.Behaviors;
using ERP.Domain.Helpers;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
    }
}
