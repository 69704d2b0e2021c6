using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CkSync is a SQL Server rowversion that the server sets on every insert and update.
            // EF Core checks it as a concurrency token, so saving a row whose value has changed
            // since it was read throws DbUpdateConcurrencyException. CodiceAffare,
            // CondizioniDiPagamento and both AppUserId columns are required, so inserts must
            // supply them. Longer strings than 6, 25 or 40 characters are rejected. The datetime
            // columns start at 1753 and round to about 3 ms.
            migrationBuilder.CreateTable(
                name: "LineeMercoOpportunita",
                columns: table => new
                {
                    CodiceAffare = table.Column<string>(
                        type: "nvarchar(6)",
                        maxLength: 6,
                        nullable: false),
                    CondizioniDiPagamento = table.Column<string>(
                        type: "nvarchar(40)",
                        maxLength: 40,
                        nullable: false),
                    CodiceAffareCollegato = table.Column<string>(
                        type: "nvarchar(6)",
                        maxLength: 6,
                        nullable: true),
                    CkSync = table.Column<byte[]>(
                        type: "timestamp(8)",
                        maxLength: 8,
                        rowVersion: true,
                        nullable: false,
                        fixedLength: true),
                    IdUtenteInserimento = table.Column<string>(
                        type: "nvarchar(25)",
                        maxLength: 25,
                        nullable: true),
                    DataInserimento = table.Column<DateTime>(
                        type: "datetime",
                        nullable: true),
                    IdOrganizationUnitUtenteInserimento = table.Column<string>(
                        type: "nvarchar(25)",
                        maxLength: 25,
                        nullable: true),
                    DataModifica = table.Column<DateTime>(
                        type: "datetime",
                        nullable: true),
                    Idutentemodifica = table.Column<int>(
                        type: "int",
                        nullable: true),
                    NoteAperturaCliente = table.Column<string>(
                        type: "nvarchar(max)",
                        nullable: true),
                    NoteChiusuraCliente = table.Column<string>(
                        type: "nvarchar(max)",
                        nullable: true),
                    NoteAperturaOperatore = table.Column<string>(
                        type: "nvarchar(max)",
                        nullable: true),
                    AppUserIdInserimento = table.Column<int>(
                        type: "int",
                        nullable: false),
                    AppUserIdModifica = table.Column<int>(
                        type: "int",
                        nullable: false)
                });
        }
    }
}
