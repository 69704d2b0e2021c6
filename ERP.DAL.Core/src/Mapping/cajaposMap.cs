/*
 * Maps the cajapos entity to the dbo.cajapos table for Entity Framework Core, which calls
 * Configure while building its model. It sets column types and lengths, an identity key, three
 * foreign-key relationships and two unique indexes. EF uses these rules when it translates queries
 * and saves changes, and when it creates the table and constraints from the model.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class cajaposMap : IEntityTypeConfiguration<cajapos>
    {
        public void Configure(EntityTypeBuilder<cajapos> builder)
        {
            // Table & column mapping
            builder.ToTable("cajapos", "dbo");
            builder.HasKey(x => x.id).HasName("PK_cajapos").IsClustered();
            // SQL Server assigns id as IDENTITY(1,1): the first inserted row gets 1 and the next
            // gets 2, so new entities should leave id unset.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed:1,increment:1);
            builder.Property(x => x.descripcion).HasColumnName(@"descripcion").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.servidor).HasColumnName(@"servidor").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);
            builder.Property(x => x.empresabd).HasColumnName(@"empresabd").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
            builder.Property(x => x.seguridadintegrada).HasColumnName(@"seguridadintegrada").HasColumnType("bit").IsRequired();
            builder.Property(x => x.usuario).HasColumnName(@"usuario").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.contrasena).HasColumnName(@"contrasena").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.bloqueado).HasColumnName(@"bloqueado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.tipodoc1ID).HasColumnName(@"tipodoc1ID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.tipodoc2ID).HasColumnName(@"tipodoc2ID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.pc).HasColumnName(@"pc").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            // decimal(12,2) holds 10 digits before the point and 2 after, so the largest amount it
            // can store is 9999999999.99.
            builder.Property(x => x.fondocaja).HasColumnName(@"fondocaja").HasColumnType("decimal(12,2)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.cajapos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_cajapos_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // Both document-type keys are optional, and each key has its own inverse collection,
            // so EF keeps two separate relationships instead of pairing both keys with one
            // navigation.
            builder.HasOne(a => a.tipodoc1).WithMany(b => b.cajapos_tipodoc1ID).HasForeignKey(c => c.tipodoc1ID).HasConstraintName("FK_cajapos_tipodoc1").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tipodoc2).WithMany(b => b.cajapos_tipodoc2ID).HasForeignKey(c => c.tipodoc2ID).HasConstraintName("FK_cajapos_tipodoc2").OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            builder.HasIndex(x => x.pc).HasName("IX_cajapos_pc").IsUnique();
            // Uniqueness applies to the pair of columns: two rows may share a servidor as long as
            // their empresabd values differ.
            builder.HasIndex(x => new {x.servidor, x.empresabd}).HasName("IX_cajapos_servidor").IsUnique();

        }
    }
}
