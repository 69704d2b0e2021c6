using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;
using Z.EntityFramework.Extensions;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "6.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("ERP.DAL.Core.Empleado", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<DateTime?>("FechaAfiliacionArL")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaAfiliacionEPS")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaAfiliacionFondoPensiones")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaAfiliacionFSFSP")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaCreacion")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaExpedicionCedula")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaInicioRetencionCirculoFosyga")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaInscripcion")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaNacimiento")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaNacimientoDependiente")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaRetiro")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaVencimientoLicenciaConduccion")
                        .HasColumnType("datetime2");

                    b.HasKey("id")
                        .HasName("PK_empleado");

                    b.HasIndex("expedicioncedulaID");

                    b.HasIndex("ciudadnacimientoID");

                    b.HasIndex("empresaID");

                    b.HasIndex("id");

                    b.ToTable("empleado", (string)null);
                });

            modelBuilder.Entity("ERP.DAL.Core.Empleado", b =>
                {
                    b.HasOne("ERP.Entities.Ciudad", "ciudadexpcedula")
                        .WithMany("empleadoU")
                        .HasForeignKey("expedicioncedulaID")
                        .HasConstraintName("FK_empleado_ciudadexpcedula")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("ERP.Entities.Ciudad", "ciudad")
                        .WithMany("empleadoO")
                        .HasForeignKey("ciudadnacimientoID")
                        .HasConstraintName("FK_empleado_ciudadnacim")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("ERP.Entities.Empresa", "empresa")
                        .WithMany()
                        .HasForeignKey("empresaID")
                        .HasConstraintName("FK_empleado_empresa")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("ERP.Entities.Tercero", "t")
                        .WithMany()
                        .HasForeignKey("id")
                        .HasConstraintName("FK_empleado_tercero")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Cascade);
                });
#pragma warning restore 612, 618
        }
    }
}
