using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "gsitreparapedidoservicio",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    pedidoservicioID = table.Column<int>(type: "int", nullable: false),
                    diagnosticoID = table.Column<int>(type: "int", nullable: false),
                    objetoservicioID = table.Column<int>(type: "int", nullable: false),
                    relacionobjetoservicioID = table.Column<int>(type: "int", nullable: false),
                    sintomaID = table.Column<int>(type: "int", nullable: false),
                    areadiagnosticoID = table.Column<int>(type: "int", nullable: false),
                    areasintomaID = table.Column<int>(type: "int", nullable: false),
                    resolucionID = table.Column<int>(type: "int", nullable: false),
                    condicionID = table.Column<int>(type: "int", nullable: false),
                    trabajadorID = table.Column<int>(type: "int", nullable: false),
                    etapareparacionID = table.Column<int>(type: "int", nullable: false),
                    marcado = table.Column<bool>(type: "bit", nullable: false),
                    observaciones = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false),
                    fcreacion = table.Column<DateTime>(type: "datetime", nullable: false),
                    fmodificacion = table.Column<DateTime>(type: "datetime", nullable: false),
                    operario = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gsitreparapedidoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsareadiagnostico",
                        column: x => x.areadiagnosticoID,
                        principalTable: "gsareadiagnostico",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsareasintoma",
                        column: x => x.areasintomaID,
                        principalTable: "gsareasintoma",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gscondicion",
                        column: x => x.condicionID,
                        principalTable: "gscondicion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsdiagnostico",
                        column: x => x.diagnosticoID,
                        principalTable: "gsdiagnostico",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsetapareparacion",
                        column: x => x.etapareparacionID,
                        principalTable: "gsetapareparacion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsobjetoservicio",
                        column: x => x.objetoservicioID,
                        principalTable: "gsobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gspedidoservicio",
                        column: x => x.pedidoservicioID,
                        principalTable: "gspedidoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsrelacionobjetoservicio",
                        column: x => x.relacionobjetoservicioID,
                        principalTable: "gsrelacionobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsresolucion",
                        column: x => x.resolucionID,
                        principalTable: "gsresolucion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gssintoma",
                        column: x => x.sintomaID,
                        principalTable: "gssintoma",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_tercerotrabajador",
                        column: x => x.trabajadorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
