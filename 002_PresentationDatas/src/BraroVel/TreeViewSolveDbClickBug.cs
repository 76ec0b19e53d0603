using System.Windows.Forms;

namespace BraroVel
{
    /// <summary>
    /// Swallows the double-click message so a node double-click leaves expand and collapse state
    /// alone; all other messages reach the base tree view.
    /// </summary>
    public class TreeViewSolveDbClickBug:TriStateTreeView
    {
        /// <summary>
        /// 解决WinForm 树形 TreeView 双击节点关闭再关闭上次打开的根节点 的问题。
        /// The TreeView has problems when the node are double clicked you will see 
        /// that the parent node will twist or collpase or close the last open node
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            //UI消息事件已经处理过了，不需要再冒泡到父组件。
            //Filter out the WM_LBUTTONDBLCLK message, which Windows uses 
            //also WM_LBUTTONDOWN
            if (m.Msg == 0x203)// WM_LBUTTONDBLCLK如果不置m.Result为IntPtr.Zero的话，
            { //在双击树的节点时，节点会展开之后又合上.
                // Marks the message as handled without calling the base procedure, so the default
                // double-click toggle never runs.
                m.Result = System.IntPtr.Zero;
            }
            else
                base.WndProc(ref m);
        }
    }
}
