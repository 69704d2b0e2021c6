/*
 * Defines the 48 columns of one table for the InitialCreate migration. BuildColumns receives the
 * ColumnsBuilder that EF Core's CreateTable passes to its columns factory. It returns a
 * TableColumns object that holds one add-column builder per column. A named class takes the place
 * of the usual anonymous type, and EF Core reads its properties to name each column unless a
 * builder sets a name itself. Every column except Id, Column28 and Column40 allows null.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate
    {
        /// <summary>
        /// Each property holds the builder for one column. The property name becomes the column
        /// name, so renaming a property renames the column in the schema unless its builder in
        /// BuildColumns passes an explicit name.
        /// </summary>
        private sealed class TableColumns
        {
            /// <summary>
            /// Id is the only identity column. The "1, 1" annotation means a seed of 1 and a step
            /// of 1, so the first rows inserted get 1, 2 and 3 in turn.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Id { get; set; }
            public OperationBuilder<AddColumnOperation> Column2 { get; set; }
            public OperationBuilder<AddColumnOperation> Column3 { get; set; }
            public OperationBuilder<AddColumnOperation> Column4 { get; set; }
            public OperationBuilder<AddColumnOperation> Column5 { get; set; }
            public OperationBuilder<AddColumnOperation> Column6 { get; set; }
            /// <summary>
            /// Column7, Column21 and Column32 use the SQL date type, so a DateTime written to them
            /// keeps only the calendar day and loses its time of day.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column7 { get; set; }
            public OperationBuilder<AddColumnOperation> Column8 { get; set; }
            /// <summary>
            /// Column9 to Column12, Column23 and Column25 map double to SQL Server float. Float
            /// stores approximate binary values, not exact decimals, unlike the numeric columns
            /// below.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column9 { get; set; }
            public OperationBuilder<AddColumnOperation> Column10 { get; set; }
            public OperationBuilder<AddColumnOperation> Column11 { get; set; }
            public OperationBuilder<AddColumnOperation> Column12 { get; set; }
            public OperationBuilder<AddColumnOperation> Column13 { get; set; }
            public OperationBuilder<AddColumnOperation> Column14 { get; set; }
            public OperationBuilder<AddColumnOperation> Column15 { get; set; }
            public OperationBuilder<AddColumnOperation> Column16 { get; set; }
            public OperationBuilder<AddColumnOperation> Column17 { get; set; }
            public OperationBuilder<AddColumnOperation> Column18 { get; set; }
            public OperationBuilder<AddColumnOperation> Column19 { get; set; }
            public OperationBuilder<AddColumnOperation> Column20 { get; set; }
            public OperationBuilder<AddColumnOperation> Column21 { get; set; }
            public OperationBuilder<AddColumnOperation> Column22 { get; set; }
            public OperationBuilder<AddColumnOperation> Column23 { get; set; }
            public OperationBuilder<AddColumnOperation> Column24 { get; set; }
            public OperationBuilder<AddColumnOperation> Column25 { get; set; }
            public OperationBuilder<AddColumnOperation> Column26 { get; set; }
            public OperationBuilder<AddColumnOperation> Column27 { get; set; }
            /// <summary>
            /// Column28 is an nvarchar(150) built with nullable false, so the database rejects an
            /// insert that leaves it null.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column28 { get; set; }
            public OperationBuilder<AddColumnOperation> Column29 { get; set; }
            /// <summary>
            /// Column30, Column31, Column34, Column35, Base, Column42, Column43 and Column45 are
            /// numeric(15,2): 15 digits in all, 2 after the point. For example, 1234567890123.45
            /// fits but 12345678901234.50 overflows.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column30 { get; set; }
            public OperationBuilder<AddColumnOperation> Column31 { get; set; }
            public OperationBuilder<AddColumnOperation> Column32 { get; set; }
            public OperationBuilder<AddColumnOperation> Column33 { get; set; }
            public OperationBuilder<AddColumnOperation> Column34 { get; set; }
            public OperationBuilder<AddColumnOperation> Column35 { get; set; }
            public OperationBuilder<AddColumnOperation> Column36 { get; set; }
            /// <summary>
            /// In C# this property is named Base, but its builder fixes the database name to
            /// lowercase base, so the column name does not follow the property name.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Base { get; set; }
            public OperationBuilder<AddColumnOperation> Column38 { get; set; }
            public OperationBuilder<AddColumnOperation> Column39 { get; set; }
            /// <summary>
            /// Column40 is an int built with nullable false and no default value, so every inserted
            /// row must supply it.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column40 { get; set; }
            public OperationBuilder<AddColumnOperation> Column41 { get; set; }
            public OperationBuilder<AddColumnOperation> Column42 { get; set; }
            public OperationBuilder<AddColumnOperation> Column43 { get; set; }
            public OperationBuilder<AddColumnOperation> Column44 { get; set; }
            public OperationBuilder<AddColumnOperation> Column45 { get; set; }
            public OperationBuilder<AddColumnOperation> Column46 { get; set; }
            /// <summary>
            /// Column47 is the only numeric(12,2) column. Its largest value is 9999999999.99, three
            /// integer digits fewer than the numeric(15,2) columns allow.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column47 { get; set; }
            /// <summary>
            /// Adding a column needs both a property here and an assignment in BuildColumns.
            /// Without the assignment the property is never given a builder.
            /// </summary>
            public OperationBuilder<AddColumnOperation> Column48 { get; set; }
        }

        /// <summary>
        /// Each call only records an AddColumnOperation through the given ColumnsBuilder and runs
        /// nothing against the database. The generic type sets the CLR type, and the type argument
        /// gives the exact SQL Server store type. For each nvarchar column, maxLength repeats the
        /// length in the store type so the model and the database agree.
        /// </summary>
        private static TableColumns BuildColumns(ColumnsBuilder table) => new TableColumns
        {
                Id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                Column2 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                Column3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                Column4 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                Column5 = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                Column6 = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                Column7 = table.Column<DateTime>(type: "date", nullable: true),
                Column8 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                Column9 = table.Column<double>(type: "float", nullable: true),
                Column10 = table.Column<double>(type: "float", nullable: true),
                Column11 = table.Column<double>(type: "float", nullable: true),
                Column12 = table.Column<double>(type: "float", nullable: true),
                Column13 = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                Column14 = table.Column<bool>(type: "bit", nullable: true),
                Column15 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                Column16 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                Column17 = table.Column<int>(type: "int", nullable: true),
                Column18 = table.Column<int>(type: "int", nullable: true),
                Column19 = table.Column<int>(type: "int", nullable: true),
                Column20 = table.Column<int>(type: "int", nullable: true),
                Column21 = table.Column<DateTime>(type: "date", nullable: true),
                Column22 = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                Column23 = table.Column<double>(type: "float", nullable: true),
                Column24 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                Column25 = table.Column<double>(type: "float", nullable: true),
                Column26 = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                Column27 = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                Column28 = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: false),
                Column29 = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                Column30 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column31 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column32 = table.Column<DateTime>(type: "date", nullable: true),
                Column33 = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
                Column34 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column35 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column36 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                Base = table.Column<decimal>(type: "numeric(15,2)", name: "base", nullable: true),
                Column38 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                Column39 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                Column40 = table.Column<int>(type: "int", nullable: false),
                Column41 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                Column42 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column43 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column44 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                Column45 = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                Column46 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                Column47 = table.Column<decimal>(type: "numeric(12,2)", nullable: true),
                Column48 = table.Column<int>(type: "int", nullable: true)
        };
    }
}
