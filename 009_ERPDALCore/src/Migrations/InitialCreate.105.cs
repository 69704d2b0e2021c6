using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Inserts that omit serverID draw it from the sequence dbo.serverid_sequence, so that
            // sequence must already exist in the database before this table is created.
            migrationBuilder.CreateTable(
                name: "copropiedad",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    barrioID = table.Column<int>(type: "int", nullable: false),
                    ciudadID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    serverID = table.Column<long>(type: "bigint", nullable: false, defaultValueSql: "NEXT VALUE FOR dbo.serverid_sequence")
                },
                constraints: table =>
                {
                    // The clustered key on the identity id means new rows are stored in insertion
                    // order.
                    table.PrimaryKey("PK_copropiedad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // barrioID and ciudadID are int and point at a codigo column, so barrio.codigo
                    // and ciudad.codigo must be a primary or unique key of matching type. Restrict
                    // blocks deleting a barrio still in use, and NoAction blocks changing its
                    // codigo while referenced.
                    table.ForeignKey(
                        name: "FK_copropiedad_barrio",
                        column: x => x.barrioID,
                        principalSchema: "dbo",
                        principalTable: "barrio",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // ccostoID is nullable, so a row with no cost centre skips this check, while a
                    // non-null value must match an existing ccosto.codigo.
                    table.ForeignKey(
                        name: "FK_copropiedad_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_copropiedad_ciudad",
                        column: x => x.ciudadID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Every property belongs to one company, and a company cannot be deleted while
                    // properties reference it.
                    table.ForeignKey(
                        name: "FK_copropiedad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Unlike copropiedad, serverID here has no default and stays null unless the insert
            // sets it.
            migrationBuilder.CreateTable(
                name: "gsrelacionobjetoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    objetoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    inventdimID = table.Column<int>(type: "int", nullable: false),
                    estado = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    serverID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gsrelacionobjetoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsrelacionobjetoservicio_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Restrict keeps a service object from being deleted while any relation row
                    // still links it to an inventory dimension.
                    table.ForeignKey(
                        name: "FK_gsrelacionobjetoservicio_gsobjetoservicio",
                        column: x => x.objetoservicioID,
                        principalSchema: "dbo",
                        principalTable: "gsobjetoservicio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_gsrelacionobjetoservicio_inventdim",
                        column: x => x.inventdimID,
                        principalSchema: "dbo",
                        principalTable: "inventdim",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
