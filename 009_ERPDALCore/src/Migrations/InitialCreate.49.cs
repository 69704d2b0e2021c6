#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
namespace ERP.DAL.Core.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    /// <summary>
    /// Up is empty, so applying this migration records its id without changing the schema.
    /// </summary>
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }
}
