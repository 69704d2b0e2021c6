using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creates the Roles table with no primary key, since the constraints block is empty.
            // Id is a plain non-nullable int with no identity, so every insert must supply it, and
            // nothing stops duplicate Id values. FunctionalCaption20 is the only other
            // non-nullable column, and as a bit with no default it must also be given on every
            // insert. RowVersion is a nullable datetime2 rather than a SQL Server rowversion, so
            // the server never changes it on update. Any later key or index on the nvarchar(max)
            // columns needs a bounded length first, because SQL Server cannot use max-length types
            // as index key columns.
            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NormalizedName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatusLookup_TypeId = table.Column<int>(type: "int", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HTMLName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatorId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LatestModifierId = table.Column<int>(type: "int", nullable: true),
                    LatestModifyingAt = table.Column<DateTime>(type: "datetime2", nullable: true),
                    RowVersion = table.Column<DateTime>(type: "datetime2", nullable: true),
                    FunctionalCaption1 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption2 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption3 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption4 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption5 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption6 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption7 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption8 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption9 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption10 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption11 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption12 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption13 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption14 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption15 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption16 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption17 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption18 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption19 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption20 = table.Column<bool>(type: "bit", nullable: false),
                    FunctionalCaption21 = table.Column<DateTime>(type: "datetime2", nullable: true),
                    FunctionalCaption22 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption23 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption24 = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                });
        }
    }
}
