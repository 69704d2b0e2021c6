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
            // All referenced tables in th and dbo must already exist when this runs, or creating
            // the foreign keys fails. id is an identity that starts at 1 and steps by 1. RowGuid
            // gets newid() when an insert omits it. The decimal(18,2) amounts keep two decimal
            // places. notas is non-Unicode and capped at 500 characters.
            migrationBuilder.CreateTable(
                name: "itnomi",
                schema: "th",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nominaID = table.Column<int>(type: "int", nullable: false),
                    Number = table.Column<int>(type: "int", nullable: false),
                    conceptoID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    contratoID = table.Column<int>(type: "int", nullable: true),
                    novedadID = table.Column<int>(type: "int", nullable: true),
                    conceptofijoID = table.Column<int>(type: "int", nullable: true),
                    tercerofondoID = table.Column<int>(type: "int", nullable: true),
                    itnomipadreID = table.Column<int>(type: "int", nullable: true),
                    docrelaID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: true),
                    @base = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    cantidad = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    dias = table.Column<int>(type: "int", nullable: false),
                    tasa = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    devengo = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    deduccion = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    rete = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    pago = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    pago_ext = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ubicacion = table.Column<int>(type: "int", nullable: false),
                    tipoliq = table.Column<int>(type: "int", nullable: false),
                    consecutivo = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    consecutivo_fijo = table.Column<int>(type: "int", nullable: true),
                    comprobante_pago = table.Column<int>(type: "int", nullable: true),
                    fec_inicial = table.Column<DateTime>(type: "datetime", nullable: true),
                    fec_final = table.Column<DateTime>(type: "datetime", nullable: true),
                    notas = table.Column<string>(type: "varchar(500)", unicode: false, maxLength: 500, nullable: true),
                    IsEditable = table.Column<int>(type: "int", nullable: false),
                    Suspended = table.Column<int>(type: "int", nullable: false),
                    InactiveRow = table.Column<int>(type: "int", nullable: false),
                    UserAccountId = table.Column<int>(type: "int", nullable: false),
                    RowGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "(newid())"),
                    LocationGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    EntryDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ChangeDate = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itnomi", x => x.id);
                    // Restrict means a referenced row cannot be deleted while any line points to
                    // it. The same applies to every key below except documentID.
                    table.ForeignKey(
                        name: "FK_itnomi_conceptofijo",
                        column: x => x.conceptofijoID,
                        principalSchema: "th",
                        principalTable: "conceptofijo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The key targets conceptonomina.codigo, not id, so conceptoID stores the
                    // concept's codigo value.
                    table.ForeignKey(
                        name: "FK_itnomi_conceptonomina",
                        column: x => x.conceptoID,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnomi_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a documento row deletes every line whose documentID points to it.
                    // This is the only cascading key here. The delete still fails if a line
                    // outside that document points at one of the deleted lines through
                    // itnomipadreID.
                    table.ForeignKey(
                        name: "FK_itnomi_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // This must stay Restrict. SQL Server rejects a second cascading path from
                    // documento to this table, and documentID already cascades.
                    table.ForeignKey(
                        name: "FK_itnomi_document1",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnomi_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A line can point to a parent line in the same table. SQL Server rejects
                    // cascade on a self-reference, so a parent line cannot be deleted while any
                    // child line points to it.
                    table.ForeignKey(
                        name: "FK_itnomi_itnomipadre",
                        column: x => x.itnomipadreID,
                        principalSchema: "th",
                        principalTable: "itnomi",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This key targets nomina.codigo, not id, so nominaID stores the payroll run's
                    // codigo value.
                    table.ForeignKey(
                        name: "FK_itnomi_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnomi_novedad",
                        column: x => x.novedadID,
                        principalSchema: "th",
                        principalTable: "conceptonov",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This constraint covers tercerofondoID only. terceroID has no foreign key in
                    // this table.
                    table.ForeignKey(
                        name: "FK_itnomi_tercero",
                        column: x => x.tercerofondoID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys, including the self-reference, and all line
            // data.
            migrationBuilder.DropTable(
                name: "itnomi",
                schema: "th");
        }
    }
}
