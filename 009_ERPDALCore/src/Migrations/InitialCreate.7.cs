using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using ERP.DAL.Core.Context;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// EF Core creates migrations through this constructor, so keep it public and
        /// parameterless.
        /// </summary>
        public InitialCreate()
        {
        }
    }
}
