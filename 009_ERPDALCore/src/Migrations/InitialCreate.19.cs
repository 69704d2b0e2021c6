using System;
using Microsoft.EntityFrameworkCore.Metadata;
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
            // All columns are nullable, so a row can be inserted with no values at all; readers
            // must treat every field as possibly NULL, including the bit flags, which then hold
            // three states.
            migrationBuilder.CreateTable(
                name: "ACT_Affaires",
                columns: table => new
                {
                    ACT_AFFAIRE = table.Column<bool>(type: "bit", nullable: true),
                    ACTCODE = table.Column<bool>(type: "bit", nullable: true),
                    ACTCOMMENTAIRE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CONCERN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    INTERVENANT = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nature = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DOCUMENT = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PRIVILEGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    REFERENCE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PHONENO = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CELLNO = table.Column<int>(type: "int", nullable: true),
                    EMAIL = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ETENDUE = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    RESPONSABLE = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CODECAUTION = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CODE = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LIBELLE = table.Column<int>(type: "int", nullable: true),
                    STATUT = table.Column<int>(type: "int", nullable: true),
                    STYPE = table.Column<int>(type: "int", nullable: true),
                    DATEING = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HEUREING = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DATELASTMODIF = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PROCESS = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NUMERISATION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    COULEUR = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    STRUCTURE1 = table.Column<int>(type: "int", nullable: true),
                    ACHARGE = table.Column<int>(type: "int", nullable: true),
                    ARECEVOIR = table.Column<int>(type: "int", nullable: true),
                    ECHEANCIER = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DESIGNATION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PROVENANCE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NBDOCS = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ugcode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ugOrGroupageCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UGDESIGNATION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    entree = table.Column<int>(type: "int", nullable: true),
                    autresHonoraires = table.Column<DateTime>(type: "datetime2", nullable: true),
                    fraisAvances = table.Column<int>(type: "int", nullable: true)
                });
        }
    }
}
