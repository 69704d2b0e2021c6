// Stand-in for System.Deployment.Application.UpdateCheckInfo (ClickOnce), which .NET 10 does not have: the
// result of an update check; its callers only hand it on, and .NET's launcher makes no update check the
// program can ask for.
namespace System.Deployment.Application
{
    public class UpdateCheckInfo
    {
    }
}
