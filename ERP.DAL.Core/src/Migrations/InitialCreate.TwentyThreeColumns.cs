/*
 * Defines the twenty-three columns of one SQL Server table for the InitialCreate migration. The
 * single helper method receives a ColumnsBuilder and calls its Column method once per column,
 * passing the CLR type, SQL Server store type, length and nullability. Each call returns an
 * OperationBuilder<AddColumnOperation>, and the method passes all of them, in declaration order,
 * to a ColumnSet with twenty-three type parameters, which it returns. No state is kept between
 * calls: every call to BuildColumns creates a new set of builders from whatever ColumnsBuilder the
 * caller supplies.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Holds no fields. Its only member is BuildColumns, and because the class is private it
        /// can be reached only from code inside InitialCreate, such as the migration's other
        /// partial files.
        /// </summary>
        [System.Serializable]
        private sealed class ColumnDefinitions {
            /// <summary>
            /// Returns one builder per column in a fixed order. The return type lists the same
            /// builder type twenty-three times, so each position in the ColumnSet is told apart
            /// only by its index and never by its type. The table argument must not be null,
            /// because the first table.Column call on a null reference throws
            /// NullReferenceException before any column is described. Each call works only on the
            /// builder it is given, so two calls with different builders produce two independent
            /// sets of column operations.
            /// </summary>
            internal ColumnSet<
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>> BuildColumns(
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.ColumnsBuilder table)
            {
                Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation> id = table.Column<int>(type: "int", nullable: false)
                             .Annotation("SqlServer:Identity", "1, 1"),

                    singleChar = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),

                    firstDate = table.Column<DateTime>(type: "datetime", nullable: false),

                    secondDate = table.Column<DateTime>(type: "datetime", nullable: true),

                    firstNumber = table.Column<int>(type: "int", nullable: false),

                    firstCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),

                    secondCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),

                    secondNumber = table.Column<int>(type: "int", nullable: false),

                    thirdNumber = table.Column<int>(type: "int", nullable: false),

                    firstDecimal = table.Column<decimal>(type: "decimal(12,2)", nullable: false),

                    secondDecimal = table.Column<decimal>(type: "decimal(15,3)", nullable: false),

                    thirdCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),

                    fourthCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),

                    firstLongCode = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),

                    thirdDate = table.Column<DateTime>(type: "datetime", nullable: true),

                    secondLongCode = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),

                    fourthDate = table.Column<DateTime>(type: "datetime", nullable: true),

                    fourthNumber = table.Column<int>(type: "int", nullable: false),

                    firstFlag = table.Column<bool>(type: "bit", nullable: false),

                    secondFlag = table.Column<bool>(type: "bit", nullable: false),

                    thirdFlag = table.Column<bool>(type: "bit", nullable: false),

                    shortCode = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),

                    text = table.Column<string>(type: "nvarchar(max)", nullable: true);
                // Passes the builders in the same order as they were declared. Because every
                // argument has the same type, swapping two of them still compiles, and the mistake
                // would only show up later as the wrong definition in that ColumnSet slot. For
                // example, exchanging firstCode and secondCode would silently swap which position
                // is required and which allows null. If a column is added, removed or moved, the
                // type-argument list, this argument list and the return type of BuildColumns must
                // all change together, so that the count stays equal across all three and each
                // position still holds the intended column.
                return new ColumnSet<
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>,
                    Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>
    >(id, singleChar, firstDate, secondDate, firstNumber, firstCode, secondCode, secondNumber, thirdNumber, firstDecimal, secondDecimal, thirdCode, fourthCode, firstLongCode, thirdDate, secondLongCode, fourthDate, fourthNumber, firstFlag, secondFlag, thirdFlag, shortCode, text);
            }
        }
    }
}
