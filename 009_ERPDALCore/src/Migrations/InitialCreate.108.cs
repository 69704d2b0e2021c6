using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The referenced dbo tables must already exist, or creating the foreign keys fails.
            // estado becomes 1 when an insert leaves it out.
            migrationBuilder.CreateTable(
                name: "amordif",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    creadopor = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    creado = table.Column<DateTime>(type: "datetime", nullable: false),
                    modificadopor = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    modificado = table.Column<DateTime>(type: "datetime", nullable: false),
                    pccreacion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    pcmodificacion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    modulo = table.Column<byte>(type: "tinyint", nullable: false),
                    descripcion = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: false),
                    codigoint = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: true),
                    codigoext = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: true),
                    estado = table.Column<int>(type: "int", nullable: false, defaultValue: 1),
                    empresaID = table.Column<byte>(type: "tinyint", nullable: true),
                    ccostoID = table.Column<long>(type: "bigint", nullable: true),
                    unidad = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<long>(type: "bigint", nullable: true),
                    areadatosdestID = table.Column<long>(type: "bigint", nullable: true),
                    ctaorigen = table.Column<long>(type: "bigint", nullable: true),
                    ctadestino = table.Column<long>(type: "bigint", nullable: true),
                    terceroID = table.Column<long>(type: "bigint", nullable: true),
                    terceroID2 = table.Column<long>(type: "bigint", nullable: true),
                },
                constraints: table =>
                {
                    // Clustered on the identity id, which starts at 1 and steps by 1, so new rows
                    // land at the end of the key order.
                    table.PrimaryKey("PK_amordif", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Every key column here is nullable, and a null skips the check. With
                    // Restrict, deleting an areadatos row fails while any amordif row still points
                    // at it.
                    table.ForeignKey(
                        name: "FK_amordif_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Follows the same rules as the source data area link.
                    table.ForeignKey(
                        name: "FK_amordif_areadatosdest",
                        column: x => x.areadatosdestID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Points at ccosto.codigo rather than an id column, so codigo must stay a
                    // primary or unique key there, and ccostoID holds a codigo value.
                    table.ForeignKey(
                        name: "FK_amordif_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Both account links use cuenta.codigo, not an id, so ctaorigen and ctadestino
                    // hold codigo values; either may be null on its own.
                    table.ForeignKey(
                        name: "FK_amordif_cuenta",
                        column: x => x.ctaorigen,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_amordif_cuenta1",
                        column: x => x.ctadestino,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // empresaID must keep the same type as empresa.id, or the constraint cannot be
                    // created.
                    table.ForeignKey(
                        name: "FK_amordif_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_amordif_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // A second link to tercero. Its own constraint name lets both references
                    // coexist, and each one is checked separately.
                    table.ForeignKey(
                        name: "FK_amordif_tercero1",
                        column: x => x.terceroID2,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
