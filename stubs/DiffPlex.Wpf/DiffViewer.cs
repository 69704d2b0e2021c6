// Stand-in for DiffPlex.Wpf.Controls.DiffViewer (not served; NuGet has only DiffPlex): lists the changed lines of two texts, side by side or inline, as DiffPlex finds them.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DiffPlex.DiffBuilder;
using DiffPlex.DiffBuilder.Model;

namespace DiffPlex.Wpf.Controls
{
    public class DiffViewer : ContentControl
    {
        public static readonly DependencyProperty OldTextProperty = DependencyProperty.Register(
            nameof(OldText), typeof(string), typeof(DiffViewer), new PropertyMetadata(null, (d, e) => ((DiffViewer)d).Render()));

        public static readonly DependencyProperty NewTextProperty = DependencyProperty.Register(
            nameof(NewText), typeof(string), typeof(DiffViewer), new PropertyMetadata(null, (d, e) => ((DiffViewer)d).Render()));

        public static readonly DependencyProperty OldTextHeaderProperty = DependencyProperty.Register(
            nameof(OldTextHeader), typeof(string), typeof(DiffViewer), new PropertyMetadata(null, (d, e) => ((DiffViewer)d).Render()));

        public static readonly DependencyProperty NewTextHeaderProperty = DependencyProperty.Register(
            nameof(NewTextHeader), typeof(string), typeof(DiffViewer), new PropertyMetadata(null, (d, e) => ((DiffViewer)d).Render()));

        private readonly ListBox _oldLines = new ListBox();
        private readonly ListBox _newLines = new ListBox();

        public DiffViewer()
        {
            Render();
        }

        public string OldText
        {
            get => (string)GetValue(OldTextProperty);
            set => SetValue(OldTextProperty, value);
        }

        public string NewText
        {
            get => (string)GetValue(NewTextProperty);
            set => SetValue(NewTextProperty, value);
        }

        public string OldTextHeader
        {
            get => (string)GetValue(OldTextHeaderProperty);
            set => SetValue(OldTextHeaderProperty, value);
        }

        public string NewTextHeader
        {
            get => (string)GetValue(NewTextHeaderProperty);
            set => SetValue(NewTextHeaderProperty, value);
        }

        public bool IsSideBySide { get; private set; } = true;

        public void ShowSideBySide()
        {
            IsSideBySide = true;
            Render();
        }

        public void ShowInline()
        {
            IsSideBySide = false;
            Render();
        }

        /// <summary>Selects the first line of the old text (the only list when inline) that contains <paramref name="text"/>.</summary>
        public void searchOld(string text) => Select(_oldLines, text);

        /// <summary>Selects the first line of the new text that contains <paramref name="text"/>.</summary>
        public void searchNew(string text) => Select(IsSideBySide ? _newLines : _oldLines, text);

        private static void Select(ListBox list, string text)
        {
            var match = list.Items.Cast<string>().FirstOrDefault(line => line.Contains(text));
            list.SelectedItem = match;
            if (match != null)
                list.ScrollIntoView(match);
        }

        private void Render()
        {
            _oldLines.Items.Clear();
            _newLines.Items.Clear();
            DetachLists();
            var oldText = OldText ?? string.Empty;
            var newText = NewText ?? string.Empty;
            if (IsSideBySide)
            {
                var model = SideBySideDiffBuilder.Diff(oldText, newText);
                Fill(_oldLines, model.OldText.Lines);
                Fill(_newLines, model.NewText.Lines);
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.Children.Add(Pane(OldTextHeader, _oldLines, 0));
                grid.Children.Add(Pane(NewTextHeader, _newLines, 1));
                Content = grid;
            }
            else
            {
                Fill(_oldLines, InlineDiffBuilder.Diff(oldText, newText).Lines);
                Content = _oldLines;
            }
        }

        private void DetachLists()
        {
            Content = null;
            foreach (var list in new[] { _oldLines, _newLines })
                (list.Parent as Panel)?.Children.Remove(list);
        }

        private static DockPanel Pane(string header, ListBox lines, int column)
        {
            var pane = new DockPanel();
            Grid.SetColumn(pane, column);
            var title = new TextBlock { Text = header, FontWeight = FontWeights.Bold };
            DockPanel.SetDock(title, Dock.Top);
            pane.Children.Add(title);
            pane.Children.Add(lines);
            return pane;
        }

        /// <summary>
        /// Changed lines show here only as plain text with a "+ ", "- " or "~ " mark, while the
        /// DiffPlex.Wpf viewer marks them with background colours.
        /// </summary>
        private static void Fill(ListBox list, IEnumerable<DiffPiece> lines)
        {
            foreach (var line in lines)
            {
                var mark = line.Type switch
                {
                    ChangeType.Inserted => "+ ",
                    ChangeType.Deleted => "- ",
                    ChangeType.Modified => "~ ",
                    _ => "  ",
                };
                list.Items.Add(mark + line.Text);
            }
        }
    }
}
