using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Applying this migration requires every referenced table to already exist in dbo with its
        /// key column, or creating the foreign keys fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every link column is a non-nullable int, so each row must point at an existing
            // record for each checked link, and no link can be left empty. Grupo, Origen and Clase
            // reject null but accept an empty string, up to 50 characters.
            migrationBuilder.CreateTable(
                name: "deprecia",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    ctaactivofijoID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<int>(type: "int", nullable: false),
                    librodepreciaID = table.Column<int>(type: "int", nullable: false),
                    factorconsumoID = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    ctagastoID = table.Column<int>(type: "int", nullable: false),
                    ctagasto2ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto3ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto4ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto5ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto6ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto7ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto8ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto9ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto10ID = table.Column<int>(type: "int", nullable: false),
                    ctaajuID = table.Column<int>(type: "int", nullable: false),
                    ctaajudepID = table.Column<int>(type: "int", nullable: false),
                    ctadepID = table.Column<int>(type: "int", nullable: false),
                    Grupo = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Origen = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Clase = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table =>
                {
                    // The id column has no identity annotation, so each insert must supply the key
                    // value itself. The primary key rejects a duplicate id.
                    table.PrimaryKey("PK_deprecia", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes the database refuse to delete an areadatos row while any
                    // deprecia row still points to it. The same holds for each foreign key below.
                    table.ForeignKey(
                        name: "FK_deprecia_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_atffactorconsumo",
                        column: x => x.factorconsumoID,
                        principalSchema: "dbo",
                        principalTable: "atffactorconsumo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_atflibrodeprecia",
                        column: x => x.librodepreciaID,
                        principalSchema: "dbo",
                        principalTable: "atflibrodeprecia",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This link targets ccosto.codigo rather than id, so ccostoID holds the codigo
                    // value. SQL Server requires codigo to be a primary or unique key in ccosto.
                    table.ForeignKey(
                        name: "FK_deprecia_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // The account links point at cuenta.codigo. Only ctaactivofijoID, ctaajudepID,
                    // ctaajuID, ctadepID, ctagasto2ID and ctagastoID get a foreign key.
                    // ctagasto3ID through ctagasto10ID are not checked against cuenta, so any int
                    // is accepted there.
                    table.ForeignKey(
                        name: "FK_deprecia_ctaactivofijoID",
                        column: x => x.ctaactivofijoID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctaajudepID",
                        column: x => x.ctaajudepID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctaajuID",
                        column: x => x.ctaajuID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctadepID",
                        column: x => x.ctadepID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctagasto2ID",
                        column: x => x.ctagasto2ID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctagastoID",
                        column: x => x.ctagastoID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
