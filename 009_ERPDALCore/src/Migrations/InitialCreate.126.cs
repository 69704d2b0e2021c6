using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Up runs when the migration is applied and creates the Absence table. Running it again on
        /// a database that already has the table fails, because the table name is taken.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column except Absence_Id and Payroll_Period_Setup_Id is nullable, so a row can
            // be saved with only a payroll period set. Payroll_Period_Setup_Id is a non-null int
            // with no foreign key here, so the database accepts any int, and an entity that never
            // sets it is saved with 0. The "date" columns (Leave_Date_Time, CreatedAt, Is_Holiday
            // and the others) drop the time of day, so 14:30 on a leave date reads back as
            // midnight. Each numeric(15,2) column keeps two decimal places and at most 13 digits
            // before the point: 7.5 hours is stored as 7.50. SQL Server rejects any string longer
            // than its nvarchar length, for example a fifth character in Emp_Code.
            migrationBuilder.CreateTable(
                name: "Absence",
                columns: table => new
                {
                    Absence_Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Active = table.Column<int>(type: "int", nullable: true),
                    Processed = table.Column<bool>(type: "bit", nullable: true),
                    Emp_CardID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Emp_Code = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    Doc_Code = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Doc_No = table.Column<string>(type: "nvarchar(14)", maxLength: 14, nullable: true),
                    Leave_Date = table.Column<DateTime>(type: "date", nullable: true),
                    Expected_Return_Date = table.Column<DateTime>(type: "date", nullable: true),
                    Total_Hours = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Total_Minutes = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Total_Days = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Actual_Work_Hours = table.Column<int>(type: "int", nullable: true),
                    Leave_Permission_Hours = table.Column<int>(type: "int", nullable: true),
                    Actual_Leave_In_Mintues = table.Column<int>(type: "int", nullable: true),
                    Leave_Hours = table.Column<int>(type: "int", nullable: true),
                    Leave_Mintues = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Location_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Leave_From = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Leave_To = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Document_Type = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Leave_Date_TMP = table.Column<DateTime>(type: "date", nullable: true),
                    Exp_Return_Date_TMP = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Start_Time = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Total_Hours_In_Day = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Is_Holiday = table.Column<DateTime>(type: "date", nullable: true),
                    Total_Hours_In_HOliday = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Department_Id = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Section_Id = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Job_Id = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    synced = table.Column<bool>(type: "bit", nullable: true),
                    TransactionID = table.Column<int>(type: "int", nullable: true),
                    CreatedBy = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CreatedIP = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CreatedMAC = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModifiedBy = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModifiedIP = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModifiedMAC = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Approval_Status = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Branch_Id = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    synced_By = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Period_Code = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "date", nullable: true),
                    Ref_Emp_Code = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    Ref_Doc_No = table.Column<string>(type: "nvarchar(14)", maxLength: 14, nullable: true),
                    Company_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Division_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Grade_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Category_Code = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Nationality_Code = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Religion_Code = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Shift_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Group_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Reference_No = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    Leave_From_Time_In_Minutes = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Sync_Error = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    Leave_From_Time = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    Approved_By = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Leave_To_Time = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    Leave_Date_Time = table.Column<DateTime>(type: "date", nullable: true),
                    Payroll_Period_Setup_Id = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // SQL Server fills Absence_Id from the identity defined above, starting at 1
                    // and stepping by 1. An insert that supplies its own value fails unless
                    // IDENTITY_INSERT is on. SQL Server makes this key clustered by default, so
                    // rows are stored in Absence_Id order.
                    table.PrimaryKey("PK_Absence", x => x.Absence_Id);
                });
        }
    }
}
