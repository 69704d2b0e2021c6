using System;
using ERP.DAL.Core.Context;
using ERP.Entities;
using ERP.Entities.Contracts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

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
                name: "planientregadt",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    estado = table.Column<int>(type: "int", nullable: false),
                    fechasistema = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechaingreso = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechavencimiento = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechautilizacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    notas = table.Column<string>(type: "nvarchar(24)", maxLength: 24, nullable: true),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    numerodocumento = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    saldo = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    centrooperativo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    referencia = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web = table.Column<int>(type: "int", nullable: false),
                    web_cia = table.Column<int>(type: "int", nullable: true),
                    web_ref = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web_guiadevolucion = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web_guianodevolucion = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web_peso = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    web_entregadir = table.Column<int>(type: "int", nullable: false),
                    web_preparadaentrega = table.Column<int>(type: "int", nullable: false),
                    web_estadoguia = table.Column<int>(type: "int", nullable: true),
                    web_numerointernoOT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    web_pesovolumen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    planientregaID = table.Column<int>(type: "int", nullable: false),
                    fideprogramaID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: true),
                    ciudadorigenID = table.Column<int>(type: "int", nullable: true),
                    Bultos = table.Column<int>(type: "int", nullable: false),
                    ciudaddestinoID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_planientregadt", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_planientregadt_ciudaddestino",
                        column: x => x.ciudaddestinoID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_ciudadorigen",
                        column: x => x.ciudadorigenID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_fideprograma",
                        column: x => x.fideprogramaID,
                        principalSchema: "dbo",
                        principalTable: "fideprograma",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_planientrega",
                        column: x => x.planientregaID,
                        principalSchema: "dbo",
                        principalTable: "planientrega",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
