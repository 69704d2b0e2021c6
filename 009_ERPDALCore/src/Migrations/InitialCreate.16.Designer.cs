using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "tarbomb",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    empresaID = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    monto = table.Column<decimal>(type: "numeric(7,2)", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    impuestoID = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    created = table.Column<DateTime>(type: "datetime", nullable: true),
                    createdUsuario = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    updated = table.Column<DateTime>(type: "datetime", nullable: true),
                    activo = table.Column<int>(type: "int", nullable: false),
                    transferido = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tarbomb", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_tarbomb_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tarbomb_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tarbomb_imptoimpuesto",
                        column: x => x.impuestoID,
                        principalSchema: "dbo",
                        principalTable: "imptoimpuesto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
