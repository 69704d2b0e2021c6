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
            // The id column carries no identity annotation, so every insert must supply its own
            // id. The dbo tables named in the foreign keys below must already exist when this
            // runs, because the keys are created together with the table.
            migrationBuilder.CreateTable(
                name: "formdiandet",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    coddianID = table.Column<int>(type: "int", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    columnaID = table.Column<int>(type: "int", nullable: false),
                    naturalezaID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_formdiandet", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a coddian, cuenta, empresa, parammedios or tercero
                    // row fail while a formdiandet row still points at it, so those child rows
                    // must be deleted first.
                    table.ForeignKey(
                        name: "FK_formdiandet_coddian",
                        column: x => x.coddianID,
                        principalSchema: "dbo",
                        principalTable: "coddian",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This key points at cuenta.codigo, not at an id column, so cuentaID has to
                    // stay nvarchar(20) to match it.
                    table.ForeignKey(
                        name: "FK_formdiandet_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_formdiandet_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_formdiandet_parammediosCol",
                        column: x => x.columnaID,
                        principalSchema: "dbo",
                        principalTable: "parammedios",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Both columnaID and naturalezaID reference parammedios. Keep these two keys
                    // Restrict, because SQL Server rejects a table that has two cascading paths to
                    // the same parent.
                    table.ForeignKey(
                        name: "FK_formdiandet_parammediosNat",
                        column: x => x.naturalezaID,
                        principalSchema: "dbo",
                        principalTable: "parammedios",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_formdiandet_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The image type holds up to 2147483647 bytes, which is 2^31 − 1.
            migrationBuilder.CreateTable(
                name: "fototercero",
                schema: "dbo",
                columns: table => new
                {
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    foto = table.Column<byte[]>(type: "image(2147483647)", maxLength: 2147483647, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // terceroID is the whole key, so each third party has at most one photo.
                    // Storing another photo means updating the existing row.
                    table.PrimaryKey("PK_fototercero_1", x => x.terceroID)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_fototercero_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_fototercero_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
