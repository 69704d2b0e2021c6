#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The foreign keys below need dbo.cuenta, dbo.empresa and dbo.tercero to exist already, so
        /// their tables must be created before this table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "fpago",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    nombre = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: false),
                    tercero = table.Column<bool>(type: "bit", nullable: true),
                    contrapartida = table.Column<bool>(type: "bit", nullable: true),
                    cuenta = table.Column<bool>(type: "bit", nullable: true),
                    cuentaID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true),
                    redondefectifpago = table.Column<bool>(type: "bit", nullable: true),
                    redondefectifpagoID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true),
                    efectivosinRedondeo = table.Column<bool>(type: "bit", nullable: true),
                    redondefectictagasto = table.Column<bool>(type: "bit", nullable: true),
                    redondefectictagastoID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true),
                    redondeocentimoscaja = table.Column<bool>(type: "bit", nullable: true),
                    aplicaciondiscrimina = table.Column<bool>(type: "bit", nullable: true),
                    discriminatotaldto = table.Column<bool>(type: "bit", nullable: true),
                    aplicaciondocumnventa = table.Column<bool>(type: "bit", nullable: true),
                    gtoscomplementarios = table.Column<bool>(type: "bit", nullable: true),
                    contabilizaunalinea = table.Column<bool>(type: "bit", nullable: true),
                    descuentodparar = table.Column<bool>(type: "bit", nullable: true),
                    porcentajedto = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    mayorimporte = table.Column<bool>(type: "bit", nullable: true),
                    dtointerprontopago = table.Column<bool>(type: "bit", nullable: true),
                    porcentajeinterprontopago = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    mostrarcambio = table.Column<bool>(type: "bit", nullable: true),
                    noafectanada = table.Column<bool>(type: "bit", nullable: true),
                    requiereefectivofijo = table.Column<bool>(type: "bit", nullable: true),
                    requiereclientefijo = table.Column<bool>(type: "bit", nullable: true),
                    nopertenece = table.Column<bool>(type: "bit", nullable: true),
                    efectivo = table.Column<bool>(type: "bit", nullable: true),
                    tarjeta = table.Column<bool>(type: "bit", nullable: true),
                    cheque = table.Column<bool>(type: "bit", nullable: true),
                    pagare = table.Column<bool>(type: "bit", nullable: true),
                    pinpad = table.Column<bool>(type: "bit", nullable: true),
                    aplicarPorcentajePago = table.Column<bool>(type: "bit", nullable: true),
                    bussinesid = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    ts = table.Column<DateTime>(type: "datetime", nullable: true),
                    xmin = table.Column<int>(type: "int", rowVersion: true, nullable: true),
                    empresaID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    terceroID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    // Clustered on codigo, so rows are stored in codigo order. Keys are
                    // non-Unicode varchar and at most 50 characters, which also bounds every
                    // column that references them.
                    table.PrimaryKey("PK_fpago", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // cuentaID is nullable, so a method may have no ledger account. Deleting an
                    // account still referenced here fails rather than cascading.
                    table.ForeignKey(
                        name: "FK_fpago_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is not nullable, so every payment method must belong to an
                    // existing company. A company that still has methods cannot be deleted.
                    table.ForeignKey(
                        name: "FK_fpago_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This is a second, independent link to dbo.cuenta. It may name a different
                    // account from cuentaID, or be null.
                    table.ForeignKey(
                        name: "FK_fpago_redondefectictagasto",
                        column: x => x.redondefectictagastoID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference: this column names another payment method in this same table,
                    // so its value must be an existing codigo, or the row's own. With Restrict, a
                    // method that others point to here cannot be deleted until those rows are
                    // cleared or changed.
                    table.ForeignKey(
                        name: "FK_fpago_redondefectifpago",
                        column: x => x.redondefectifpagoID,
                        principalSchema: "dbo",
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID is optional. A third party referenced here cannot be deleted while
                    // the link remains.
                    table.ForeignKey(
                        name: "FK_fpago_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
