/*
 * Sets the keys of the items_aux table while it is being created: a clustered primary key on id
 * and eleven foreign keys into other dbo tables. Every foreign key uses the same two actions.
 * Updates to a referenced key are not cascaded, and deleting a referenced row is refused while
 * items_aux rows still point at it.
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
        /// Generic over TColumns so it can take the builder of whichever CreateTable call defines
        /// the columns. Each name given to Column must match a column declared in that call, or the
        /// selector cannot resolve it.
        /// </summary>
        private static void ItemsAuxConstraints<TColumns>(CreateTableBuilder<TColumns> table)
        {
            // Clustered, so the table's rows are physically ordered by id.
            table.PrimaryKey("PK_items_aux", Column<TColumns>("id"))
                .Annotation("SqlServer:Clustered", true);
            
            // The arguments are the constraint name, the local column, the principal table, its
            // column and its schema, then the update action (NoAction) and the delete action
            // (Restrict).
            table.ForeignKey(
                "FK_itart_aux_areadatos",
                Column<TColumns>("areadatosID"),
                "areadatos",
                "id",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_itart_aux_articulobasevariante",
                Column<TColumns>("articulobasevarianteID"),
                "articulobase",
                "id",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_itart_aux_empresa",
                Column<TColumns>("empresaID"),
                "empresa",
                "id",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            // This key and several below reference codigo rather than id. SQL Server accepts this
            // only if codigo carries a primary key or unique constraint in those tables.
            table.ForeignKey(
                "FK_items_aux_articulo",
                Column<TColumns>("articuloID"),
                "articulo",
                "codigo",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_items_aux_bodega",
                Column<TColumns>("bodegaID"),
                "bodega",
                "codigo",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_items_aux_ccosto",
                Column<TColumns>("ccostoID"),
                "ccosto",
                "codigo",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_items_aux_cuenta_ctasalida",
                Column<TColumns>("ctasalidaID"),
                "cuenta",
                "codigo",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            // Targets documento_aux, not a table named document, even though the local column is
            // documentID.
            table.ForeignKey(
                "FK_items_aux_document",
                Column<TColumns>("documentID"),
                "documento_aux",
                "id",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_items_aux_listprecio",
                Column<TColumns>("listprecioID"),
                "listprecio",
                "codigo",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            table.ForeignKey(
                "FK_items_aux_tariva",
                Column<TColumns>("tarivaID"),
                "tariva",
                "codigo",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
            
            // The local column is terceroID1, and it points at tercero.id.
            table.ForeignKey(
                "FK_items_aux_tercero",
                Column<TColumns>("terceroID1"),
                "tercero",
                "id",
                "dbo",
                ReferentialAction.NoAction,
                ReferentialAction.Restrict);
        }
    }
}
