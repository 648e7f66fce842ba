using System;
using System.Drawing;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Service tab: opens and closes the service form built on fMain.ServiceFormIntrf.
    /// </summary>
    public partial class ctlCollaudo : UserControl
    {
        public fMain reffMain { get; set; }

        /// <summary>
        /// The service form; created by InitCollaudo and kept while this control lives, because the
        /// measurement thread calls it (UpdateCalibration, UpdatePLLstate) even while it is hidden.
        /// </summary>
        public fService ServiceForm { get; private set; }

        /// <summary>
        /// True while the service form is shown; fMain.CloseService sets it back to false.
        /// </summary>
        public bool OpenServiceForm { get; set; }

        public ctlCollaudo()
        {
            InitializeComponent();
        }

        #region Init
        public void InitCollaudo()
        {
            try
            {
                if (ServiceForm == null) ServiceForm = new fService(reffMain.ServiceFormIntrf, reffMain);
                OpenServiceForm = false;
                BtnServiceChanged(false);
                InitTraduzioni();
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlCollaudo (InitCollaudo): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }

        public void InitTraduzioni()
        {
            lblInfo.Text = reffMain.Traduci("Service and calibration of the receiver", "lblInfoCollaudo");
            BtnServiceChanged(OpenServiceForm);
        }
        #endregion

        #region Service form
        /// <summary>
        /// Shows the form state on the button; may be called from another thread.
        /// </summary>
        public void BtnServiceChanged(bool open)
        {
            if (btnService.InvokeRequired)
            {
                FlagChanged d = new FlagChanged(BtnServiceChanged);
                try { btnService.Invoke(d, new object[] { open }); }
                catch (Exception) { }
                return;
            }
            btnService.Text = open ? reffMain.Traduci("Close Service", "btnServiceClose") : reffMain.Traduci("Open Service", "btnServiceOpen");
            btnService.BackColor = open ? Color.Lime : SystemColors.Control;
            btnService.Refresh();
        }

        public void CloseFormService()
        {
            if (ServiceForm != null && ServiceForm.Visible) ServiceForm.Hide();
            OpenServiceForm = false;
            BtnServiceChanged(false);
        }

        private void btnService_Click(object sender, EventArgs e)
        {
            try
            {
                if (!OpenServiceForm)
                {
                    if (ServiceForm == null || ServiceForm.IsDisposed) ServiceForm = new fService(reffMain.ServiceFormIntrf, reffMain);
                    ServiceForm.Show();
                    // after Show: the measurement thread writes to the form only once it has its handle
                    OpenServiceForm = true;
                    BtnServiceChanged(true);
                }
                else
                    CloseFormService();
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlCollaudo (btnService_Click): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }
        #endregion
    }
}
