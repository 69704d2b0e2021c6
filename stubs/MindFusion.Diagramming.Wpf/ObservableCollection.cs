// Stand-in for MindFusion.Diagramming.ObservableCollection (MindFusion.Diagramming for WPF, commercial, not on NuGet): the diagram library's change-notifying list, here WPF's own.
namespace MindFusion.Diagramming
{
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public ObservableCollection()
        {
        }

        public ObservableCollection(System.Collections.Generic.IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
