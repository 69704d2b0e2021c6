/*
 * Maps fondoempleado onto the th.fondoempleado table, with a clustered identity key and links to
 * one empresa and to two different tercero rows. A unique index on terceroID, tipo and fhasta
 * limits which rows may be stored together.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using System;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Mapping Class fondoempleado
    /// </summary>
    public class fondoempleadoMap : IEntityTypeConfiguration<fondoempleado>
    {
        /// <summary>
        /// Configures the entity of type <see cref="fondoempleado"/>.
        /// </summary>
        /// <param name="builder">The builder to be used to configure the entity type.</param>
        public void Configure(EntityTypeBuilder<fondoempleado> builder)
            {
            // Table & Column Mappings
            builder.ToTable("fondoempleado", "th");
        var id = builder.Property<int>(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        // tipo is required and holds at most two characters.
        var tipo = builder.Property<string>(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
        // terceroID and fondoID are text foreign keys, each at most 20 characters.
        var terceroID = builder.Property<string>(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
        var fondoID = builder.Property<string>(x => x.fondoID).HasColumnName("fondoID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
        // The date type keeps only the calendar day, so any time part of fdesde or fhasta is lost
        // on save.
        var fdesde = builder.Property<DateTime>(x => x.fdesde).HasColumnName("fdesde").HasColumnType("date").IsRequired();
        var fhasta = builder.Property<DateTime>(x => x.fhasta).HasColumnName("fhasta").HasColumnType("date").IsRequired();
        var empresaID = builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();


           // Primary Key 
           builder.HasKey(x => x.id).HasName("PK_terceconceptonomi").IsClustered(); // IMPORTANT: This table's primary key is defined as CLUSTERED

           // Relationships
        builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => b.fondoempleados).HasForeignKey(c =>  c.empresaID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_fondoempleado_empresa");
        builder.HasOne<ERP.Entities.tercero>(a => a.tercero).WithMany(b => b.fondoempleados_terceroID).HasForeignKey(c =>  c.terceroID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_fondoempleado_tercero");
        // Both links point to tercero, so each has its own navigation and inverse collection to
        // keep them apart. Under the unique index declared below, a second row with the same
        // terceroID, tipo and fhasta as an existing row is rejected on insert.
        builder.HasOne<ERP.Entities.tercero>(a => a.tercerofondo).WithMany(b => b.fondoempleados_fondoID).HasForeignKey(c =>  c.fondoID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_fondoempleado_tercerofondo");


           // Indexes
           builder.HasIndex(x => new{ x.terceroID,x.tipo,x.fhasta }).HasName("IX_fondoempleado").IsUnique();
        }
    }
}
