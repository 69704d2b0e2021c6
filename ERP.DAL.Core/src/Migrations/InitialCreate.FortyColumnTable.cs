/*
 * Adds to the InitialCreate migration a static helper that records one create-table operation on a
 * supplied MigrationBuilder, with forty fixed columns under a table name chosen by the caller. The
 * columns use SQL Server types: bit, int, varbinary(max), nvarchar(max), datetime2 and
 * decimal(18,2). Each column's nullability is set one by one, so the CLR type alone does not
 * decide it. For example, Column05 and Column11 are both DateTime, but only Column11 is NOT NULL.
 * The call declares no primary key, index or constraint.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The operation is only queued on the builder and runs when the migration is applied. The
        /// name becomes the table name as given, and no schema is passed, so the table lands in the
        /// provider's default schema. Calling this twice with the same name queues two creates of
        /// one table, and the second fails when the migration is applied.
        /// </summary>
        private static void CreateTableColumns(MigrationBuilder migrationBuilder, string name)
        {
            // Each property name of the anonymous object becomes a column name, in the order
            // written. Columns marked nullable false become NOT NULL, so inserts must supply them.
            // The three decimal(18,2) columns keep two fractional digits, so SQL Server stores
            // 12.345 as 12.35.
            migrationBuilder.CreateTable(
                name: name,
                columns: table => new
                {
                    Column01 = table.Column<bool>(type: "bit", nullable: false),
                    Column02 = table.Column<int>(type: "int", nullable: false),
                    Column03 = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    Column04 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column05 = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Column06 = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Column07 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column08 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column09 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column10 = table.Column<int>(type: "int", nullable: false),
                    Column11 = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Column12 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column13 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column14 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    Column15 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    Column16 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    Column17 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column18 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column19 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column20 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column21 = table.Column<bool>(type: "bit", nullable: true),
                    Column22 = table.Column<bool>(type: "bit", nullable: true),
                    Column23 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column24 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column25 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column26 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column27 = table.Column<int>(type: "int", nullable: false),
                    Column28 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column29 = table.Column<bool>(type: "bit", nullable: false),
                    Column30 = table.Column<bool>(type: "bit", nullable: false),
                    Column31 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column32 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column33 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column34 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column35 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column36 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Column37 = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Column38 = table.Column<int>(type: "int", nullable: true),
                    Column39 = table.Column<bool>(type: "bit", nullable: true),
                    Column40 = table.Column<string>(type: "nvarchar(max)", nullable: true)
                });
        }
    }
}
