using System;
using System.Reflection;

namespace Fennetix.Common.Applications
{
    /// <summary>
    /// Name and version of the running application.
    /// </summary>
    public class AppInfo
    {
        public AppInfo(string name, Version version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }
        public Version Version { get; }
    }

    /// <summary>
    /// Base of the application object of a mobile app.
    /// </summary>
    public abstract class MobileApplicationBase
    {
        protected MobileApplicationBase()
        {
            var assembly = GetType().Assembly.GetName();
            AppInfo = new AppInfo(assembly.Name, assembly.Version);
        }

        public AppInfo AppInfo { get; }
    }
}
