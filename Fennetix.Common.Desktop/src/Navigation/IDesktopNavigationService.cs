using Fennetix.Common.MVVM.Navigation;

namespace Fennetix.Common.Desktop.Navigation
{
    /// <summary>
    /// Navigation between the windows and tabs of a desktop program.
    /// </summary>
    public interface IDesktopNavigationService<TPages> : INavigationService<TPages>
    {
    }
}
