using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // All principal tables must already exist in dbo before this runs, because every
            // foreign key is created together with the table. Identity (1, 1) starts at 1 and
            // steps by 1. The getdate() defaults fill fecha and user_timestamp with the server's
            // local time, but only when an insert leaves them out.
            migrationBuilder.CreateTable(
                name: "ittran",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    orden = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "(getdate())"),
                    areadatosID = table.Column<long>(type: "bigint", nullable: false),
                    monedaID = table.Column<short>(type: "smallint", nullable: false),
                    cuentaID = table.Column<long>(type: "bigint", nullable: false),
                    cuentacontrapID = table.Column<long>(type: "bigint", nullable: true),
                    ccostoID = table.Column<long>(type: "bigint", nullable: false),
                    tareteID = table.Column<long>(type: "bigint", nullable: false),
                    descripcion = table.Column<string>(type: "varchar(500)", unicode: false, maxLength: 500, nullable: true),
                    descrigen = table.Column<string>(type: "varchar(500)", unicode: false, maxLength: 500, nullable: true),
                    terceroID = table.Column<long>(type: "bigint", nullable: true),
                    pos = table.Column<short>(type: "smallint", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    documentoID = table.Column<long>(type: "bigint", nullable: false),
                    docrelaID = table.Column<long>(type: "bigint", nullable: false),
                    user_id = table.Column<long>(type: "bigint", nullable: false),
                    user_timestamp = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "(getdate())"),
                    user_modifica = table.Column<long>(type: "bigint", nullable: true),
                    user_timemod = table.Column<DateTime>(type: "datetime", nullable: true),
                    user_idduplica = table.Column<long>(type: "bigint", nullable: true),
                    user_tsduplica = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    // Clustering on the identity id keeps rows in id order, so new rows land at
                    // the end of the index.
                    table.PrimaryKey("PK_ittran", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_ittran_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // ccosto, cuenta and tarete are matched on codigo rather than id. In those
                    // tables codigo must be a primary or unique key, or this constraint cannot be
                    // created.
                    table.ForeignKey(
                        name: "FK_ittran_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This is a second foreign key to dbo.cuenta. A line's main account and its
                    // offset account both point at cuenta.codigo, so no cuenta row can be deleted
                    // while either column still names it. A null cuentacontrapID is not checked.
                    table.ForeignKey(
                        name: "FK_ittran_cuentacontrap",
                        column: x => x.cuentacontrapID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_documento",
                        column: x => x.documentoID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Like documentoID, docrelaID is non-nullable and checked against
                    // dbo.documento. Every line therefore needs two existing documento rows, which
                    // may be the same one.
                    table.ForeignKey(
                        name: "FK_ittran_documentorela",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // A line with no tercero skips this check. Restrict blocks deleting any
                    // tercero that a line names.
                    table.ForeignKey(
                        name: "FK_ittran_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
