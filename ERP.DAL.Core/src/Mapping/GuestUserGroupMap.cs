/*
 * Maps GuestUserGroup to table lic.GuestUserGroup as a link row that ties one guest user to one
 * user group through two required integer foreign keys, with a key the database generates.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class GuestUserGroupMap
		: IEntityTypeConfiguration<GuestUserGroup>
	{

		public void Configure(EntityTypeBuilder<GuestUserGroup> builder)
		{
			builder.ToTable("GuestUserGroup", "lic");

			builder.HasKey(x => x.Id)
				.IsClustered()
				.HasName("PK_GuestUserGroup");

			// Identity column with seed 1 and increment 1, so the first inserted row gets Id 1 and
			// the next gets 2.
			builder.Property(x => x.Id)
				.IsRequired()
				.HasColumnName("Id")
				.HasColumnType("int")
				.ValueGeneratedOnAdd()
				.UseIdentityColumn(seed: 1, increment: 1);

			builder.Property(x => x.UserGroupId)
				.IsRequired()
				.HasColumnName("UserGroupId")
				.HasColumnType("int");

			builder.Property(x => x.GuestUserId)
				.IsRequired()
				.HasColumnName("GuestUserId")
				.HasColumnType("int");

			// With NoAction, deleting a guest user or user group that rows here still reference
			// fails at the foreign key instead of cascading, so remove these link rows first.
			builder.HasOne(a => a.GuestUser)
					.WithMany(b => b.Guestusergroups)
					.HasForeignKey(c => c.GuestUserId)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_GuestUserGroup_GuestUser");

			builder.HasOne(a => a.UserGroup)
					.WithMany(b => b.Guestusergroups)
					.HasForeignKey(c => c.UserGroupId)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_GuestUserGroup_UserGroup");

		}
	}
}
