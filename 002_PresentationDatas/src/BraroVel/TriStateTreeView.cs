using System.Windows.Forms;

namespace BraroVel
{
    /// <summary>
    /// A tree whose nodes hold a three-state check, kept as the node's image index and drawn with
    /// the uncheck, check and hcheck images. A click on a node's box toggles it, gives its children
    /// the same state and sets each ancestor from its children.
    /// </summary>
    public class TriStateTreeView : TreeView
    {
        public const int Unchecked = 0;
        public const int Checked = 1;
        public const int PartlyChecked = 2;

        public TriStateTreeView()
        {
            ImageList = new ImageList();
            ImageList.Images.Add(Properties.Resources.uncheck);
            ImageList.Images.Add(Properties.Resources.check);
            ImageList.Images.Add(Properties.Resources.hcheck);
        }

        public static int GetState(TreeNode node)
        {
            return node.ImageIndex;
        }

        public static void SetState(TreeNode node, int iState)
        {
            node.ImageIndex = iState;
            node.SelectedImageIndex = iState;
        }

        public void ToggleNode(TreeNode node)
        {
            SetSubtree(node, GetState(node) == Checked ? Unchecked : Checked);
            for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                SetState(parent, StateOfChildren(parent));
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left && e.X < e.Node.Bounds.Left)
            {
                ToggleNode(e.Node);
            }
        }

        private static void SetSubtree(TreeNode node, int iState)
        {
            SetState(node, iState);
            foreach (TreeNode child in node.Nodes)
            {
                SetSubtree(child, iState);
            }
        }

        private static int StateOfChildren(TreeNode node)
        {
            bool bAnyChecked = false;
            bool bAnyUnchecked = false;
            foreach (TreeNode child in node.Nodes)
            {
                int iState = GetState(child);
                bAnyChecked |= iState != Unchecked;
                bAnyUnchecked |= iState != Checked;
            }
            if (bAnyChecked && bAnyUnchecked)
            {
                return PartlyChecked;
            }
            return bAnyChecked ? Checked : Unchecked;
        }
    }
}
