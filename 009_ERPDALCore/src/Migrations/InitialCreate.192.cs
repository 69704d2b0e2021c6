using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Runs when this migration is applied to a database. Entity Framework then records the
        /// migration in its history table and will not run it again there. After that, schema
        /// changes go in a new migration, because edits to this one never reach databases that
        /// already have it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Employees",
                columns: table => new
                {
                    Id = table.Column<int>(
                            type: "int",
                            nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AssignedCustomerId = table.Column<int>(
                            type: "int",
                            nullable: false),
                    AssignedEmployeeId = table.Column<int>(
                            type: "int",
                            nullable: false),
                    AssignedSupplierId = table.Column<string>(
                            type: "nvarchar(35)",
                            maxLength: 35,
                            nullable: true),
                    City = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    Email = table.Column<string>(
                            type: "nvarchar(60)",
                            maxLength: 60,
                            nullable: true),
                    EmployeeTxt1 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: false),
                    EmployeeTxt10 = table.Column<int>(
                            type: "int",
                            nullable: false),
                    EmployeeTxt2 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: true),
                    EmployeeTxt3 = table.Column<decimal>(
                            type: "numeric(15,3)",
                            nullable: false),
                    EmployeeTxt4 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt5 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt6 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt7 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt8 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt11 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt9 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal1 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: false),
                    EmployeeVal2 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: false),
                    EmployeeVal3 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeVal4 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeVal5 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal6 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal7 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal8 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal9 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: true),
                    EmplTxt1 = table.Column<string>(
                            type: "nvarchar(20)",
                            maxLength: 20,
                            nullable: true),
                    EmplTxt2 = table.Column<string>(
                            type: "nvarchar(6)",
                            maxLength: 6,
                            nullable: true),
                    EmplTxt3 = table.Column<string>(
                            type: "nvarchar(3)",
                            maxLength: 3,
                            nullable: true),
                    EmplTxt4 = table.Column<string>(
                            type: "nvarchar(6)",
                            maxLength: 6,
                            nullable: true),
                    EmplTxt5 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: true),
                    EmplTxt6 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: true),
                    EmplTxt7 = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    EmplTxt8 = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    EmplTxt9 = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    Timestamp = table.Column<byte[]>(
                            type: "timestamp(8)",
                            maxLength: 8,
                            rowVersion: true,
                            nullable: false,
                            fixedLength: true),
                    UsePayroll = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    Zip = table.Column<string>(
                            type: "nvarchar(6)",
                            maxLength: 6,
                            nullable: true),
                    ProjectTxt1 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: true),
                    PrpjTxt1 = table.Column<string>(
                            type: "nvarchar(15)",
                            maxLength: 15,
                            nullable: true),
                    PrpjTxt2 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: true),
                    PrpjTxt3 = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    PrpjTxt4 = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    PrpjTxt5 = table.Column<string>(
                            type: "nvarchar(100)",
                            maxLength: 100,
                            nullable: true),
                    PrpjTxt6 = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    ProjectTxt10 = table.Column<int>(
                            type: "int",
                            nullable: false),
                    ProjectTxt11 = table.Column<int>(
                            type: "int",
                            nullable: false),
                    ProjectTxt12 = table.Column<long>(
                            type: "bigint",
                            nullable: true),
                    ProjectTxt13 = table.Column<long>(
                            type: "bigint",
                            nullable: false),
                    NotesIntern = table.Column<string>(
                            type: "nvarchar(max)",
                            nullable: true)
                });
        }
    }
}
