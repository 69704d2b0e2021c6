/*
 * Sets up the keys of the permiso table inside an EF Core migration's CreateTable call: a
 * clustered primary key and foreign keys to dbo.empresa and dbo.usuario. The caller passes lambdas
 * that pick columns from its column object.
 */
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Generic over TColumns so it accepts whatever column type CreateTable built; each
        /// expression selects one column property.
        /// </summary>
        private static void PermisoConstraints<TColumns>(
            CreateTableBuilder<TColumns> table,
            Expression<Func<TColumns, object>> id,
            Expression<Func<TColumns, object>> empresaID,
            Expression<Func<TColumns, object>> usuarioID)
        {
            // The SqlServer:Clustered annotation makes id the clustered index, so SQL Server
            // stores rows in id order.
            table.PrimaryKey("PK_permiso", id)
                .Annotation("SqlServer:Clustered", true);
            // Restrict blocks deleting an empresa row while any permiso row still references it.
            table.ForeignKey(
                name: "FK_permiso_empresa",
                column: empresaID,
                principalSchema: "dbo",
                principalTable: "empresa",
                principalColumn: "id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);
            // Cascade deletes a user's permiso rows when that usuario row is deleted.
            table.ForeignKey(
                name: "FK_permiso_usuario",
                column: usuarioID,
                principalSchema: "dbo",
                principalTable: "usuario",
                principalColumn: "id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Cascade);
        }
    }
}
