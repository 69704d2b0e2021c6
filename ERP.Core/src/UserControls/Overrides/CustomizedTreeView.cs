/*
 * Windows Forms tree view drawn flat, with no indent, lines or plus-minus buttons. A user
 * selection toggles the node open or closed, and then the selection is cleared.
 */
using System.Windows.Forms;

namespace ERP.Core.UserControls.Overrides
{
	public class CustomizedTreeView : TreeView
	{
		public CustomizedTreeView()
		{
			FullRowSelect = true;
			HotTracking = true;
			Indent = 0;
			ShowPlusMinus = false;
			ShowLines = false;
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			// Unknown marks a selection made from code, so only user-driven selections toggle the
			// node.
			if (e.Action != TreeViewAction.Unknown)
			{
				if (e.Node.IsExpanded)
				{
					e.Node.Collapse();
				}
				else
				{
					e.Node.Expand();
				}
			}

			SelectedNode = null;
		}
	}
}
