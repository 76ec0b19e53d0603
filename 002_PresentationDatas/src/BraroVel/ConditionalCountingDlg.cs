/*
 * Shows two check trees, one for floors and one for categories, built from the TreeLikedObject
 * roots in _initData, together with the filter text. On OK it copies each node's tri-state check
 * and the text back into those same objects; Cancel leaves them as they were. Each node's Tag
 * holds the object it was built from, and that link is how WriteBack knows where to store the
 * state. _initData must be set before Load runs, or Load throws on a null reference.
 */
using System;
using System.Windows.Forms;

using PresentationDatas;

namespace BraroVel
{
    /// <summary>
    /// Lets the user pick the floors, component categories and item name that the report counts.
    /// </summary>
    public partial class ConditionalCountingDlg : Form
    {
        /// <summary>
        /// Must be set before the dialog is shown. OK writes the choices back into its nodes.
        /// </summary>
        public CCInitData _initData { get; set; }

        public ConditionalCountingDlg()
        {
            InitializeComponent();
        }

        private void ConditionalCountingDlg_Load(object sender, EventArgs e)
        {
            FillTree(treeView_Floors, _initData._Floors);
            FillTree(treeView_Cats, _initData._Cats);
            textBox_FilterText.Text = _initData._FilterText;
        }

        private static void FillTree(TreeViewSolveDbClickBug tree, TreeLikedObject root)
        {
            tree.Nodes.Clear();
            tree.Nodes.Add(MakeNode(root));
            tree.ExpandAll();
        }

        private static TreeNode MakeNode(TreeLikedObject item)
        {
            TreeNode node = new TreeNode(item._nodeName);
            node.Tag = item;
            // The state is stored as the node's image index, so a loaded node starts only as
            // Checked or Unchecked, and a parent with mixed children is not shown as PartlyChecked
            // here.
            TriStateTreeView.SetState(node, item._bChecked ? TriStateTreeView.Checked : TriStateTreeView.Unchecked);
            // _subItems must not be null; an empty list gives a leaf node.
            foreach (TreeLikedObject sub in item._subItems)
            {
                node.Nodes.Add(MakeNode(sub));
            }
            return node;
        }

        private static void WriteBack(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                TreeLikedObject item = (TreeLikedObject)node.Tag;
                item._checkStat = TriStateTreeView.GetState(node);
                // _checkStat keeps all three states, while _bChecked is true only for a fully
                // Checked node, so a PartlyChecked parent (2) gets false.
                item._bChecked = item._checkStat == TriStateTreeView.Checked;
                WriteBack(node.Nodes);
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            WriteBack(treeView_Floors.Nodes);
            WriteBack(treeView_Cats.Nodes);
            _initData._FilterText = textBox_FilterText.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
