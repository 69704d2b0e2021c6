using System;
using ERP.DAL.Core.Context;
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
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "C_TIPO_VENTAS_NOMBRE",
                columns: table => new
                {
                    ID_C_TIPO_VENTAS_NOM = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ID_C_NEGOCIO = table.Column<int>(type: "int", nullable: false),
                    AFECTA_STOCK = table.Column<int>(type: "int", nullable: false),
                    CODIGO = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    CALCULA_PROMOCION = table.Column<bool>(type: "bit", nullable: false),
                    PORCENTAJE_DESTARA = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    PORCENTAJE_DESTARA_DENTRO = table.Column<decimal>(type: "numeric(15,4)", name: "base", nullable: true),
                    MERMA_RENDIMIENTO_ANIMAL = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    PORCENTAJE_DESTARA_DISTRIBUCION = table.Column<decimal>(type: "numeric(10,4)", nullable: true),
                    ESTADO = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    ID_U_USUARIO = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ESTACION_CREACION = table.Column<int>(type: "int", nullable: true),
                    ID_L_LOG_SISTEMA = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    FECHA_CREACION = table.Column<DateTime>(type: "date", nullable: true),
                    FECHA_UPD = table.Column<DateTime>(type: "date", nullable: true),
                    FECHA_MODIFICACION = table.Column<DateTime>(type: "date", nullable: true),
                    PORCENTAJE_PROMOCION_IVA = table.Column<decimal>(type: "numeric(7,5)", nullable: true),
                    PORCENTAJE_PROMOCION_IVA_2 = table.Column<decimal>(type: "numeric(7,4)", nullable: false),
                    PORCENTAJE_PROMOCION_IVA_3 = table.Column<decimal>(type: "numeric(7,4)", nullable: false),
                    OPERADOR_ID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ID_BG_LOTE_VENTA_BASE = table.Column<int>(type: "int", nullable: true),
                    ID_R_RAMO = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    PORCENTAJE_COMISION_PRODUCTOR = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    ID_BS_INDICADORES = table.Column<int>(type: "int", nullable: false),
                    ESTADO_AUTORIZACION = table.Column<string>(type: "nvarchar(7)", maxLength: 7, nullable: true),
                    CREAR_ALBARAN_VENTA = table.Column<bool>(type: "bit", nullable: false),
                    DIFERENCIA_KG_CALCULADO = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    REFERENCIA_TRANS_STOCK = table.Column<long>(type: "bigint", nullable: true),
                    MERMA_MANUAL_CALCULADA = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    TARIFA_PROMOCION_GASTOS = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    PLAZO = table.Column<int>(type: "int", nullable: false),
                    TEXTO_FACTURAS = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    DOCUMENTO_DEVOLUCIONES = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_C_TIPO_VENTAS_NOMBRE", x => x.ID_C_TIPO_VENTAS_NOM);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "C_TIPO_VENTAS_NOMBRE");
        }
    }
}
