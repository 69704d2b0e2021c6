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
            // Columns marked nullable: false have no default here, so every insert must supply
            // them. The decimal(18,2) columns keep two decimal places, so 12.345 cannot be stored
            // exactly. idvariedad and idfinca have no foreign key constraint, so the database does
            // not check them against any other table.
            migrationBuilder.CreateTable(
                name: "tmptercero",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime2", nullable: false),
                    fechamodificacion = table.Column<DateTime>(type: "datetime2", nullable: true),
                    usrcreacion = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    usrmodificacion = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    voblo1 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    voblo2 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    aceptado = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ltempgener = table.Column<bool>(type: "bit", nullable: false),
                    llavetempgen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    idvariedad = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    idfinca = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // id has no database default, so each insert must supply its own Guid. Rows
                    // are stored in id order.
                    table.PrimaryKey("PK_tmptercero", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                });
        }
    }
}
