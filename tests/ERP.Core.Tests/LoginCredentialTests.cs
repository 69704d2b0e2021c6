using System.Security;
using ERP.Domain.Components;

namespace ERP.Core.Tests;

/// <summary>
/// The sign-in compares the password typed, hashed with the user's salt, with the hash the
/// user row stores; the user screens confirm a new password by comparing the two boxes.
/// </summary>
public class LoginCredentialTests
{
    private static SecureString Secure(string text)
    {
        var secure = new SecureString();
        foreach (var c in text)
            secure.AppendChar(c);
        secure.MakeReadOnly();
        return secure;
    }

    [Fact]
    public void OnlyTheSamePasswordWithTheUsersSaltMatchesTheStoredHash()
    {
        var salt = Security.Salt(16);
        var stored = Security.Hash(Secure("Corrugated-42"), true, salt);

        Assert.Equal(stored, Security.Hash(Secure("Corrugated-42"), true, salt));
        Assert.NotEqual(stored, Security.Hash(Secure("corrugated-42"), true, salt));
        Assert.NotEqual(stored, Security.Hash(Secure("Corrugated-42"), true, Security.Salt(16)));
        Assert.NotEqual(stored, Security.Hash(Secure("Corrugated-42"), false, salt));
    }

    [Fact]
    public void AnEmptyOrMissingPasswordHashesAlike()
    {
        var salt = Security.Salt(16);

        Assert.Equal(Security.Hash(new SecureString(), true, salt), Security.Hash(null, true, salt));
    }

    [Fact]
    public void ThePasswordConfirmationComparesCharacters()
    {
        Assert.True(Security.IsEqualTo(Secure("abc"), Secure("abc")));
        Assert.False(Security.IsEqualTo(Secure("abc"), Secure("abcd")));
    }
}
