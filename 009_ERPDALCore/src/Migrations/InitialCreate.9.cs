using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
	[Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        
    }
}
