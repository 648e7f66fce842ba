// Stand-in (see README) for the Crystal Reports viewer (namespace CrystalDecisions.Windows.Forms): shows the
// data sources of the report set as ReportSource as they are, one titled grid per table. No layout engine.
// Not part of the real product.
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    /// <summary>
    /// Only None exists here, while the Crystal Reports enum also has GroupTree and ParameterPanel.
    /// </summary>
    public enum ToolPanelViewType
    {
        None
    }

    /// <summary>Report viewer.</summary>
    public class CrystalReportViewer : Control
    {
        private readonly FlowLayoutPanel page = new FlowLayoutPanel();
        private object reportSource;

        public CrystalReportViewer()
        {
            page.Dock = DockStyle.Fill;
            page.AutoScroll = true;
            page.FlowDirection = FlowDirection.TopDown;
            page.WrapContents = false;
            Controls.Add(page);
        }

        #region Designer properties (no tool panel, group tree or logo in the stand-in)
        public int ActiveViewIndex { get; set; }
        public bool ShowGroupTreeButton { get; set; }
        public bool ShowLogo { get; set; }
        public bool ShowParameterPanelButton { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }

        public BorderStyle BorderStyle
        {
            get { return page.BorderStyle; }
            set { page.BorderStyle = value; }
        }
        #endregion

        /// <summary>The report shown; null empties the viewer.</summary>
        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                ShowReport();
            }
        }

        private void ShowReport()
        {
            while (page.Controls.Count > 0)
            {
                Control c = page.Controls[0];
                page.Controls.RemoveAt(0);
                c.Dispose();
            }

            // A ReportSource that is not a ReportDocument, such as a report file path, leaves this
            // viewer empty, while the Crystal Reports viewer loads a path as a report.
            ReportDocument doc = reportSource as ReportDocument;
            if (doc == null) return;
            int width = page.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 8;
            for (int i = 0; i < doc.Database.Tables.Count; i++)
            {
                Table t = doc.Database.Tables[i];
                page.Controls.Add(new Label { Text = t.Name, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                DataGridView grid = new DataGridView
                {
                    Width = width,
                    Height = 180,
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells
                };
                page.Controls.Add(grid);
                grid.DataSource = t.DataSource;
            }
        }
    }
}
