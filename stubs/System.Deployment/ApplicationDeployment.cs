// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce), which .NET 10 does not have:
// on .NET the ClickOnce launcher hands the deployment's properties to the program in ClickOnce_* environment
// variables; this reads them. Not started by ClickOnce, the program is not network deployed and
// CurrentDeployment throws, as on .NET Framework.
using System;

namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        /// <summary>True when the ClickOnce launcher started this program.</summary>
        public static bool IsNetworkDeployed =>
            string.Equals(Environment.GetEnvironmentVariable("ClickOnce_IsNetworkDeployed"), "true", StringComparison.OrdinalIgnoreCase);

        /// <summary>The deployment this program runs in; throws when it was not started by ClickOnce.</summary>
        public static ApplicationDeployment CurrentDeployment
        {
            get
            {
                if (!IsNetworkDeployed)
                    throw new InvalidDeploymentException("Application identity is not set.");
                return new ApplicationDeployment();
            }
        }

        /// <summary>The folder of the deployment's data files.</summary>
        public string DataDirectory => Environment.GetEnvironmentVariable("ClickOnce_DataDirectory");

        /// <summary>The full identity name of the most recently downloaded update.</summary>
        public string UpdatedApplicationFullName => Environment.GetEnvironmentVariable("ClickOnce_UpdatedApplicationFullName");

        /// <summary>Where updates are looked for; null when the launcher gave none.</summary>
        public Uri UpdateLocation
        {
            get
            {
                var value = Environment.GetEnvironmentVariable("ClickOnce_UpdateLocation");
                return Uri.TryCreate(value, UriKind.Absolute, out var uri) ? uri : null;
            }
        }
    }
}
