/*
 * Part of a Windows Forms user control, declaring one private delegate type.
 */
using System.Timers;
using System.Windows.Forms;
using DataAccessLayer;
using MainSolution;

namespace DralaDex
{
    public partial class ctlSetup : UserControl
    {
        #region Delegates
        /// <summary>
        /// Fits any method that takes one int and returns nothing.
        /// </summary>
        private delegate void SetIntParameterDelegate(int flag);
        #endregion
    }
}
