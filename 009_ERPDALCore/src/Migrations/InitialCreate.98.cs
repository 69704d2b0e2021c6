using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up( MigrationBuilder migrationBuilder)
        {
            // The referenced dbo tables must already exist when this runs, or creating the foreign
            // keys fails.
            migrationBuilder.CreateTable(
               name: "ctasingredevIt",
               columns: table => new
               {
                   id = table.Column<int>(type: "int", nullable: false)
                       .Annotation("SqlServer:Identity", "1, 1"),
                   empresaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                   tarivaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                   ctaingreID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                   ctadevvenID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                   grupoctasID = table.Column<int>(type: "int", nullable: false),
                   fechaalta = table.Column<DateTime>(type: "datetime", nullable: false)
               },
               constraints: table =>
               {
                   // Identity "1, 1" numbers rows from 1 in steps of 1.
                   table.PrimaryKey("PK_ctasingredevIt", x => x.id)
                       .Annotation("SqlServer:Clustered", true);
                   // empresaID is nullable, so a row may have no company and the key is checked
                   // only when a value is set; Restrict refuses to delete a company still
                   // referenced here.
                   table.ForeignKey(
                       name: "FK_ctasingredev_empresa",
                       column: x => x.empresaID,
                       principalSchema: "dbo",
                       principalTable: "empresa",
                       principalColumn: "id",
                       onDelete: ReferentialAction.Restrict);
                   table.ForeignKey(
                       name: "FK_ctasingredev_grupoctas",
                       column: x => x.grupoctasID,
                       principalSchema: "dbo",
                       principalTable: "grupoctas",
                       principalColumn: "id",
                       onDelete: ReferentialAction.Restrict);
                   // Both account columns point to cuenta.codigo and are required, so each row
                   // must name an existing returns account and an existing income account.
                   table.ForeignKey(
                       name: "FK_ctasingredevIt_ctadevvenID",
                       column: x => x.ctadevvenID,
                       principalSchema: "dbo",
                       principalTable: "cuenta",
                       principalColumn: "codigo",
                       onDelete: ReferentialAction.Restrict);
                   table.ForeignKey(
                       name: "FK_ctasingredevIt_ctaingreID",
                       column: x => x.ctaingreID,
                       principalSchema: "dbo",
                       principalTable: "cuenta",
                       principalColumn: "codigo",
                       onDelete: ReferentialAction.Restrict);
                   // tarivaID is also nullable, so a row may carry no tax rate.
                   table.ForeignKey(
                       name: "FK_ctasingredevIt_tarivaID",
                       column: x => x.tarivaID,
                       principalSchema: "dbo",
                       principalTable: "tariva",
                       principalColumn: "codigo",
                       onDelete: ReferentialAction.Restrict);
               });
        }
    }
}
