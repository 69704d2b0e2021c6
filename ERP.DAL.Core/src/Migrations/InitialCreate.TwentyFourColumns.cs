/*
 * Describes one SQL Server table for the InitialCreate migration as twenty-four column builders
 * returned in a single value tuple. BuildColumns is meant to be passed as the columns callback of
 * a CreateTable call, and BuildConstraints takes the CreateTableBuilder typed by that same tuple.
 * The tuple types of the two methods must stay identical, or the builder produced from the columns
 * will not fit the constraints method.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Nested in the migration so its column shapes are reachable only from InitialCreate; it
        /// holds no state.
        /// </summary>
        private sealed class TableDefinition
        {
            /// <summary>
            /// Returns the builders in a fixed order, so callers reading Item1 to Item24 depend on
            /// that order; reordering columns shifts which builder each position holds.
            /// </summary>
            internal (OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>) BuildColumns(ColumnsBuilder table) {
                // Holds fifteen nullable nvarchar(max) strings, seven decimal(18,2) values (the
                // third, fourth, ninth and fourteenth required, the rest nullable), one required
                // bit and one required int. Only the fourteenth column sets its name explicitly,
                // to "base". A decimal(18,2) keeps two fractional digits, so SQL Server stores
                // 1234.567 as 1234.57.
                return (table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<decimal>(type: "decimal(18,2)", nullable: false), table.Column<decimal>(type: "decimal(18,2)", nullable: false), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<decimal>(type: "decimal(18,2)", nullable: false), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<decimal>(type: "decimal(18,2)", name: "base", nullable: false), table.Column<decimal>(type: "decimal(18,2)", nullable: true), table.Column<bool>(type: "bit", nullable: false), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<int>(type: "int", nullable: false), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<string>(type: "nvarchar(max)", nullable: true), table.Column<decimal>(type: "decimal(18,2)", nullable: true), table.Column<decimal>(type: "decimal(18,2)", nullable: true));
            }
            /// <summary>
            /// Leaves the table builder unchanged, so the table gets no keys, indexes or
            /// constraints from this method.
            /// </summary>
            internal void BuildConstraints(CreateTableBuilder<(OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>)> table) {
            }
        }
    }
}
