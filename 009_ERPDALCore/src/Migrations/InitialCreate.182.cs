using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The database assigns id as 1, 2, 3 and so on, so inserts leave it out. basedonID is
            // the only optional column and holds at most 30 characters.
            migrationBuilder.CreateTable(
                name: "itcheque",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    chequeID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    sysKeyCreateUser = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    basedonID = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itcheque", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a cheque fail while any itcheque row still points to
                    // it, so the links must be removed first.
                    table.ForeignKey(
                        name: "FK_itcheque_cheque",
                        column: x => x.chequeID,
                        principalSchema: "dbo",
                        principalTable: "cheque",
                        principalColumn: "chequeID",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a documento row also deletes its itcheque rows, so a link never
                    // outlives its document.
                    table.ForeignKey(
                        name: "FK_itcheque_documento",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // The same applies to companies: an empresa that still has itcheque rows
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_itcheque_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
