#pragma warning disable 105, 108
using System;
using Fennetix.Common.Serialization.Serializable;
using ERP.Entities;
using ERP.Entities.Enums;
using ERP.Entities.Reportes;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.CreateTable(
            name: "grupoctasfideprograma",
            columns: table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                programaID = table.Column<int>(type: "int", nullable: false),
                empresaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                grupoctasID = table.Column<int>(type: "int", nullable: false),
                ctacostoventaprovisionadoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                ctacostoinventariotransitoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                fechainiciovigencia = table.Column<DateTime>(type: "datetime", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_grupoctasfideprograma", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_costoinventariotransito",
                    column: x => x.ctacostoinventariotransitoID,
                    principalTable: "cuenta",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_costoventaprovisionado",
                    column: x => x.ctacostoventaprovisionadoID,
                    principalTable: "cuenta",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_fideprograma",
                    column: x => x.programaID,
                    principalTable: "fideprograma",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_grupoctas",
                    column: x => x.grupoctasID,
                    principalTable: "grupoctas",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
            });
    }
}
