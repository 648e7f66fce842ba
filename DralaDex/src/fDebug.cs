using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Debug window: shows the hardware command trace that fMain.PrintDebug hands over.
    /// </summary>
    public partial class fDebug : Form
    {
        #region Variables
        private const int MaxLines = 2000;      // lines kept in the list
        private readonly DebugFormInterface debugIntrf;
        #endregion

        public fDebug(DebugFormInterface intrf)
        {
            InitializeComponent();
            debugIntrf = intrf;
        }

        #region Trace
        /// <summary>
        /// Appends the lines handed over. PrintDebug clears the list right after the call, so the
        /// lines are copied before any marshalling.
        /// </summary>
        public void SetTxtDebugStatusCb(List<string> lines)
        {
            if (lines == null) return;
            string[] copy = lines.ToArray();
            if (InvokeRequired || !IsHandleCreated)
            {
                try
                {
                    this.BeginInvoke((MethodInvoker)delegate () { AddLines(copy); });
                }
                catch (Exception) { }
            }
            else
                AddLines(copy);
        }

        private void AddLines(string[] lines)
        {
            listDebug.BeginUpdate();
            foreach (string s in lines)
                listDebug.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff") + "  " + GlobalVar.MakeLine(s));
            while (listDebug.Items.Count > MaxLines) listDebug.Items.RemoveAt(0);
            listDebug.EndUpdate();
            if (chkAutoScroll.Checked && listDebug.Items.Count > 0) listDebug.TopIndex = listDebug.Items.Count - 1;
        }
        #endregion

        #region Events
        private void btnClear_Click(object sender, EventArgs e)
        {
            listDebug.Items.Clear();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (listDebug.Items.Count == 0) return;
            string[] all = new string[listDebug.Items.Count];
            listDebug.Items.CopyTo(all, 0);
            Clipboard.SetText(string.Join(Environment.NewLine, all));
        }

        // closing tells fMain, which unchecks chkDebug
        private void fDebug_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (debugIntrf != null && debugIntrf.CloseDebug != null) debugIntrf.CloseDebug();
        }
        #endregion
    }
}
