using System;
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
        /// <summary>
        /// EF Core runs this once per database and then records the migration id in its history
        /// table. Edits here do not reach databases that have already applied it, so later schema
        /// changes need a new migration.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only PaymentTypeID is required. Every other column accepts null, so readers must
            // handle a missing rate, total or count as null rather than zero. All money, rate and
            // denomination columns are decimal(18,2): 18 digits in total with 2 after the point,
            // so at most 16 digits before it. A rate such as 1.2345 keeps only two decimal places,
            // and a value of 10^16 or more does not fit. The LC_COIN_ and LC_BANKNOTE_ columns use
            // the same decimal type, so they accept fractional values as well as whole counts.
            // Text columns are nvarchar(max) and have no length limit.
            migrationBuilder.CreateTable(
                name: "tbl_ACC_CashierMenu",
                columns: table => new
                {
                    PaymentTypeID = table.Column<int>(type: "int", nullable: false),
                    CashierMenuID = table.Column<int>(type: "int", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: true),
                    Top_Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Password = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ComputerName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValidationDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OpenNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CloseNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsOpen = table.Column<bool>(type: "bit", nullable: true),
                    OpenedIp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClosedIp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CompanyName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UsdTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    EuroTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    GoldTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OtherCurrTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    UsdAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    EuroAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    GoldAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OtherCurrAmounth = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalInFlow = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalOutFlow = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalLC = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalUSD = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalEuro = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalGold = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalOtherCurr = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningCurrInFlowAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningCurrOutFlowAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalUSD = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalEuro = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalGold = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalOtherAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LcCurrInTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ForeignCurrInTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LocCurrOutTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ForeignCurrOutTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CashierActualLCAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_1 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_5 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_10 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_25 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_50 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_100 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_100 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_200 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_500 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_1000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_5000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_10000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_20000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true)
                });
        }
    }
}
