using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations;

/// <inheritdoc />
[DbContext(typeof(ERPContext))]
[Migration("20220829202726_InitialCreate")]
public partial class InitialCreate : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // FractionID is an identity seeded at 1 with step 1, so SQL Server assigns it and inserts
        // must leave it out. FROM_DATE, ORG_LEVEL, JOB_LEVEL, MOKHATARAT_COEFFICIENT and every bit
        // column are NOT NULL, so each row needs values for them. Decimal limits follow precision:
        // numeric(8,2) tops out at 999999.99, numeric(12,2) at 9999999999.99 and numeric(15,2) at
        // 9999999999999.99. The short nvarchar coefficient columns reject longer text on insert or
        // update. FROM_TIME_1 and TO_TIME_1 are date, so any time of day is dropped. FROM_TIME_2
        // and TO_TIME_2 are time only.
        migrationBuilder.CreateTable(
                name: "TBL_FractionInfo",
                columns: table => new
                {
                FractionID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                FROM_DATE = table.Column<int>(type: "int", nullable: false),
                DESCRIPTION = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                SALARY_PART = table.Column<decimal>(type: "numeric(8,2)", nullable: true),
                CALCULATION_FORMULA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                PRIORITY = table.Column<int>(type: "int", nullable: true),
                DAY_MARRIED_ALLOWANCE = table.Column<bool>(type: "bit", nullable: false),
                DAY_CHILD_OLDER_ALLOWANCE = table.Column<bool>(type: "bit", nullable: false),
                DAY_CHILD_YOUNGER_ALLOWANCE = table.Column<bool>(type: "bit", nullable: false),
                YEARLY_STEP_POINT_RANKING_COEFFICIENT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                KEY_POINT_RANKING_COEFFICIENT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                PART_ORG_JOB_LEVEL_RANK_COEFFICIENT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                SALARY_CLASSIFICATION_COEFFICIENT = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                APPLICABILITY_TYPE = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                INFORM_ALLOWANCE_COEFFICIENT = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                WORK_PLACE_COEFFICIENT = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                WEEKLY_COEFFICIENT = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                FROM_TIME_1 = table.Column<DateTime>(type: "date", nullable: true),
                TO_TIME_1 = table.Column<DateTime>(type: "date", nullable: true),
                FROM_TIME_2 = table.Column<TimeSpan>(type: "time", nullable: true),
                TO_TIME_2 = table.Column<TimeSpan>(type: "time", nullable: true),
                EQUALIZATION_TYPE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                FMONTH_MIN_CASH_PAY = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                TMONTH_MIN_CASH_PAY = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                SALARY_KIND = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                FARZAND_HAFEZ = table.Column<bool>(type: "bit", nullable: false),
                FARZAND_TAHSILI = table.Column<bool>(type: "bit", nullable: false),
                FARZAND_HAFEZ_E = table.Column<bool>(type: "bit", nullable: false),
                SICKNESS = table.Column<bool>(type: "bit", nullable: false),
                MARRIED_EMPLOYEE = table.Column<bool>(type: "bit", nullable: false),
                MARRIED_ASSURED = table.Column<bool>(type: "bit", nullable: false),
                HAWFEH6 = table.Column<bool>(type: "bit", nullable: false),
                SALARY_TYPE = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                HEYAT_ELMI_SABET = table.Column<bool>(type: "bit", nullable: false),
                MOKHATARAT_COEFFICIENT = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                ORG_LEVEL = table.Column<int>(type: "int", nullable: false),
                PART_CODE = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                JOB_LEVEL = table.Column<int>(type: "int", nullable: false),
                PART_LEVEL_RANK_ID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
        {
                // By SQL Server default this key is clustered on FractionID. Renaming the
                // constraint takes a new migration.
                table.PrimaryKey("PK_TBL_FractionInfo", x => x.FractionID);
                });

        // TaskID is an identity seeded at 1 with step 1. Every other column is nullable, so a log
        // row can be written with any subset of fields. Most text is nvarchar(max). The bounded
        // columns are USERIP (30), LOG_DATE (10), LOG_TIME (8) and LOG_LEVEL (2); a time written
        // as 12:34:56 just fits the 8-character limit. PERSONNEL_NO is numeric(15,2), so stored
        // numbers carry two decimal places.
        migrationBuilder.CreateTable(
                name: "TBL_TASKLOG",
                columns: table => new
                {
                TaskID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                DESCRIPTION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                DESCRIPTION_MAIN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                MESSAGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                STATUS_TYPE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                REPORT_CODE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                HIT_ATTRIBUTES = table.Column<string>(type: "nvarchar(max)", nullable: true),
                ERROR_LOG_ID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                FRONTENDMETHODNAME = table.Column<string>(type: "nvarchar(max)", nullable: true),
                ERROR_MESSAGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                JSON_ERROR = table.Column<string>(type: "nvarchar(max)", nullable: true),
                STACK_MESSAGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                DATA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                DATA_OLD = table.Column<string>(type: "nvarchar(max)", nullable: true),
                PERSONNEL_NO = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                APP_ID = table.Column<int>(type: "int", nullable: true),
                SERVICE_ID = table.Column<int>(type: "int", nullable: true),
                WORK_FLOW_ID = table.Column<int>(type: "int", nullable: true),
                REFID = table.Column<int>(type: "int", nullable: true),
                USERIP = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                LOG_DATE = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                LOG_TIME = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                RESULT_COUNT = table.Column<int>(type: "int", nullable: true),
                LANG_ID = table.Column<int>(type: "int", nullable: true),
                LOG_LEVEL = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                TASK_TYPE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                MODULE_CODE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                SEARCH_VALUE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                CLASS_NAME = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
        {
                // By default this key is clustered on TaskID, so rows are kept in identity order.
                table.PrimaryKey("PK_TBL_TASKLOG", x => x.TaskID);
                });
    }
}
