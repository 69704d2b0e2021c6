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
            // Every column is NOT NULL, so each insert must supply all of them, including every
            // name and every flag. The char(n) columns are fixed width in SQL Server, so shorter
            // names come back padded with trailing spaces. A value longer than n is rejected on
            // insert. The tinyint columns hold only 0 to 255, so a day or period counter must stay
            // within that range. The smallint columns hold up to 32767, and the percentage columns
            // are floating point.
            migrationBuilder.CreateTable(
                name: "Tiempo",
                columns: table => new
                {
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    PK_Fecha = table.Column<DateOnly>(type: "date", nullable: false),
                    PK_Anho = table.Column<short>(type: "smallint", nullable: false),
                    Anho = table.Column<short>(type: "smallint", nullable: false),
                    PK_Trimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    Trimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    TrimestreDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreTrimestreDeAnho = table.Column<string>(type: "char(15)", fixedLength: true, maxLength: 15, nullable: false),
                    NombreTrimestre = table.Column<string>(type: "char(7)", fixedLength: true, maxLength: 7, nullable: false),
                    PK_Cuatrimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    Cuatrimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    CuatrimestreDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreCuatrimestreDeAnho = table.Column<string>(type: "char(20)", fixedLength: true, maxLength: 20, nullable: false),
                    NombreCuatrimestre = table.Column<string>(type: "char(12)", fixedLength: true, maxLength: 12, nullable: false),
                    PK_Semestre = table.Column<byte>(type: "tinyint", nullable: false),
                    Semestre = table.Column<byte>(type: "tinyint", nullable: false),
                    SemestreDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreSemestreDeAnho = table.Column<string>(type: "char(15)", fixedLength: true, maxLength: 15, nullable: false),
                    NombreSemestre = table.Column<string>(type: "char(9)", fixedLength: true, maxLength: 9, nullable: false),
                    PK_MesID = table.Column<short>(type: "smallint", nullable: false),
                    MesID = table.Column<short>(type: "smallint", nullable: false),
                    PK_Mes = table.Column<byte>(type: "tinyint", nullable: false),
                    Mes = table.Column<byte>(type: "tinyint", nullable: false),
                    MesesTranscurridos = table.Column<short>(type: "smallint", nullable: false),
                    MesesTranscurridosEnAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreMesDeAnho = table.Column<string>(type: "char(10)", fixedLength: true, maxLength: 10, nullable: false),
                    NombreMes = table.Column<string>(type: "char(4)", fixedLength: true, maxLength: 4, nullable: false),
                    NombreMesAbrev = table.Column<string>(type: "char(3)", fixedLength: true, maxLength: 3, nullable: false),
                    PK_Semana = table.Column<byte>(type: "tinyint", nullable: false),
                    Semana = table.Column<byte>(type: "tinyint", nullable: false),
                    SemanaDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    SemanaDeMes = table.Column<byte>(type: "tinyint", nullable: false),
                    PorcentajeDiasPasadosDeSemana = table.Column<double>(type: "float", nullable: false),
                    PK_Quincena = table.Column<byte>(type: "tinyint", nullable: false),
                    Quincena = table.Column<byte>(type: "tinyint", nullable: false),
                    QuincenaDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    QuincenaDeMes = table.Column<byte>(type: "tinyint", nullable: false),
                    PorcentajeDiasPasadosDeQuincena = table.Column<double>(type: "float", nullable: false),
                    PK_Decada = table.Column<byte>(type: "tinyint", nullable: false),
                    Decada = table.Column<byte>(type: "tinyint", nullable: false),
                    DecadaDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    DecadaDeMes = table.Column<byte>(type: "tinyint", nullable: false),
                    PorcentajeDiasPasadosDeDecada = table.Column<double>(type: "float", nullable: false),
                    NumeroDiaJuliano = table.Column<int>(type: "int", nullable: false),
                    PK_NumeroDiaEnMes = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnMes = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnAnho = table.Column<short>(type: "smallint", nullable: false),
                    NumeroDiaEnSemana = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnSemanaLaboral = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnQuincena = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnDecada = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreDiaDeLaSemana = table.Column<string>(type: "char(10)", fixedLength: true, maxLength: 10, nullable: false),
                    NombreDiaAbrev = table.Column<string>(type: "char(3)", maxLength: 3, nullable: false),
                    BaseDiaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseSemanaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseMesSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseTrimestreSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseAnhoSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseCuatrimestreSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseSemestreSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseQuincenaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseDecadaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false)
                },
                constraints: table =>
                {
                    // The key is PK_Fecha alone, so each date can appear only once in the table
                    // whatever its empresaID. Inserting the same date for a second company is
                    // rejected as a duplicate key. Because the key is clustered, rows are stored
                    // in date order, so range scans over dates read neighbouring rows.
                    table.PrimaryKey("PK_Tiempo", x => x.PK_Fecha)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, deleting an empresa row fails while any Tiempo row still
                    // points at it. Its Tiempo rows must be deleted or moved first. This migration
                    // adds no separate index on empresaID, so filtering by company alone has no
                    // index to use here.
                    table.ForeignKey(
                        name: "FK_Tiempo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
