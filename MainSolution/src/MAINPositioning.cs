using System.Windows.Forms;

namespace MainSolution
{
    /// <summary>
    /// Placement of the user controls in the main panel.
    /// </summary>
    public static class MAINPositioning
    {
        /// <summary>
        /// Centres the control in its parent.
        /// </summary>
        public static void Center(Control c)
        {
            if (c.Parent == null)
                return;
            c.Left = (c.Parent.ClientSize.Width - c.Width) / 2;
            c.Top = (c.Parent.ClientSize.Height - c.Height) / 2;
        }
    }
}
