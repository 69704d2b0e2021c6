using ERP.Core.ViewModels.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A2: the sign-in as the login window runs it (the company database selected, the user
/// authenticated against the authentication database, the session opened), the person the user
/// stands for, and the sign-out.
/// </summary>
[Collection(nameof(Databases))]
public class SignInTests
{
    [Fact]
    public void TheUsersPasswordSignsInAndOpensAStoredSessionThatSignOutTakesOffline()
    {
        var database = NewCompanyDatabase();
        var user = NewUser("Corrugated-42");

        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = database;
        Assert.True(LoginUtils.TryLogin(DatabaseContextManager.GetAuthentication(), user.Username, Secure("Corrugated-42"), out var signedIn));
        var session = SessionHandler.Start(signedIn.Entity.Id);

        Assert.Equal(database.Id, DatabaseContextManager.GetCurrentDbEntity().Id);
        Assert.Equal(user.Id, SessionHandler.GetUser().Id);
        using (var erp = Erp())
        {
            var stored = erp.Sessions.Single(x => x.Id == session.Id);
            Assert.True(stored.IsOnline);
            Assert.Equal(user.Id, stored.UserId);
        }

        SessionHandler.Destroy();

        Assert.Null(SessionHandler.CurrentSession);
        Assert.Null(SessionHandler.GetUser());
        using (var erp = Erp())
            Assert.False(erp.Sessions.Single(x => x.Id == session.Id).IsOnline);
    }

    [Fact]
    public void AWrongPasswordOrARemovedUserSignsNobodyIn()
    {
        var user = NewUser("Corrugated-42");
        var removed = NewUser("Corrugated-42", isDeleted: true);
        var authentication = DatabaseContextManager.GetAuthentication();

        Assert.Null(Authentication.Authenticate(user.Username, Secure("corrugated-42"), authentication));
        Assert.Null(Authentication.Authenticate(removed.Username, Secure("Corrugated-42"), authentication));
        Assert.Null(Authentication.GetAuthenticatedUserId());
        Assert.Equal(user.Id, Authentication.Authenticate(user.Username, Secure("Corrugated-42"), authentication).Id);
        Assert.Equal(user.Id, Authentication.GetAuthenticatedUserId());
    }

    [Fact]
    public void AnEmployeesUserIsNoGuest()
    {
        var database = NewCompanyDatabase();
        var user = NewUser("Corrugated-42");
        using (var authentication = new AuthenticationDatabaseContainer())
        {
            var employee = authentication.Employees.Add(new Employee { Name = "Anna", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            var employees = authentication.AuthenticationTables.Add(new AuthenticationTable { Name = "Employees", EntityName = nameof(Employee), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            authentication.SaveChanges();
            authentication.AuthenticationEntities.Add(new AuthenticationEntity { UserId = user.Id, TableId = employees.Id, TableRecordId = employee.Id, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            authentication.SaveChanges();
        }

        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = database;
        SessionHandler.Start(user.Id);

        Assert.IsAssignableFrom<Employee>(SessionHandler.GetUserType());
        Assert.False(SessionHandler.IsUserGuest);
        SessionHandler.Destroy();
    }

    [Fact]
    public void TheUsersListReadsTheAuthenticationDatabase()
    {
        var user = NewUser("Corrugated-42");

        Assert.Contains(BaseModel<User, IGenericTable<ITableField>>.DbSet.Where(x => !x.isDeleted), x => x.Id == user.Id);
    }
}
