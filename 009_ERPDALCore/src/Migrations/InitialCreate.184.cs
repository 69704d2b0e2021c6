using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// EF Core runs Up when this migration is applied, and its history table keeps it from
        /// running twice on the same database.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ID is an identity column starting at 1 and stepping by 1, and it alone forms the
            // key, so inserts never supply it. MontantHT, at numeric(8,2), tops out at 999999.99,
            // while the other amounts reach 9999999999999.99; more integer digits than that raise
            // an overflow error. Date and DateOperation are SQL date columns, so any time of day
            // is dropped. Strings longer than their column, such as a NoPiece over 3 characters,
            // are rejected by SQL Server.
            migrationBuilder.CreateTable(
                name: "ACCarteDeCredit",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Compte = table.Column<int>(type: "int", nullable: false),
                    CodeDevise = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    TauxDevise = table.Column<int>(type: "int", nullable: false),
                    Montant = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Date = table.Column<DateTime>(type: "date", nullable: true),
                    NoPiece = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    Commentaires = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    Users = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Quantite = table.Column<int>(type: "int", nullable: false),
                    MontantHT = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    MontantTTC = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Categorie1 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Categorie2 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    MontantRetenue = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    BaseTTVA = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    SIRET = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    CodeMonnaie = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    CodeOperation = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CodeObjetMessage = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    LotID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CodeImageACCarte = table.Column<int>(type: "int", nullable: false),
                    ID_IMPTR = table.Column<int>(type: "int", nullable: true),
                    LibelleLibreIMPTR = table.Column<int>(type: "int", nullable: false),
                    LIBRENC = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    IntervalLigneTTVA = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    TVA_TTC = table.Column<bool>(type: "bit", nullable: false),
                    DateOperation = table.Column<DateTime>(type: "date", nullable: true),
                    IntervalCompteTVA = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    UserName = table.Column<byte[]>(type: "varbinary(200)", maxLength: 200, nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_ACCarteDeCredit", x => x.ID));
        }
    }
}
