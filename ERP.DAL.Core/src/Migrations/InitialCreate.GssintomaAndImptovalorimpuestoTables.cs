/*
 * Defines two helpers for the InitialCreate migration, each of which adds one SQL Server table
 * through the MigrationBuilder it is given. Both tables get a clustered primary key and
 * restrict-on-delete foreign keys to tables in the dbo schema. Those referenced tables must
 * already exist when these CreateTable operations run, or the constraints cannot be created.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The bigint id column has no identity annotation, so every insert into gssintoma must
        /// supply its own id value.
        /// </summary>
        private static void CreateGssintomaTable(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "gssintoma",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    activo = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    areasintomaID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: t =>
                {
                    t.PrimaryKey("PK_gssintoma", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means deleting an empresa row fails while any gssintoma row still
                    // points at it.
                    t.ForeignKey(
                        name: "FK_gssintoma_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // areasintomaID is bigint so that its type matches the gsareasintoma key it
                    // references. Deleting an area is blocked while any symptom row still uses it.
                    t.ForeignKey(
                        name: "FK_gssintoma_gsareasintoma",
                        column: x => x.areasintomaID,
                        principalTable: "gsareasintoma",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }

        private static void CreateImptovalorimpuestoTable(MigrationBuilder migrationBuilder)
        {
            // The date columns keep no time of day. numeric(12,2) allows 10 integer digits and 2
            // decimals, so the largest value it can hold is 9999999999.99.
            migrationBuilder.CreateTable(
                name: "imptovalorimpuesto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    impuestoID = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    fechaImportacion = table.Column<DateTime>(type: "date", nullable: false),
                    baseImponible = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    percepcionesIIBB = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    valor = table.Column<decimal>(type: "numeric(12,2)", nullable: false)
                },
                constraints: t =>
                {
                    // The identity seed and increment "1, 1" set on id make the first row 1, the
                    // next 2, and so on, so inserts must leave id unset.
                    t.PrimaryKey("PK_imptovalorimpuesto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    t.ForeignKey(
                        name: "FK_imptovalorimpuesto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // With Restrict, an imptoimpuesto row cannot be deleted while any
                    // imptovalorimpuesto row refers to it.
                    t.ForeignKey(
                        name: "FK_imptovalorimpuesto_imptoimpuesto",
                        column: x => x.impuestoID,
                        principalTable: "imptoimpuesto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
