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
            // Amounts use decimal(18,2), which allows up to 16 digits before the point and two
            // after it. SQL Server rounds 1234.567 to 1234.57.
            migrationBuilder.CreateTable(
                name: "inforiesgo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    fecha = table.Column<DateTime>(type: "datetime2", nullable: false),
                    valorAvaluoCom = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    valorAvaluoTec = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    anulado = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // With a clustered key, rows are stored in id order. The identity (1, 1) makes
                    // each new row land at the end.
                    table.PrimaryKey("PK_inforiesgo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting an empresa row cascades to its reports. That delete still fails
                    // while any report has detail lines, because those lines restrict deletes.
                    table.ForeignKey(
                        name: "FK_inforiesgodet_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Create this table after inforiesgo, because its foreign keys need inforiesgo,
            // empresa and tercero to exist already.
            migrationBuilder.CreateTable(
                name: "itinforiesgo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    inforiesgoID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    fechaAvaluo = table.Column<DateTime>(type: "datetime2", nullable: false),
                    edif = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    fechaAprobacion = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ptm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    pmjp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ingEgr = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vinanec = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    seguridad = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itinforiesgo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_inforiesgodet_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict means a report cannot be deleted while it has detail lines, so
                    // delete the lines first.
                    table.ForeignKey(
                        name: "FK_itinforiesgo_inforiesgo",
                        column: x => x.inforiesgoID,
                        principalSchema: "dbo",
                        principalTable: "inforiesgo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A tercero cannot be deleted while any detail line refers to it.
                    table.ForeignKey(
                        name: "FK_itinforiesgo_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // These indexes cover the foreign key columns, so joins and the checks on parent
            // deletes use an index.
            migrationBuilder.CreateIndex(
                name: "IX_inforiesgo_empresaID",
                table: "inforiesgo",
                column: "empresaID");

            migrationBuilder.CreateIndex(
                name: "IX_itinforiesgo_inforiesgoID",
                table: "itinforiesgo",
                column: "inforiesgoID");

            migrationBuilder.CreateIndex(
                name: "IX_itinforiesgo_terceroID",
                table: "itinforiesgo",
                column: "terceroID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drop the detail table first, because its foreign key to inforiesgo would block
            // dropping the parent table.
            migrationBuilder.DropTable(
                name: "itinforiesgo");

            migrationBuilder.DropTable(
                name: "inforiesgo");
        }
    }
}
