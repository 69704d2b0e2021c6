using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "condipago",
                columns: table => new
                {
                    codigo = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nombre = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    vencimiento = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    porcen = table.Column<int>(type: "int", nullable: false),
                    fpagoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    condventaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    // codigo is generated from 1 upward, so inserts must omit it.
                    table.PrimaryKey("PK_condipago", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict refuses deleting a company still referenced here, and NoAction
                    // likewise refuses changing its id. A null empresaID is not checked against
                    // the company table.
                    table.ForeignKey(
                        name: "FK_condipago_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Payment methods follow the same rules. A null fpagoID leaves a term without
                    // a payment method.
                    table.ForeignKey(
                        name: "FK_condipago_fpago",
                        column: x => x.fpagoID,
                        principalSchema: "dbo",
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
