using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
    }
}
