using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The referenced dbo tables must already exist before this runs.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Text columns are varbinary, so limits count bytes, not characters: 128 for
            // descripcion, 16 per account field. _guid gets newid() when an insert omits it.
            migrationBuilder.CreateTable(
                name: "tarica",
                columns: table => new
                {
                    codigo = table.Column<int>(type: "int", nullable: false),
                    descripcion = table.Column<byte[]>(type: "varbinary(128)", maxLength: 128, nullable: false),
                    porcentaje = table.Column<decimal>(type: "decimal(5,3)", precision: 5, scale: 3, nullable: false),
                    ctareticaID = table.Column<int>(type: "int", nullable: true),
                    impuestoID = table.Column<int>(type: "int", nullable: true),
                    cuenta = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: true),
                    cuentaretica = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: true),
                    codigoAFIP = table.Column<int>(type: "int", nullable: false),
                    nrocuenta = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: false),
                    nrocuentaretica = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: false),
                    tarbombID = table.Column<int>(type: "int", nullable: false, comment: "Referencia a  combustible si la retencion es de combustible"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    TStamp = table.Column<string>(type: "nvarchar(max)", maxLength: 4000, nullable: true),
                    USUARIO = table.Column<byte[]>(type: "varbinary(64)", maxLength: 64, nullable: true),
                    EstacionTrabajo = table.Column<byte[]>(type: "varbinary(64)", maxLength: 64, nullable: true),
                    _guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "(newid())")
                },
                constraints: table =>
                {
                    // codigo has no identity setting, so each code is supplied on insert and a
                    // duplicate is rejected. Rows are clustered by code.
                    table.PrimaryKey("PK_tarica", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // All four links use Restrict: deleting a referenced row fails while a rate
                    // points to it. A null ctareticaID is not checked.
                    table.ForeignKey(
                        name: "FK_tarica_ctareticaID",
                        column: x => x.ctareticaID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tarica_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // A null impuestoID leaves the rate without a tax.
                    table.ForeignKey(
                        name: "FK_tarica_imptoimpuesto",
                        column: x => x.impuestoID,
                        principalTable: "imptoimpuesto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // tarbombID is not nullable, so every rate must point to an existing tarbomb
                    // codigo; this delete rule then blocks removing that fuel entry while any rate
                    // still uses it.
                    table.ForeignKey(
                        name: "FK_tarica_tarbomb",
                        column: x => x.tarbombID,
                        principalTable: "tarbomb",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
