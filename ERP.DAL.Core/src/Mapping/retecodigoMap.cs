/*
 * Maps the retecodigo entity onto th.retecodigo, a per-company catalogue of codes. Each code has a
 * name, optional free-text detail, a required clase and an optional subclase. Besides the column
 * types and the identity key, the mapping adds a company link and a composite unique index that
 * keeps each code distinct within its company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class retecodigoMap : IEntityTypeConfiguration<retecodigo>
    {
        public void Configure(EntityTypeBuilder<retecodigo> builder)
        {
            builder.ToTable("retecodigo", "th");

            builder.HasKey(x => x.id).HasName("PK_retecodigo").IsClustered();

            // The identity key is filled by SQL Server on insert and copied back to the entity on
            // save.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();

            
            // The nvarchar(3) column holds at most three characters, so codes must fit that width.
            builder.Property(x => x.codigo)
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(3)")
                .HasMaxLength(3)
                .IsRequired();

            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(100)")
                .HasMaxLength(100)
                .IsRequired();

            // nvarchar(max) leaves detail without a length limit, and it may be NULL.
            builder.Property(x => x.detalle)
                .HasColumnName("detalle")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);

            builder.Property(x => x.clase)
                .HasColumnName("clase")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.subclase)
                .HasColumnName("subclase")
                .HasColumnType("int")
                .IsRequired(false);


            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();


            // Each code belongs to one empresa and is reached from the company through its
            // retecodigos collection; EF only nulls the key on tracked rows when the company is
            // deleted.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.retecodigos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_retecodigo_empresa");

            

            // The unique index covers codigo together with empresaID. A code can exist only once
            // per company, and a second row with the same codigo in the same company fails on save.
            builder
                .HasIndex(x => new { x.empresaID, x.codigo })
                .HasName("IX_retecodigo_codigo")
                .IsUnique();

        }
    }
}
