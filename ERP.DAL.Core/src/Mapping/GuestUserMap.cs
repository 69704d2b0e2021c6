/*
 * Maps GuestUser to table lic.GuestUser, where each row holds two required account references,
 * UserAccountId and GuestUserAccountId, plus an optional free-text description.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class GuestUserMap
		: IEntityTypeConfiguration<GuestUser>
	{

		public void Configure(EntityTypeBuilder<GuestUser> builder)
		{
			builder.ToTable("GuestUser", "lic");

			builder.HasKey(x => x.Id)
				.IsClustered()
				.HasName("PK_GuestUser");

			builder.Property(x => x.Id)
				.IsRequired()
				.HasColumnName("Id")
				.HasColumnType("int")
				.ValueGeneratedOnAdd()
				.UseIdentityColumn(seed: 1, increment: 1);

			builder.Property(x => x.UserAccountId)
				.IsRequired()
				.HasColumnName("UserAccountId")
				.HasColumnType("int");

			builder.Property(x => x.GuestUserAccountId)
				.IsRequired()
				.HasColumnName("GuestUserAccountId")
				.HasColumnType("int");

			// IsRequired(false) makes Description a nullable nvarchar(max) column with no length
			// limit.
			builder.Property(x => x.Description)
				.IsRequired(false)
				.HasColumnName("Description")
				.HasColumnType("nvarchar(max)");

			// Each of the two relationships names its own inverse collection, so EF Core can tell
			// the two foreign keys apart; NoAction makes deleting a referenced account fail while
			// guest rows still point at it.
			builder.HasOne(a => a.GuestUserAccount)
					.WithMany(b => b.Guestuseres_GuestUserAccountId)
					.HasForeignKey(c => c.GuestUserAccountId)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_GuestUser_GuestUserAccount");

			builder.HasOne(a => a.UserAccount_UserAccountId)
					.WithMany(b => b.Guestuseres_UserAccountId)
					.HasForeignKey(c => c.UserAccountId)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_GuestUser_UserAccount");

		}
	}
}
