/*
 * Maps costoart to the costoart table in the dbo schema. Each row ties an empresa, an areadatos
 * and an articulo to a date and three required numeric(15,2) amounts, under an identity key. All
 * three links are required and use ClientSetNull, so the database blocks deleting an empresa,
 * areadatos or articulo while costoart rows still point to it.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class costoartMap : IEntityTypeConfiguration<costoart>
    {
        public void Configure(EntityTypeBuilder<costoart> builder)
        {
            // table
            builder.ToTable("costoart", "dbo");

            // PK
            builder
                .HasKey(x => x.id)
                .IsClustered()
                .HasName("PK_costoart");

            builder
                .Property(x => x.id)
                .UseIdentityColumn()
                .HasColumnType("int")
                .HasColumnName("id")
                .IsRequired();

            builder
                .Property(x => x.empresaID)
                .HasColumnType("int")
                .HasColumnName("empresaID")
                .IsRequired();

            // areadatosID and articuloID are the required keys of the areadatos and articulo
            // relationships configured below. articuloID's nvarchar(35) matches the length used
            // for article keys in the other maps here.
            builder
                .Property(x => x.areadatosID)
                .HasColumnType("int")
                .HasColumnName("areadatosID")
                .IsRequired();

            // fecha is stored as a SQL date, so any time of day on the assigned DateTime is
            // dropped on save.
            builder
                .Property(x => x.fecha)
                .HasColumnType("date")
                .HasColumnName("fecha")
                .IsRequired();

            builder
                .Property(x => x.articuloID)
                .HasColumnType("nvarchar(35)")
                .HasColumnName("articuloID")
                .IsRequired()
                .HasMaxLength(35);

            // numeric(15,2) allows 13 integer digits and 2 decimals, up to 9999999999999.99. All
            // three amount columns reject NULL, so each insert must supply a value for every one
            // of them.
            builder
                .Property(x => x.costoprom)
                .HasColumnType("numeric(15,2)")
                .HasColumnName("costoprom")
                .IsRequired();

            builder
                .Property(x => x.ultcostcompraneto)
                .HasColumnType("numeric(15,2)")
                .HasColumnName("ultcostcompraneto")
                .IsRequired();

            builder
                .Property(x => x.costonetorealizable)
                .HasColumnType("numeric(15,2)")
                .HasColumnName("costonetorealizable")
                .IsRequired();

            // foreign keys
            builder
                .HasOne(a => a.areadatos)
                .WithMany(b => b.costoarts)
                .HasForeignKey(c => c.areadatosID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costoart_areadatos");

            builder
                .HasOne(a => a.articulo)
                .WithMany(b => b.costoarts)
                .HasForeignKey(c => c.articuloID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costoart_articulo");

            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.costoarts)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costoart_empresa");

        }
    }
}
