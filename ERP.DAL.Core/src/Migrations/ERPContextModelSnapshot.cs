/*
 * Records the model that EF Core's migration tooling compares against when it builds the next
 * migration for ERPContext. BuildModel sets one collation for the whole database and maps a single
 * entity, TiposDocumento, to its own table. That table has an int identity key, a company id, an
 * active flag, two date columns, a set of two-decimal amounts and two short Unicode codes.
 */
using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    partial class ERPContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "7.0.7");

            // The CI_AI suffix makes text comparisons case- and accent-insensitive, so a filter on
            // 'credito' also matches 'CRÉDITO'.
            modelBuilder.UseCollation("Modern_Spanish_CI_AI");

            modelBuilder.Entity("ERP.Entities.TiposDocumento", b =>
                {
                    b.Property<int>("id_TipoDocumento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // Seed 1 and increment 1 mean the first inserted row gets key 1 and the next
                    // gets 2, with SQL Server assigning the values on insert.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id_TipoDocumento"), 1L, 1);

                    b.Property<int>("id_Empresa")
                        .HasColumnType("int");

                    b.Property<bool>("Activa")
                        .HasColumnType("bit");

                    // The date column type keeps only the calendar day, so any time part of the
                    // DateTime is lost once saved.
                    b.Property<DateTime>("FechaAlta")
                        .HasColumnType("date");

                    b.Property<DateTime>("FechaModificacion")
                        .HasColumnType("date");

                    // numeric(15,2) allows 13 digits before the point and 2 after, so the largest
                    // storable amount is 9999999999999.99.
                    b.Property<decimal>("IVAComprasSobretasa")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoBase")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoExcento")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoExento")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoIVA")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoIVASobretasa")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoNeto")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoNoGravado")
                        .HasColumnType("numeric(15,2)");

                    // Holds at most 8 Unicode characters, and longer names do not fit the column.
                    b.Property<string>("Nombre")
                        .IsUnicode()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)");

                    b.Property<decimal>("PorcentajeSobretasa")
                        .HasColumnType("numeric(15,2)");

                    b.Property<string>("TipoDocumentoAFIP")
                        .IsUnicode()
                        .HasMaxLength(3)
                        .HasColumnType("nvarchar(3)");

                    b.HasKey("id_TipoDocumento");

                    b.ToTable("TiposDocumento");
                });
#pragma warning restore 612, 618
        }
    }
}
