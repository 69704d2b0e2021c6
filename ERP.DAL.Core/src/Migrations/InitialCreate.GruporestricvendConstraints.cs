/*
 * Adds the key and foreign-key constraints of the gruporestricvend table to a table being built in
 * the InitialCreate migration. It is generic over the builder's column type, so it can take the
 * builder of any table definition. Each row ties an empresa and a tercero by their id, and an
 * fpago, grupo, tarete and tarica by their codigo. onUpdate NoAction means a change to any of
 * those keys is never carried over to these rows.
 */
namespace ERP.DAL.Core.Migrations
{
    using System;
    using System.Linq.Expressions;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Every link uses Restrict on delete, so a referenced row cannot be deleted while any
        /// restriction row points to it.
        /// </summary>
        private static void GruporestricvendConstraints<TColumns>(CreateTableBuilder<TColumns> table)
        {
            // The primary key on id is the clustered index.
            table.PrimaryKey("PK_gruporestricvend", Column<TColumns>("id"))
                        .Annotation("SqlServer:Clustered", true);

            // The empresa link goes to its id, while the next four links go to the codigo column
            // of their tables, so those foreign-key columns must hold codes, not numeric ids.
            table.ForeignKey(
                name: "FK_gruporestricvend_empresa",
                column: Column<TColumns>("empresaID"),
                principalSchema: "dbo",
                principalTable: "empresa",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            table.ForeignKey(
                name: "FK_gruporestricvend_fpago",
                column: Column<TColumns>("fpagoID"),
                principalSchema: "dbo",
                principalTable: "fpago",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // An insert or update succeeds only if grupoID matches an existing grupo.codigo.
            table.ForeignKey(
                name: "FK_gruporestricvend_grupo",
                column: Column<TColumns>("grupoID"),
                principalSchema: "dbo",
                principalTable: "grupo",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // tareteID and taricaID point at two separate tables, tarete and tarica, each by its
            // own codigo.
            table.ForeignKey(
                name: "FK_gruporestricvend_tarete",
                column: Column<TColumns>("tareteID"),
                principalSchema: "dbo",
                principalTable: "tarete",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            table.ForeignKey(
                name: "FK_gruporestricvend_tarica",
                column: Column<TColumns>("taricaID"),
                principalSchema: "dbo",
                principalTable: "tarica",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // vendedorID points at tercero.id.
            table.ForeignKey(
                name: "FK_gruporestricvend_tercero",
                column: Column<TColumns>("vendedorID"),
                principalSchema: "dbo",
                principalTable: "tercero",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);
        }
    }
}
