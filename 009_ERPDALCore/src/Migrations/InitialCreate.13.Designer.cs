using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    partial class InitialCreate
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "7.0.0-rc.2.22472.11");

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("ERP.Entities.areadato", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<string>("abreviacion")
                        .HasColumnType("nvarchar(30)");

                    b.Property<string>("codigo")
                        .HasColumnType("nvarchar(60)");

                    b.Property<bool>("contratista")
                        .HasColumnType("bit");

                    b.Property<bool>("desactivado")
                        .HasColumnType("bit");

                    b.Property<int>("fechaalta")
                        .HasColumnType("int");

                    b.HasKey("id");

                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("id"));

                    b.ToTable("areadatos");
                });

            modelBuilder.Entity("ERP.Entities.categoriagasto", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<int?>("areadatosID")
                        .HasColumnType("int");

                    b.Property<string>("cuenta")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("descripcion")
                        .HasMaxLength(100)
                        .IsUnicode(false)
                        .HasColumnType("varchar(100)");

                    b.Property<bool?>("desglosado")
                        .HasColumnType("bit");

                    b.Property<int?>("empresaID")
                        .HasColumnType("int");

                    b.Property<bool?>("habilitadodevengo")
                        .HasColumnType("bit");

                    b.Property<int?>("numero")
                        .HasMaxLength(3)
                        .HasColumnType("int");

                    b.HasKey("id");

                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("id"));

                    b.HasIndex("areadatosID");

                    b.HasIndex("empresaID");

                    b.ToTable("categoriagasto");
                });

            modelBuilder.Entity("ERP.Entities.categoriagasto", b =>
                {
                    b.HasOne("ERP.Entities.areadato", "areadatos")
                        .WithMany("categoriagastos")
                        .HasForeignKey("areadatosID")
                        .OnDelete(DeleteBehavior.NoAction);

                    b.HasOne("ERP.Entities.empresa", "empresa")
                        .WithMany("categoriagastos")
                        .HasForeignKey("empresaID")
                        .OnDelete(DeleteBehavior.NoAction);

                    b.Navigation("areadatos");

                    b.Navigation("empresa");
                });
#pragma warning restore 612, 618
        }
    }
}
