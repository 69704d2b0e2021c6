using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // TimeCreated is a SQL Server rowversion. The server fills it and changes it on every
            // update, so it tracks row changes, not a clock time. Char columns are fixed length
            // and pad shorter values with spaces.
            migrationBuilder.CreateTable(
                name: "bodega",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "char(4)", nullable: false),
                    areadatosID = table.Column<string>(type: "char(4)", nullable: false),
                    nombre = table.Column<string>(type: "char(50)", nullable: true),
                    direccion = table.Column<string>(type: "char(30)", nullable: true),
                    ciudad = table.Column<string>(type: "char(30)", nullable: true),
                    responsa = table.Column<long>(type: "bigint", nullable: true),
                    resclave = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    dirippublica = table.Column<string>(type: "varchar(15)", unicode: false, maxLength: 15, nullable: true),
                    dptoID = table.Column<string>(type: "char(4)", nullable: false),
                    bodegapadre = table.Column<string>(type: "char(4)", nullable: true),
                    empresaID = table.Column<long>(type: "bigint", nullable: true),
                    JsonData = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    JsonDataInfo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserName = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    DateCreated = table.Column<DateTime>(type: "datetime2(7)", nullable: true),
                    TimeCreated = table.Column<byte[]>(type: "timestamp", rowVersion: true, nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    // Clustered, so rows are stored in code order.
                    table.PrimaryKey("PK_bodega", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // dbo.areadatos must already exist when this runs. An areadatos row cannot be
                    // deleted while any warehouse references it.
                    table.ForeignKey(
                        name: "FK_bodega_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference that builds the warehouse hierarchy. A null parent marks a
                    // top-level warehouse. A warehouse that still has child warehouses cannot be
                    // deleted, so its children must be removed or repointed first.
                    table.ForeignKey(
                        name: "FK_bodega_bodega",
                        column: x => x.bodegapadre,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This column is not nullable, so every warehouse needs a department.
                    table.ForeignKey(
                        name: "FK_bodega_dpto",
                        column: x => x.dptoID,
                        principalSchema: "dbo",
                        principalTable: "dpto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This column is nullable, so a warehouse may have no company.
                    table.ForeignKey(
                        name: "FK_bodega_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The responsible person is a tercero id, and a null value leaves the
                    // warehouse unassigned.
                    table.ForeignKey(
                        name: "FK_bodega_tercero",
                        column: x => x.responsa,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
