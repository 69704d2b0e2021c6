/*
 * Part of the InitialCreate migration: it describes one table's 49 columns through Entity
 * Framework Core's migration builders. The single static helper receives a ColumnsBuilder from its
 * caller and declares every column in one anonymous-object initializer. All column definitions are
 * fixed in code, so changing a type, nullability or count here changes the schema that this
 * migration creates. The class is partial, and this piece holds only column shapes, with no keys,
 * indexes or data.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Builds 49 column definitions: three string columns stored as nvarchar(max), followed by
        /// 46 columns typed int in SQL. Every column passes nullable: true. Each table.Column call
        /// registers its column on the table operation behind the builder as it runs. Because C#
        /// evaluates object-initializer members from top to bottom, columns are registered in the
        /// order listed, with TextColumn1 first and NumberColumn46 last. The anonymous result is
        /// returned boxed as object, so callers can't reach its members statically. Removing,
        /// reordering or renaming an entry changes the registered columns and their order.
        /// </summary>
        private static object BuildColumns(ColumnsBuilder table) => new
        {
            TextColumn1 = table.Column<string?>(type: "nvarchar(max)", nullable: true)
          , TextColumn2 = table.Column<string?>(type: "nvarchar(max)", nullable: true)
          , TextColumn3 = table.Column<string?>(type: "nvarchar(max)", nullable: true)
          , NumberColumn1 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn2 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn3 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn4 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn5 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn6 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn7 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn8 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn9 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn10 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn11 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn12 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn13 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn14 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn15 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn16 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn17 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn18 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn19 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn20 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn21 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn22 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn23 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn24 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn25 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn26 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn27 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn28 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn29 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn30 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn31 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn32 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn33 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn34 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn35 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn36 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn37 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn38 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn39 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn40 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn41 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn42 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn43 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn44 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn45 = table.Column<int>(type: "int", nullable: true)
          , NumberColumn46 = table.Column<int>(type: "int", nullable: true)
        };
    }
}
