/*
 * Places a control at the parent's top-left corner, sized to its client area and anchored on all
 * four sides, so it follows the parent's resizing.
 */
using System.Windows.Forms;

namespace BraroVel
{
    static class ContainerWindowHelper
    {
        public static void AjustWindow(ReportContainerForm parentWnd, Control ctrl)
        {
            System.Drawing.Rectangle rectPar = parentWnd.ClientRectangle;
            ctrl.Location = new System.Drawing.Point(0, 0);
            ctrl.Size = new System.Drawing.Size(rectPar.Width, rectPar.Height);
            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
    }
}
