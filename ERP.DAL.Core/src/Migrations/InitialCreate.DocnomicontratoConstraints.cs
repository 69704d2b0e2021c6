/*
 * Declares the primary key and three foreign keys of the docnomicontrato table for the initial
 * migration, working on the column builders that a typed CreateTable call hands to this method.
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
        /// Each property holds the builder of one added column, and the constraint lambdas select
        /// these properties so EF Core can map them back to column names.
        /// </summary>
        private sealed class DocnomicontratoColumns
        {
            public OperationBuilder<AddColumnOperation> id { get; set; }

            public OperationBuilder<AddColumnOperation> contratoID { get; set; }

            public OperationBuilder<AddColumnOperation> docnomicontratorelaID { get; set; }

            public OperationBuilder<AddColumnOperation> documentID { get; set; }
        }

        void BuildDocnomicontratoConstraints(CreateTableBuilder<DocnomicontratoColumns> table)
        {
            // Makes the key on id clustered on SQL Server, so rows are stored in id order.
            table.PrimaryKey("PK_Docnomicontrato_id", x => x.id).Annotation("SqlServer:Clustered", true);
            table.ForeignKey(
                name: "FK_Docnomicontrato_contratoID",
                column: x => x.contratoID,
                principalTable: "contrato",
                principalColumn: "id",
                principalSchema: "th",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);
            // Links a row to a row of th.docnomicontrato; Restrict makes deleting a
            // still-referenced row fail.
            table.ForeignKey(
                name: "FK_Docnomicontrato_docnomicontratorelaID",
                column: x => x.docnomicontratorelaID,
                principalTable: "docnomicontrato",
                principalColumn: "id",
                principalSchema: "th",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);
            // Unlike the other two keys, this one targets the dbo schema.
            table.ForeignKey(
                name: "FK_Docnomicontrato_documentID",
                column: x => x.documentID,
                principalTable: "documento",
                principalColumn: "id",
                principalSchema: "dbo",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.Restrict);
        }
    }
}
