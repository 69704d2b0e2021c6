using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // All tables below go into dbo. This call creates that schema only if the database
            // does not already have it.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // The foreign key below requires dbo.tipoimpuesto with an id column to exist when Up
            // runs, or creating this table fails.
            migrationBuilder.CreateTable(
                name: "impuesto",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    codigo = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    areadatosID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    tipoimpuestoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    impuestoporpagoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_impuesto", x => x.id);
                    // Deleting a tipoimpuesto row deletes its impuesto rows. Through
                    // FK_impuestocomprobante_impuesto, those deletes also remove the
                    // impuestocomprobante rows that point at them.
                    table.ForeignKey(
                        name: "FK_impuesto_tipoimpuesto",
                        column: x => x.tipoimpuestoID,
                        principalSchema: "dbo",
                        principalTable: "tipoimpuesto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created after impuesto because FK_impuestocomprobante_impuesto references
            // impuesto.id, and a foreign key can only be added once its principal table exists.
            migrationBuilder.CreateTable(
                name: "impuestocomprobante",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    areadatosID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    divisaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    documentID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    impuestoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    montodivisa = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_impuestocomprobante", x => x.id);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_divisa",
                        column: x => x.divisaID,
                        principalSchema: "dbo",
                        principalTable: "divisa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_documento",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_impuesto",
                        column: x => x.impuestoID,
                        principalSchema: "dbo",
                        principalTable: "impuesto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "itfpago",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    areadatosID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    documentID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    docrelaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    terceroID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    condipagoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    chequeID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    bancotransacbancariaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ccostoID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    fpagoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is clustered on id, so the table's rows are stored in id
                    // order.
                    table.PrimaryKey("PK_itfpago", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Every link on this table uses Restrict. Deleting a referenced row fails
                    // while any itfpago row still points at it, so those rows must be removed or
                    // repointed first.
                    table.ForeignKey(
                        name: "FK_itfpago_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This references ccosto.codigo rather than an id. SQL Server accepts it only
                    // if codigo is that table's primary key or has a unique constraint, and if its
                    // type matches uniqueidentifier. The same applies to condipago and fpago
                    // below.
                    table.ForeignKey(
                        name: "FK_itfpago_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // chequeID and ccostoID are the only nullable links here. A null value is not
                    // checked against the principal table.
                    table.ForeignKey(
                        name: "FK_itfpago_cheque",
                        column: x => x.chequeID,
                        principalSchema: "dbo",
                        principalTable: "cheque",
                        principalColumn: "chequeID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_condipago",
                        column: x => x.condipagoID,
                        principalSchema: "dbo",
                        principalTable: "condipago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // docrelaID and documentID both point into documento, so one row links two
                    // documents, and each link is checked on its own.
                    table.ForeignKey(
                        name: "FK_itfpago_docrela",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_fpago",
                        column: x => x.fpagoID,
                        principalSchema: "dbo",
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // bancotransacbancariaID points into tercero alongside terceroID. Both must
                    // exist in tercero, and they may name the same row or different rows.
                    table.ForeignKey(
                        name: "FK_itfpago_tercerobanco",
                        column: x => x.bancotransacbancariaID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // EF Core compares the next migration against this model, so edits here change what
            // that migration generates. Under the recorded Modern_Spanish_CI_AS collation, text
            // comparisons ignore case but not accents: "IVA" equals "iva", while "á" and "a"
            // differ. SQL Server allows identifiers of up to 128 characters, and EF Core shortens
            // generated constraint and index names beyond that.
            modelBuilder
                .UseCollation("Modern_Spanish_CI_AS")
                .HasAnnotation("ProductVersion", "6.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Wherever the model asks for an identity column, values start at 1 and step by 1.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            modelBuilder.Entity("ERP.Entities.Entity.Impuesto", b =>
                {
                    b.Property<Guid>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<Guid>("areadatosID")
                        .HasColumnType("uniqueidentifier");

                    // 450 characters at 2 bytes each is 900 bytes, which keeps codigo small enough
                    // to serve as an index key.
                    b.Property<string>("codigo")
                        .IsRequired()
                        .HasColumnType("nvarchar(450)");

                    b.Property<Guid>("impuestoporpagoID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("tipoimpuestoID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("id");

                    // Each codigo may appear only once, and with the case-insensitive collation
                    // "IVA" and "iva" count as duplicates.
                    b.HasIndex("codigo")
                        .IsUnique();

                    b.HasIndex("impuestoporpagoID");

                    b.HasIndex("tipoimpuestoID");

                    b.ToTable("impuesto", "dbo");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoComprobante", b =>
                {
                    b.Property<Guid>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<Guid>("areadatosID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("divisaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("documentID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("empresaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("impuestoID")
                        .HasColumnType("uniqueidentifier");

                    // decimal(18,2) holds up to 16 digits before the point and 2 after it, so the
                    // largest storable amount is 9999999999999999.99. The same holds for
                    // montodivisa and for monto in ImpuestoPorPago.
                    b.Property<decimal>("monto")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("montodivisa")
                        .HasColumnType("decimal(18,2)");

                    b.HasKey("id");

                    b.HasIndex("divisaID");

                    b.HasIndex("documentID");

                    b.HasIndex("empresaID");

                    b.HasIndex("impuestoID");

                    b.ToTable("impuestocomprobante", "dbo");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoPorPago", b =>
                {
                    b.Property<Guid>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    // The property is declared Guid? but marked IsRequired, so its column is NOT
                    // NULL. Several of these properties also take part in the composite foreign
                    // keys configured further down.
                    b.Property<Guid?>("areadatosID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("ccostoID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("chequeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("condipagoID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("docrelaID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("documentID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("empresaID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("fpagoID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("monto")
                        .HasColumnType("decimal(18,2)");

                    b.Property<Guid?>("tercerobanco_idID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("terceroID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    // The key name and clustering match the PK_itfpago constraint that Up creates.
                    b.HasKey("id")
                        .HasName("PK_itfpago")
                        .IsClustered();

                    b.HasIndex("ccostoID");

                    b.HasIndex("chequeID");

                    b.HasIndex("tercerobanco_idID");

                    b.HasIndex("areadatosID", "condipagoID")
                        .HasName("FK_itfpago_condipago");

                    b.HasIndex("areadatosID", "documentID", "empresaID", "docrelaID", "terceroID")
                        .HasName("FK_itfpago_docrela");

                    b.HasIndex("areadatosID", "empresaID")
                        .HasName("FK_itfpago_empresa");

                    b.HasIndex("areadatosID", "fpagoID")
                        .HasName("FK_itfpago_fpago");

                    b.HasIndex("areadatosID", "terceroID")
                        .HasName("FK_itfpago_tercero");

                    b.ToTable("itfpago", "dbo");
                });

            modelBuilder.Entity("ERP.Entities.Entity.Impuesto", b =>
                {
                    b.HasOne("ERP.Entities.Entity.TipoImpuesto", "tipoimpuesto")
                        .WithMany()
                        .HasForeignKey("tipoimpuestoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("tipoimpuesto");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoComprobante", b =>
                {
                    b.HasOne("ERP.Entities.Entity.Divisa", "divisa")
                        .WithMany()
                        .HasForeignKey("divisaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Documento", "documento")
                        .WithMany()
                        .HasForeignKey("documentID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Empresa", "empresa")
                        .WithMany()
                        .HasForeignKey("empresaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Impuesto", "impuesto")
                        .WithMany()
                        .HasForeignKey("impuestoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("divisa");

                    b.Navigation("documento");

                    b.Navigation("empresa");

                    b.Navigation("impuesto");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoPorPago", b =>
                {
                    // Without IsRequired, ccosto is optional and ccostoID may be null. The same
                    // goes for cheque below.
                    b.HasOne("ERP.Entities.Entity.CentroCosto", "ccosto")
                        .WithMany()
                        .HasForeignKey("ccostoID")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("ERP.Entities.Entity.Cheque", "cheque")
                        .WithMany()
                        .HasForeignKey("chequeID")
                        .OnDelete(DeleteBehavior.Cascade);

                    // This is a composite foreign key, so CondicionPago needs a two-column key
                    // that matches (areadatosID, condipagoID) in this order and by type.
                    b.HasOne("ERP.Entities.Entity.CondicionPago", "condipago")
                        .WithMany()
                        .HasForeignKey("areadatosID", "condipagoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Documento", "docrela")
                        .WithMany()
                        .HasForeignKey("areadatosID", "docrelaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // This is a five-column foreign key, so for the row to be valid all five
                    // values must together match a single Documento key.
                    b.HasOne("ERP.Entities.Entity.Documento", "document")
                        .WithMany()
                        .HasForeignKey("areadatosID", "documentID", "empresaID", "docrelaID", "terceroID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Empresa", "empresa")
                        .WithMany()
                        .HasForeignKey("areadatosID", "empresaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.FormaPago", "fpago")
                        .WithMany()
                        .HasForeignKey("areadatosID", "fpagoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Tercero", "tercero")
                        .WithMany()
                        .HasForeignKey("areadatosID", "terceroID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.TerceroBanco", "tercerobanco_id")
                        .WithMany()
                        .HasForeignKey("tercerobanco_idID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("ccosto");

                    b.Navigation("cheque");

                    b.Navigation("condipago");

                    b.Navigation("docrela");

                    b.Navigation("document");

                    b.Navigation("empresa");

                    b.Navigation("fpago");

                    b.Navigation("tercero");

                    b.Navigation("tercerobanco_id");
                });
        }
    }
}
