/*
 * Note add view whose code-behind only loads its markup.
 */
namespace ERP.Core.UserControls.Note;

public partial class NoteAdd
{
    public NoteAdd()
    {
        InitializeComponent();
    }
}
