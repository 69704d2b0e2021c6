/*
 * Defines forty-five SQL Server columns for one table and returns them bundled in a ColumnSet. The
 * method keeps no state of its own: it asks the supplied ColumnsBuilder for each column in turn,
 * giving an explicit store type and a nullability flag. Each column's position in the ColumnSet
 * constructor decides which of the forty-five type slots it fills. The .NET types map to SQL
 * Server types as follows: bool to bit, string to nvarchar(max), DateTime to datetime2, int to
 * int, decimal to decimal(18,2), byte[] to varbinary(max) and short to smallint.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    private sealed partial class ColumnFactories
    {
        /// <summary>
        /// All forty-five type arguments are the same OperationBuilder&lt;AddColumnOperation&gt;,
        /// so the compiler cannot catch two columns passed in swapped order. Only the argument
        /// position links a column to its slot, so inserting or removing a column shifts every slot
        /// after it.
        /// </summary>
        internal ColumnSet<OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>,
            OperationBuilder<AddColumnOperation>> CreateColumns(ColumnsBuilder table)
        {
            // Arguments follow the positional order of ColumnsBuilder.Column: store type, unicode,
            // maxLength, rowVersion, name, nullable, defaultValue, defaultValueSql,
            // computedColumnSql, fixedLength, comment, collation, precision, scale, stored. Only
            // the store type and the sixth argument (nullable) differ between calls in this
            // method. Here nullable is false, so this bit column is NOT NULL. No default value or
            // default SQL is set, so an insert that leaves it out is rejected by the database.
            OperationBuilder<AddColumnOperation> flagColumn = table.Column<bool>("bit", default, default, false, (string) null, false, default, (string) null,
                (string) null,
                default, (string) null, (string) null, default, default, default);

            // Nullable is true, so rows may hold NULL here. Because maxLength and unicode are left
            // unset, the length comes only from the explicit nvarchar(max) store type, which has
            // no fixed character limit.
            OperationBuilder<AddColumnOperation> firstTextColumn = table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null,
                (string) null,
                default, (string) null, (string) null, default, default, default);
            // The CLR DateTime is a value type, but passing true for nullable still lets the
            // datetime2 column store NULL. Reading such a row into a non-nullable DateTime would
            // therefore need a nullable property or a default.
            OperationBuilder<AddColumnOperation> dateColumn = table.Column<DateTime>("datetime2", default, default, false, (string) null, true, default, (string) null,
                (string) null,
                default, (string) null, (string) null, default, default, default);
            // This column has the same shape as the first text column: nullable nvarchar(max) with
            // no collation, comment or default.
            OperationBuilder<AddColumnOperation> secondTextColumn = table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null,
                (string) null,
                default, (string) null, (string) null, default, default, default);
            // A NOT NULL int column with no default, so it accepts values from -2147483648 to
            // 2147483647 and rejects NULL.
            OperationBuilder<AddColumnOperation> firstNumberColumn = table.Column<int>("int", default, default, false, (string) null, false, default, (string) null, (string) null,
                default, (string) null, (string) null, default, default, default);
            // Another nullable nvarchar(max) column. It is kept in a local only to be passed in
            // the sixth slot of the returned set.
            OperationBuilder<AddColumnOperation> thirdTextColumn = table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null,
                (string) null,
                default, (string) null, (string) null, default, default, default);
            // Another nullable nvarchar(max) column, passed in the seventh slot of the returned
            // set.
            OperationBuilder<AddColumnOperation> fourthTextColumn = table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null,
                (string) null,
                default, (string) null, (string) null, default, default, default);
            // A second NOT NULL int column with the same range and no default. It fills the eighth
            // slot, right before the first inline column.
            OperationBuilder<AddColumnOperation> secondNumberColumn = table.Column<int>("int", default, default, false, (string) null, false, default, (string) null, (string) null,
                default,
                (string) null, (string) null, default, default, default);
            // C# evaluates arguments left to right. Because of that, the builders created inline
            // below are made after the eight locals above, in the order they appear, and the
            // result is the same as if every column had been a local. Some columns differ only in
            // nullability. The first two datetime2 columns that follow are NOT NULL and nullable
            // respectively. The decimal(18,2) columns allow 18 digits in total with 2 after the
            // point, which leaves 16 before it; SQL Server rounds an inserted 1234.567 to 1234.57.
            // The nullable bit columns can hold true, false or NULL, while the NOT NULL bit
            // columns hold only true or false. The final smallint column is NOT NULL, holds -32768
            // to 32767, and fills the forty-fifth slot.
            return new(flagColumn,
                firstTextColumn, dateColumn, secondTextColumn, firstNumberColumn, thirdTextColumn, fourthTextColumn, secondNumberColumn,
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<DateTime>("datetime2", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<DateTime>("datetime2", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<byte[]>("varbinary(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<decimal>("decimal(18,2)", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<decimal>("decimal(18,2)", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<decimal>("decimal(18,2)", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<bool>("bit", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<bool>("bit", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<bool>("bit", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<DateTime>("datetime2", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<int>("int", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<bool>("bit", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<DateTime>("datetime2", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<bool>("bit", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<int>("int", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<string>("nvarchar(max)", default, default, false, (string) null, true, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<bool>("bit", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default),
                table.Column<short>("smallint", default, default, false, (string) null, false, default, (string) null, (string) null, default, (string) null, (string) null, default, default, default));
        }
    }
}
