using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The empty constraints block adds no key, so the unique index below is the only
            // uniqueness rule on this table. The bit columns and IndicatorProject are not
            // nullable, so every insert must supply them. The date columns keep no time of day.
            // Reference as numeric(12,2) holds at most 10 digits before the point, up to
            // 9999999999.99. Phone1 and Phone2 are smallint, which caps them at 32767.
            migrationBuilder.CreateTable(
                name: "ENTERPRISE",
                columns: table => new
                {
                    EnterpriseCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    CIF = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    BusinessName = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    ShortName = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    CommercialName = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    AddressId = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    EnterpriseNumberId = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ContactPhone = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    DateCreated = table.Column<DateTime>(type: "date", nullable: true),
                    UserId = table.Column<int>(type: "int", nullable: true),
                    Phone1 = table.Column<short>(type: "smallint", nullable: true),
                    Phone2 = table.Column<short>(type: "smallint", nullable: true),
                    PhoneCountry1 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    PhoneCountry2 = table.Column<string>(type: "nvarchar(16)", maxLength: 16, nullable: true),
                    ContactPerson = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Reference = table.Column<decimal>(type: "numeric(12,2)", nullable: true),
                    Garage = table.Column<bool>(type: "bit", nullable: false),
                    OfSoftware = table.Column<bool>(type: "bit", nullable: false),
                    OfConstruction = table.Column<bool>(type: "bit", nullable: false),
                    OfCrm = table.Column<bool>(type: "bit", nullable: false),
                    TbidFrontSidePath = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    TbidRearSidePath = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ForeignBankSwift = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    VatCodeId = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ExportYear = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    SystemVersion = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Language = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    CompnayTypeId = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    PrimaryCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    DateModified = table.Column<DateTime>(type: "date", nullable: true),
                    AccountantCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    AccountingStartDate = table.Column<DateTime>(type: "date", nullable: true),
                    AccountingEndDate = table.Column<DateTime>(type: "date", nullable: true),
                    WorkModel = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    EmailDelegate = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    EmailAdministration = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    EmailContact = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    IndicatorProject = table.Column<int>(type: "int", nullable: false),
                    IndicatorFollowPurchases = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true)
                },
                constraints: table =>
                {
                });

            // This runs after CreateTable because the index needs the table. Both columns are
            // non-nullable, so every row is covered, and inserting a second row with the same
            // EnterpriseCode and CIF pair fails. The same code with a different CIF is still
            // allowed.
            migrationBuilder.CreateIndex(
                name: "EMPRESA_PK",
                table: "ENTERPRISE",
                columns: new[] { "EnterpriseCode", "CIF" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes the EMPRESA_PK index, so no separate DropIndex is
            // needed. Rolling back deletes every stored company row.
            migrationBuilder.DropTable(
                name: "ENTERPRISE");
        }
    }
}
