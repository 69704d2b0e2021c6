/*
 * Describes the column set of a code-lookup table for an Entity Framework Core migration. Build
 * receives the ColumnsBuilder that a CreateTable column lambda supplies and returns one object
 * whose properties each hold an add-column builder. CreateTable reads the returned object's
 * property names as the column names, because no column here passes an explicit name. Renaming a
 * property therefore renames its database column.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Holds one builder per column so that later table setup can refer to the columns by
        /// property.
        /// </summary>
        private sealed class CodeTableColumns
        {
            /// <summary>
            /// Code and the descriptions pass no nullable argument, so they are created NOT NULL.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Code { get; set; }
            public OperationBuilder<AddColumnOperation> Description { get; set; }
            public OperationBuilder<AddColumnOperation> ShortDescription { get; set; }
            public OperationBuilder<AddColumnOperation> Flag1 { get; set; }
            public OperationBuilder<AddColumnOperation> Flag2 { get; set; }
            public OperationBuilder<AddColumnOperation> Flag3 { get; set; }
            public OperationBuilder<AddColumnOperation> Flag4 { get; set; }
            public OperationBuilder<AddColumnOperation> Flag5 { get; set; }
            /// <summary>
            /// The rowVersion flag makes the database stamp this eight-byte value on each insert
            /// and update, so it can serve as a concurrency token.
            /// </summary>
            public OperationBuilder<AddColumnOperation> RowVersion { get; set; }
            /// <summary>
            /// The audit columns allow null, so a row can be inserted without who or when values.
            /// </summary>
            public OperationBuilder<AddColumnOperation> CreatedBy { get; set; }
            public OperationBuilder<AddColumnOperation> CreatedDate { get; set; }
            public OperationBuilder<AddColumnOperation> ModifiedBy { get; set; }
            public OperationBuilder<AddColumnOperation> ModifiedDate { get; set; }
            /// <summary>
            /// Number1 allows null, while Number2 and Number3 are NOT NULL, so inserts must supply
            /// them.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Number1 { get; set; }
            public OperationBuilder<AddColumnOperation> Reference { get; set; }
            public OperationBuilder<AddColumnOperation> Flag6 { get; set; }
            public OperationBuilder<AddColumnOperation> Flag7 { get; set; }
            public OperationBuilder<AddColumnOperation> Flag8 { get; set; }
            public OperationBuilder<AddColumnOperation> Number2 { get; set; }
            public OperationBuilder<AddColumnOperation> Number3 { get; set; }
            public OperationBuilder<AddColumnOperation> Text15 { get; set; }
            public OperationBuilder<AddColumnOperation> Text50 { get; set; }
            /// <summary>
            /// With precision 5 and scale 2, the range is -999.99 to 999.99; for example, 12.5 is
            /// stored as 12.50.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Rate { get; set; }
            public OperationBuilder<AddColumnOperation> Text3 { get; set; }
            /// <summary>
            /// The eight note columns are unbounded, nullable text.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Notes1 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes2 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes3 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes4 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes5 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes6 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes7 { get; set; }
            public OperationBuilder<AddColumnOperation> Notes8 { get; set; }

            /// <summary>
            /// Each table.Column call only records an AddColumnOperation; nothing reaches the
            /// database until the migration runs. Value-type and string columns given no nullable
            /// argument, such as the flags and Rate, are NOT NULL.
            /// </summary>
            internal static CodeTableColumns Build(ColumnsBuilder table)
            {
                return new CodeTableColumns{Code = table.Column<string>("nvarchar(3)", maxLength: 3), Description = table.Column<string>("nvarchar(50)", maxLength: 50), ShortDescription = table.Column<string>("nvarchar(15)", maxLength: 15), Flag1 = table.Column<bool>("bit"), Flag2 = table.Column<bool>("bit"), Flag3 = table.Column<bool>("bit"), Flag4 = table.Column<bool>("bit"), Flag5 = table.Column<bool>("bit"), RowVersion = table.Column<byte[]>("timestamp(8)", maxLength: 8, rowVersion: true, fixedLength: true), CreatedBy = table.Column<string>("nvarchar(25)", maxLength: 25, nullable: true), CreatedDate = table.Column<DateTime>("datetime", nullable: true), ModifiedBy = table.Column<string>("nvarchar(25)", maxLength: 25, nullable: true), ModifiedDate = table.Column<DateTime>("datetime", nullable: true), Number1 = table.Column<int>("int", nullable: true), Reference = table.Column<string>("nvarchar(20)", maxLength: 20, nullable: true), Flag6 = table.Column<bool>("bit"), Flag7 = table.Column<bool>("bit"), Flag8 = table.Column<bool>("bit"), Number2 = table.Column<int>("int"), Number3 = table.Column<int>("int"), Text15 = table.Column<string>("nvarchar(15)", maxLength: 15, nullable: true), Text50 = table.Column<string>("nvarchar(50)", maxLength: 50, nullable: true), Rate = table.Column<decimal>("numeric(5,2)"), Text3 = table.Column<string>("nvarchar(3)", maxLength: 3, nullable: true), Notes1 = table.Column<string>("nvarchar(max)", nullable: true), Notes2 = table.Column<string>("nvarchar(max)", nullable: true), Notes3 = table.Column<string>("nvarchar(max)", nullable: true), Notes4 = table.Column<string>("nvarchar(max)", nullable: true), Notes5 = table.Column<string>("nvarchar(max)", nullable: true), Notes6 = table.Column<string>("nvarchar(max)", nullable: true), Notes7 = table.Column<string>("nvarchar(max)", nullable: true), Notes8 = table.Column<string>("nvarchar(max)", nullable: true)};
            }
        }
    }
}
