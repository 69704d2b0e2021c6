/*
 * Drives the login path step by step and checks the state it leaves behind. The company database
 * is chosen on the static connection strings manager, the user is authenticated against the
 * authentication database, and SessionHandler opens a session whose stored row is then read back.
 * SessionHandler and the selected database are static state, so the database must be selected
 * before Start, and Destroy must run at the end so the next test starts signed out. Being in the
 * Databases collection, these tests do not run in parallel with the other classes that share those
 * databases.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The sign-in as the login window runs it (the company database selected, the user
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
        // TryLogin returns the signed-in record through the out variable, and its Entity.Id is the
        // user id the session is started for.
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

        // Destroy clears the static current session and also sets the stored row offline, as the
        // asserts below show.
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

        // Only the case of the first letter differs from the stored password, so the comparison is
        // case-sensitive.
        Assert.Null(Authentication.Authenticate(user.Username, Secure("corrugated-42"), authentication));
        Assert.Null(Authentication.Authenticate(removed.Username, Secure("Corrugated-42"), authentication));
        // Failed attempts leave no authenticated user id; only the successful call below sets it.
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
            // This save gives the employee and the table their ids, which the link row below needs
            // as TableRecordId and TableId.
            authentication.SaveChanges();
            authentication.AuthenticationEntities.Add(new AuthenticationEntity { UserId = user.Id, TableId = employees.Id, TableRecordId = employee.Id, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            authentication.SaveChanges();
        }

        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = database;
        SessionHandler.Start(user.Id);

        // GetUserType follows the user's link row to the Employee record, and that link is what
        // makes the user no guest.
        Assert.IsAssignableFrom<Employee>(SessionHandler.GetUserType());
        Assert.False(SessionHandler.IsUserGuest);
        // Resets the static session so the next test in the collection starts signed out.
        SessionHandler.Destroy();
    }

    [Fact]
    public void TheUsersListsReadTheAuthenticationDatabaseWithoutRemovedUsers()
    {
        var user = NewUser("Corrugated-42");
        var removed = NewUser("Corrugated-42", isDeleted: true);
        // The WhereExpressions added to the builder take effect when Query is read, so the removed
        // user is dropped even though its row is still in the table.
        var query = new QueryBuilder<User>(BaseModel<User, IGenericTable<ITableField>>.DbSet);
        // The condition the search lists add on the deleted flag every entity has.
        query.WhereExpressions.Add(x => !x.IsDeleted);

        var ids = query.Query.Select(x => x.Id).ToList();

        Assert.Contains(user.Id, ids);
        Assert.DoesNotContain(removed.Id, ids);
    }

    [Fact]
    public void AUserScreenSeesTheUserRemovedMeanwhileAndTheSignedInContextStaysOpen()
    {
        var user = NewUser("Corrugated-42");
        var model = new UserModel(user);
        Assert.False(model.HasBeenDeleted);

        // The flag is set through a separate container rather than through the model.
        // HasBeenDeleted still reports it afterwards, and the context GetAuthentication gives can
        // still find the flagged user.
        using (var authentication = new AuthenticationDatabaseContainer())
        {
            authentication.Users.Find(user.Id).isDeleted = true;
            authentication.SaveChanges();
        }

        Assert.True(model.HasBeenDeleted);
        Assert.NotNull(DatabaseContextManager.GetAuthentication().Users.Find(user.Id));
    }
}
