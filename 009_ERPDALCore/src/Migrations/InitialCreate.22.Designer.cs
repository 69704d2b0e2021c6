using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{

    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration

    {
        protected override void Up(MigrationBuilder migrationBuilder)


        { migrationBuilder.CreateTable(
                name: "TB_CO_AGENCE_BAN",
                columns: table => new
                {
                    COA_Id = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    COA_EMC_Id = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    COA_Address = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Zip = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_City = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_State = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Phone = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Telefax = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Status = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_DateStatus = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_IsReconciled = table.Column<bool>(type: "bit", nullable: false),
                    COA_TimeSigning = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, maxLength: 8, fixedLength: true, nullable: false),
                    COA_LandPhone = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    COA_DateClosePeriod4 = table.Column<DateTime>(type: "datetime", nullable: true),
                    COA_Fax = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    COA_DateClosePeriod2 = table.Column<DateTime>(type: "datetime", nullable: true),
                    COA_ExcelFile = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_PrefixMessage = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_ReportModel = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_SubMessage = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_LineNumber = table.Column<string>(type: "char(1)", unicode: false, fixedLength: true, maxLength: 1, nullable: false),
                    COA_NatAccntNo = table.Column<int>(type: "int", nullable: false),
                    COA_BalanceAmount = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    COA_DecBaseRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    COA_Turnover = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    COA_SubPart = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_BackandLabel = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_BackSummary = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_BackSummaryLabel = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_LastUpdate = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    COA_PositionCurrency = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OfflineClearingBank = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OfflineDelay = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineDebtor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineCreditor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_DefaultSwiftCharges = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineChargesDebtor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineChargesCreditor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_NbDays = table.Column<int>(type: "int", nullable: false),
                    COA_OnlineChargesIntryp = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineSWIFTChargesOld = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineSWIFTChargesNew = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlinePrefix = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_SWIFTPrefix = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_MessageOnline = table.Column<string>(type: "nvarchar(max)", nullable: true)},
                constraints: table =>
                {
                    table.PrimaryKey("PK_TB_CO_AGENCE_BAN", x => x.COA_Id);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "TB_CO_AGENCE_BAN");
        }
    }
}
