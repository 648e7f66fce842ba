/*
 * Login panel that lists the detected hardware devices and lets the user connect to one, or start
 * a demo with no hardware when none are found. InitControl fills the list from
 * GlobalVar.DeviceFound and shows only one of the two buttons. Both click handlers call the
 * blocking StartHWcommunucation and show its message on failure, then call InitControls(true) on
 * the main form either way.
 */
using System;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    public partial class ctlLogin : UserControl
    {
        /// <summary>
        /// Must be set before InitControl or either click handler runs, since all of them call into
        /// it.
        /// </summary>
        public fMain reffMain { get; set; }

        public ctlLogin()
        {
            InitializeComponent();
        }

        public void InitControl()
        {
            listHW.Items.Clear();       // clear elements
            btnStartOcta.Text = reffMain.Traduci("Connect", "msg_0008");          // connect
            if (GlobalVar.DeviceFound.Count == 0)
            {
                listHW.Items.Add(reffMain.Traduci("No OCTA hardware found", "msg_0102") + "!");
                btnStartOcta.Visible = false;
                btndemo.Visible = true;
            }
            else
            {
                foreach (DeviceInfoHwClass k in GlobalVar.DeviceFound)
                {
                    listHW.Items.Add(k.Company + ": " + k.NameProduct + " (SN " + k.SerialNumber + ")");
                }
                btnStartOcta.Visible = true;
                btndemo.Visible = false;
            }
        }

        private void button1_Click(object sender, EventArgs e)      // connect with device
        {
            labelWait.Text = reffMain.Traduci("Configuring Hardware", "msg_0006");
            // Repaints the label now, before the blocking call below holds up the UI thread.
            labelWait.Refresh();
            // Connect is only visible when at least one device was listed, so index 0 exists here.
            if (listHW.SelectedIndex < 0) listHW.SelectedIndex = 0; // if no device selectred select first device found
            string wbuff = "";
            if (!reffMain.StartHWcommunucation(listHW.SelectedIndex, ref wbuff))    // blocking instructions
            {
                labelWait.Text = wbuff;
            }
            reffMain.InitControls(true);    // pass to Configuration Hardware 
        }

        private void btndemo_Click(object sender, EventArgs e)  // start demo
        {
            labelWait.Text = reffMain.Traduci("Wait", "msg_0007");
            labelWait.Refresh();
            string wbuff = "";
            GlobalVar.UseHW = false;    // configuration for demo no HW
            // The index -1 names no device; UseHW was cleared on the line above to select demo
            // mode.
            if (!reffMain.StartHWcommunucation(-1, ref wbuff))  // blocking instructions
            {
                labelWait.Text = wbuff;
            }
            reffMain.InitControls(true);
        }
    }
}
