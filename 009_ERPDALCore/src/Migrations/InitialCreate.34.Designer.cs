using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "gsitpedidoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    codigo = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    pedidoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    numeroitem = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateOnly>(type: "date", nullable: false),
                    activo = table.Column<bool>(type: "bit", nullable: false),
                    registrado = table.Column<DateTime>(type: "datetime2", nullable: false),
                    rowid = table.Column<long>(type: "bigint", nullable: false),
                    trabajadorID = table.Column<long>(type: "bigint", nullable: false),
                    objetoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    tareaservicioID = table.Column<long>(type: "bigint", nullable: false),
                    relacionobjetoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    inventdimID = table.Column<long>(type: "bigint", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    cantidad = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    articuloID = table.Column<long>(type: "bigint", nullable: false),
                    categoriaproyectoID = table.Column<long>(type: "bigint", nullable: false),
                    horaini = table.Column<TimeSpan>(type: "time(7)", nullable: false),
                    horafin = table.Column<TimeSpan>(type: "time(7)", nullable: false),
                    horasnormales = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horast = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horas200 = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horas35 = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horas50 = table.Column<decimal>(type: "decimal(20,8)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gsitpedidoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gscategoriaproyecto",
                        column: x => x.categoriaproyectoID,
                        principalTable: "categoriaproyecto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gsobjetoservicio",
                        column: x => x.objetoservicioID,
                        principalTable: "gsobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gsrelacionobjetoservicio",
                        column: x => x.relacionobjetoservicioID,
                        principalTable: "gsrelacionobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gstareaservicio",
                        column: x => x.tareaservicioID,
                        principalTable: "gstareaservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_inventdim",
                        column: x => x.inventdimID,
                        principalTable: "inventdim",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_pedidoservicio",
                        column: x => x.pedidoservicioID,
                        principalTable: "gspedidoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_trabajador",
                        column: x => x.trabajadorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
