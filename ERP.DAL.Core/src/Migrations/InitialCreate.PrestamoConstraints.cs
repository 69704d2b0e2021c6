/*
 * Adds the keys of the prestamo table to a table definition during a migration: a clustered
 * primary key on id and six foreign keys, each built from a column name rather than a typed
 * lambda. Column turns each name into an expression x => (object)x.Name over the generic column
 * type, so the same calls work for whatever column shape the builder carries. Every foreign key
 * blocks deletion of a referenced row and takes no action on update.
 */
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate
    {
        /// <summary>
        /// TColumns must have properties named id, documentID, empresaID, periodicidadID,
        /// codeudorID1, codeudorID2 and terceroID, otherwise Expression.Property inside Column
        /// throws while the migration runs.
        /// </summary>
        private static void ConfigurePrestamoConstraints<TColumns>(CreateTableBuilder<TColumns> table)
        {
            table.PrimaryKey("PK_prestamo", Column<TColumns>("id"))
                .Annotation("SqlServer:Clustered", true);

            table.ForeignKey(
                name: "FK_prestamo_document",
                column: Column<TColumns>("documentID"),
                principalTable: "documento",
                principalColumn: "id",
                principalSchema: "dbo",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);

            table.ForeignKey(
                name: "FK_prestamo_empresa",
                column: Column<TColumns>("empresaID"),
                principalTable: "empresa",
                principalColumn: "id",
                principalSchema: "dbo",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);

            // This key points at codigo in the th schema, not at an id column in dbo like the
            // other keys.
            table.ForeignKey(
                name: "FK_prestamo_periocidadnomina",
                column: Column<TColumns>("periodicidadID"),
                principalTable: "periocidadnomina",
                principalColumn: "codigo",
                principalSchema: "th",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);

            // codeudorID1, codeudorID2 and terceroID all reference dbo.tercero.id, so each needs
            // its own constraint name.
            table.ForeignKey(
                name: "FK_prestamo_tercero",
                column: Column<TColumns>("codeudorID1"),
                principalTable: "tercero",
                principalColumn: "id",
                principalSchema: "dbo",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);

            table.ForeignKey(
                name: "FK_prestamo_tercero1",
                column: Column<TColumns>("codeudorID2"),
                principalTable: "tercero",
                principalColumn: "id",
                principalSchema: "dbo",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);

            table.ForeignKey(
                name: "FK_prestamo_terceroID",
                column: Column<TColumns>("terceroID"),
                principalTable: "tercero",
                principalColumn: "id",
                principalSchema: "dbo",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);
        }

        private static Expression<Func<TColumns, object>> Column<TColumns>(string name)
        {
            var parameter = Expression.Parameter(typeof(TColumns), "x");
            // The Convert node boxes value-type properties such as an int id, which the object
            // return type of Func<TColumns, object> requires.
            return Expression.Lambda<Func<TColumns, object>>(
                Expression.Convert(Expression.Property(parameter, name), typeof(object)),
                parameter);
        }
    }
}
