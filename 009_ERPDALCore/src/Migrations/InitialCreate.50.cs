using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <summary>
    /// Initial create.
    /// </summary>
    public partial class InitialCreate : Migration
    {
    }
}
