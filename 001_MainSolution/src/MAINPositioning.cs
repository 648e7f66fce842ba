using System.Windows.Forms;

namespace MainSolution
{
    /// <summary>
    /// Posizionamento dei controlli utente nel pannello principale.
    /// </summary>
    public static class MAINPositioning
    {
        /// <summary>
        /// Centra il controllo nell'area del suo contenitore / centres the control in its parent.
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
