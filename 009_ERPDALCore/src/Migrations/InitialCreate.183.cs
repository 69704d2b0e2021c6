using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Every table named in the foreign keys below must already exist in dbo with its key
        /// column, or creating the table fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The decimal(18,2) columns keep two places, so SQL Server rounds on store: a cantidad
            // of 1.255 is saved as 1.26, and the largest value is 9999999999999999.99.
            migrationBuilder.CreateTable(
                name: "itcontab",
                columns: table => new
                {
                    id = table.Column<short>(type: "smallint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    docrelaID = table.Column<int>(type: "int", nullable: true),
                    tipoignora = table.Column<short>(type: "smallint", nullable: true),
                    consecutivoignora = table.Column<int>(type: "int", nullable: true),
                    ccostoID = table.Column<string>(type: "nchar(5)", fixedLength: true, maxLength: 5, nullable: true),
                    comparterceroID = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    conteo = table.Column<int>(type: "int", nullable: true),
                    consecutivo = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    cuentaID = table.Column<string>(type: "nchar(14)", fixedLength: true, maxLength: 14, nullable: true),
                    debito = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    debitoalterna = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    credito = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    creditoalterna = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    estado = table.Column<short>(type: "smallint", nullable: true),
                    bancocxcxp = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    fechacxcxp = table.Column<DateTime>(type: "datetime", nullable: true),
                    facturaprioridad = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    documentoprioridad = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    vendedorsucursal = table.Column<string>(type: "nchar(5)", fixedLength: true, maxLength: 5, nullable: true),
                    vendedorterceroid = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    vendedorcliente = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    actimovimientosku = table.Column<string>(type: "nchar(26)", fixedLength: true, maxLength: 26, nullable: true),
                    cantidad = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    bodegaID = table.Column<string>(type: "varchar(6)", maxLength: 6, nullable: true),
                    localizacionID = table.Column<string>(type: "varchar(15)", maxLength: 15, nullable: true),
                    vendestado = table.Column<short>(type: "smallint", nullable: true),
                    vendcantfactura = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica1 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica2 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica3 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica4 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica5 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transacceso1 = table.Column<short>(type: "smallint", nullable: true),
                    transacceso2 = table.Column<short>(type: "smallint", nullable: true),
                    transacceso3 = table.Column<short>(type: "smallint", nullable: true),
                    textofoto = table.Column<string>(type: "varchar(150)", maxLength: 150, nullable: true),
                    actcontenedorID = table.Column<string>(type: "nchar(22)", fixedLength: true, maxLength: 22, nullable: true),
                    paqcuartalcod = table.Column<short>(type: "smallint", nullable: true),
                    paqsectorcod = table.Column<short>(type: "smallint", nullable: true),
                    paqbloquecod = table.Column<short>(type: "smallint", nullable: true),
                    actcosteconomicotime = table.Column<TimeSpan>(type: "time", nullable: true),
                    accionID = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    doctoprovprioridad = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    transplacanirrfuente = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    activopolizatiporyd = table.Column<short>(type: "smallint", nullable: true),
                    activopolizatiporenovID = table.Column<string>(type: "nchar(6)", fixedLength: true, maxLength: 6, nullable: true),
                    articuloID = table.Column<string>(type: "nchar(15)", fixedLength: true, maxLength: 15, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    documentID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is a smallint identity starting at 1 and stepping by 1, so it tops
                    // out at 32767 rows. The next insert after that fails with an overflow.
                    table.PrimaryKey("PK_itcontab", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Like every key below, Restrict makes deleting a referenced row fail while
                    // any line still points at it. Lines must be removed or repointed first.
                    table.ForeignKey(
                        name: "FK_itcontab_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // articuloID is not nullable, so every line must name an existing articulo
                    // code. codigo must be a primary or unique key for SQL Server to accept the
                    // reference.
                    table.ForeignKey(
                        name: "FK_itcontab_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // bodegaID is nullable, so a line without a warehouse skips this check. Any
                    // value that is given must match an existing bodega code.
                    table.ForeignKey(
                        name: "FK_itcontab_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // ccostoID is an optional nchar(5). A null skips the check, and a value given
                    // must exist in ccosto.
                    table.ForeignKey(
                        name: "FK_itcontab_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // cuentaID is nullable here even though debit and credit amounts are stored on
                    // the line. The database does not force a line to carry an account.
                    table.ForeignKey(
                        name: "FK_itcontab_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // documentID is required and docrelaID is optional, and both point at
                    // documento. Giving either key a cascading delete could make SQL Server reject
                    // the table for multiple cascade paths.
                    table.ForeignKey(
                        name: "FK_itcontab_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A null docrelaID leaves the line without a related document and skips this
                    // check.
                    table.ForeignKey(
                        name: "FK_itcontab_documentr",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is required, so a company that still has lines cannot be deleted.
                    table.ForeignKey(
                        name: "FK_itcontab_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID is a required int key. comparterceroID and vendedorterceroid are
                    // separate nchar(12) columns with no constraint tying them to tercero.
                    table.ForeignKey(
                        name: "FK_itcontab_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
