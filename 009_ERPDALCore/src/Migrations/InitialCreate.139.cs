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
            // Money columns are decimal(18,2), so values are kept to two decimal places with at
            // most 16 digits before the point. The id starts at 1 and rises by 1 per row.
            migrationBuilder.CreateTable(
                name: "atflibrodepreciaactivo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    activoID = table.Column<int>(type: "int", nullable: false),
                    librodepreciaID = table.Column<int>(type: "int", nullable: false),
                    vidautil = table.Column<int>(type: "int", nullable: false),
                    factorconsumoID = table.Column<int>(type: "int", nullable: false),
                    vcompra = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vmejoras = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vlibros = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    deprecactualizada = table.Column<bool>(type: "bit", nullable: false),
                    valorresidual = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vrevaluacion = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    VDepAcumulada = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    VDepRevaluacion = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    diascalculoperiodoactual = table.Column<int>(type: "int", nullable: false),
                    diascalculoperiodoanterior = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is clustered, so rows are stored in id order.
                    table.PrimaryKey("PK_atflibrodepreciaactivo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // All four foreign keys are created along with the table, so the dbo tables
                    // they point to must already exist when this step runs. With Restrict,
                    // deleting an asset that rows here still reference fails, so those rows must
                    // be removed first.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_activo",
                        column: x => x.activoID,
                        principalSchema: "dbo",
                        principalTable: "atfactivo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a consumption factor that rows here still reference fails.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_atffactorconsumo",
                        column: x => x.factorconsumoID,
                        principalSchema: "dbo",
                        principalTable: "atffactorconsumo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a depreciation book that rows here still reference fails.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_atflibrodeprecia",
                        column: x => x.librodepreciaID,
                        principalSchema: "dbo",
                        principalTable: "atflibrodeprecia",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a company that rows here still reference fails.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
