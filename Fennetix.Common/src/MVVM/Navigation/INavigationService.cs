namespace Fennetix.Common.MVVM.Navigation
{
    /// <summary>
    /// Moves between the pages of the application, given by each platform.
    /// </summary>
    public interface INavigationService<TPages>
    {
        bool Navigate(TPages page, params string[] data);
        void GoBack();
    }
}
