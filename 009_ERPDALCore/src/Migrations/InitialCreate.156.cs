using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        #region Methods

        /// <summary>
        /// ciudad, provart and tariva must already exist in dbo, or the foreign keys fail and the
        /// table is not created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No column is an identity, so every insert must supply id itself. precio and
            // fleteminimociudad keep two decimals, so 12.345 is stored as 12.35.
            migrationBuilder.CreateTable(
                name: "provartdetalle",
                columns: table => new
                {
                    id = table.Column<int>(nullable: false),
                    provartID = table.Column<int>(nullable: false),
                    ordinal = table.Column<int>(nullable: false),
                    dia = table.Column<int>(nullable: false),
                    plazo = table.Column<int>(nullable: false),
                    puntoID = table.Column<int>(nullable: false),
                    majoristaID = table.Column<int>(nullable: false),
                    posicion = table.Column<int>(nullable: false),
                    tarivafleteID = table.Column<int>(nullable: false),
                    tiposeg = table.Column<int>(nullable: false),
                    ciudadID = table.Column<int>(nullable: false),
                    precio = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    fleteminimociudad = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    tipoenvio = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Rows are stored in id order.
                    table.PrimaryKey("PK_provartdetalle", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A referenced city code cannot be deleted or changed.
                    table.ForeignKey(
                        name: "FK_provartdetalle_ciudad",
                        column: x => x.ciudadID,
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Restrict);
                    // Deleting a provart row that still has detail rows is rejected, but a changed
                    // provart id is carried over into provartID here.
                    table.ForeignKey(
                        name: "FK_provartdetalle_provart",
                        column: x => x.provartID,
                        principalTable: "provart",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    // A referenced tax rate code cannot be deleted or changed.
                    table.ForeignKey(
                        name: "FK_provartdetalle_tarivaID",
                        column: x => x.tarivafleteID,
                        principalTable: "tariva",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Restrict);
                });
        }
        #endregion
    }
}
