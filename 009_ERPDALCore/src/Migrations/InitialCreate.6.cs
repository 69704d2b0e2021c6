#nullable disable
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1861 // Prefer 'static readonly' fields over constant array arguments if the called method is called repeatedly and is not mutating the passed array

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Applies the schema by creating All_Branches with every column and its primary key in one
        /// step. It expects that no table of this name exists yet, otherwise the create fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every non-nullable column without a default must be supplied on insert. Decimal, bit
            // and int columns such as Latitude, Stopped or LastTagCode reject NULL, so callers
            // must send zero or false rather than leaving them out. The numeric(15,2) columns keep
            // two decimal places, so a latitude of 51.5074 is stored rounded to two places, as
            // 51.51. The nvarchar lengths are enforced by the server, so a five-character
            // BranchCode or an eleven-character BranchName makes the insert fail instead of being
            // cut short. RowVersion is a timestamp column that SQL Server rewrites on every
            // update, and Entity Framework Core compares it on save so that a stale edit raises a
            // concurrency exception instead of overwriting a newer one. Columns typed "date" drop
            // the time of day, while the "datetime" columns keep it.
            migrationBuilder.CreateTable(
                name: "All_Branches",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    BranchCode = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    BranchName = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "date", nullable: false),
                    Stopped = table.Column<bool>(type: "bit", nullable: false),
                    CompanyName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SalesManager = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Country = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Email = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    City = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Latitude = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Longitude = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    OpenningDay = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    PaidRent = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg1 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg2 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg3 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg4 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg5 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg6 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg7 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentCurr = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Salon = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Warehouse = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    PrevCode = table.Column<int>(type: "int", nullable: true),
                    ResponsibleId = table.Column<int>(type: "int", nullable: true),
                    RentEnd = table.Column<DateTime>(type: "date", nullable: true),
                    LeaseEnd = table.Column<DateTime>(type: "date", nullable: true),
                    Address = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CurrRent = table.Column<DateTime>(type: "datetime", nullable: true),
                    Landlord = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    RowVersion = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    PhoneNumber = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    MISDBName = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    PaidUntil = table.Column<DateTime>(type: "datetime", nullable: true),
                    ExternalDb = table.Column<bool>(type: "bit", nullable: false),
                    STRZIP = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    STRZIP1 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    STRZIP2 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    PrinterAt = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    PrinterBar = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    PrinterInv = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    KitchenTicket = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    SyncFinish = table.Column<DateTime>(type: "datetime", nullable: true),
                    SyncStart = table.Column<DateTime>(type: "datetime", nullable: true),
                    SyncData = table.Column<DateTime>(type: "date", nullable: true),
                    ElectronicDataTransmissionRunning = table.Column<bool>(type: "bit", nullable: false),
                    Credit = table.Column<bool>(type: "bit", nullable: true),
                    IP2 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Credit1 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    Credit2 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    Email1 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    LastUpdate = table.Column<DateTime>(type: "datetime", nullable: true),
                    Rented = table.Column<bool>(type: "bit", nullable: true),
                    IP3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Landlord1 = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                    Landlord2 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Landlord3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Landlord4 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    RentCurr1 = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    ResponsibleId1 = table.Column<int>(type: "int", nullable: false),
                    ResponsibleId2 = table.Column<int>(type: "int", nullable: false),
                    Website = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    LastTagCode = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Identity seed 1 and step 1 means SQL Server assigns id itself; inserts must
                    // leave it unset, and the key is never reused after a row is deleted, so the
                    // first branch gets 1, the next 2.
                    table.PrimaryKey("PK_All_Branches", x => x.id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by dropping the whole table, which permanently deletes all branch rows
            // along with it.
            migrationBuilder.DropTable(
                name: "All_Branches");
        }
    }
}
