/*
 * Adds the primary key and four foreign keys of the pediprovdet table inside a migration's
 * CreateTable call, using column selectors supplied by the caller. Most references block deleting
 * the referenced row, but deleting a pediprov row removes its detail rows.
 */
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Generic over TColumns so the caller's anonymous column type flows through; each
        /// expression must select a column of that same type.
        /// </summary>
        private static void PediprovdetConstraints<TColumns>(
            CreateTableBuilder<TColumns> table,
            Expression<Func<TColumns, object>> id,
            Expression<Func<TColumns, object>> articuloID,
            Expression<Func<TColumns, object>> empresaID,
            Expression<Func<TColumns, object>> pediprovID,
            Expression<Func<TColumns, object>> tarivafleteID)
        {
            // On SQL Server, the annotation makes this key the table's clustered index.
            table.PrimaryKey("PK_pediprovdet", id).Annotation("SqlServer:Clustered", true);

            // Restrict makes deleting an articulo fail while any detail row still points to it.
            table.ForeignKey(
                name: "FK_pediprovdet_articulo",
                column: articuloID,
                principalSchema: "dbo",
                principalTable: "articulo",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict);

            table.ForeignKey(
                name: "FK_pediprovdet_empresa",
                column: empresaID,
                principalSchema: "dbo",
                principalTable: "empresa",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);

            // Cascade lets deleting a pediprov row delete its detail rows too.
            table.ForeignKey(
                name: "FK_pediprovdet_pediprov",
                column: pediprovID,
                principalSchema: "dbo",
                principalTable: "pediprov",
                principalColumn: "id",
                onDelete: ReferentialAction.Cascade);

            // Like articulo, tariva is joined on codigo rather than id.
            table.ForeignKey(
                name: "FK_pediprovdet_tarivaID",
                column: tarivafleteID,
                principalSchema: "dbo",
                principalTable: "tariva",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
