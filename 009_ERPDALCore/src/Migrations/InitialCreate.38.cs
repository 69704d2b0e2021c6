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
            // The decimal(18,2) columns keep two fractional digits: 7.5 leave days is stored as
            // 7.50, but 7.125 cannot be kept exactly. EndMonth may be null while StartMonth is
            // required. TotalOnNightShiftBefore22 holds whole numbers only.
            migrationBuilder.CreateTable(
                name: "AttendancePerMonth",
                columns: table => new
                {
                    YearId = table.Column<int>(type: "int", nullable: false),
                    MonthId = table.Column<int>(type: "int", nullable: false),
                    StartMonth = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndMonth = table.Column<DateTime>(type: "datetime2", nullable: true),
                    TotalDay = table.Column<int>(type: "int", nullable: false),
                    TotalWorkingDayPerMonth = table.Column<int>(type: "int", nullable: false),
                    TotalWorkingDay = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalLeaveDay = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalLateMinutes = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OT150 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OT200 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OT300 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalOnSite = table.Column<bool>(type: "bit", nullable: false),
                    HasData = table.Column<bool>(type: "bit", nullable: false),
                    TotalGenDay = table.Column<int>(type: "int", nullable: false),
                    TotalOnNightShift = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalOnNightShift22AndLater = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalOnNightShiftBefore22 = table.Column<int>(type: "int", nullable: false),
                    TotalMinuteOvertime = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalAttPerMonth = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalWorkingSalary = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalWorkingHour = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows only one row per year and month pair, so a second
                    // insert for the same pair fails. No employee column is part of the key, so
                    // the table holds one summary row per month, not one per person.
                    table.PrimaryKey("PK_AttendancePerMonth_YearIdMonthId", x => new { x.YearId, x.MonthId });
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting drops the table together with every stored monthly summary.
            migrationBuilder.DropTable(
                name: "AttendancePerMonth");
        }
    }
}
