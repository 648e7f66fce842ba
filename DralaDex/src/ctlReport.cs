/*
 * Builds Crystal Reports for the loaded session and shows them in this control's viewer. Init
 * reads the project and session header fields from the current SQLite database and stores them as
 * a one-item list on the main form. Clicking Generate then picks a report from GlobalVar.refApp,
 * the selected receiver and the grid or step settings. Each path first writes a resized JPEG of
 * the map or polar image into the projects Temp folder, then binds the main form's lists to the
 * report's tables and gives the report to the viewer. State is shared through GlobalVar statics
 * and reffMain's lists, so reffMain must be set and Init must have run before a report is made.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using DataAccessLayer;
using MainSolution;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace DralaDex
{
    public partial class ctlReport : UserControl
    {
        public ctlReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Main form that owns the report lists and the query and graphics helpers; every method
        /// except the image helpers dereferences it, so it must be assigned before Init or a click.
        /// </summary>
        public fMain reffMain { get; set; }
       
        /// <summary>
        /// Fills reffMain.LISTIHCTstLAC, whose first item the image and report methods read for the
        /// image folder and file name, and makes sure LISTpol and LISTAnt exist; any exception is
        /// shown in a message box and not rethrown.
        /// </summary>
        public void Init()
        {
            try
            {
                using (DALUtility obj = new DALUtility())
                {
                    string path = "";

                    string NamePng = "";

                    // Temp folder under the projects path, with a trailing separator because
                    // callers append a file name directly.
                    path = GlobalVar.default_ProjectsPath + "\\Temp\\";

                    // In PM mode the image name is the fixed file that ModViewPano writes; in
                    // other modes it is the description of the map linked to the loaded session.
                    if (GlobalVar.refApp == "PM")
                    {
                        
                        NamePng = "2temp" + ".png";
                    }
                    else
                    {
                        NamePng = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT dscMappa FROM tblMappe, tblMappeXSessioni WHERE tblMappe.IDMappe=tblMappeXSessioni.idMappe  AND tblMappeXSessioni.idSessione = " + GlobalVar.IDloadSessione.ToString()));
                    }

                    // Only a missing list is replaced: an existing list, even an empty one, is
                    // kept, and the new list holds a single row built from the loaded project and
                    // session.
                    if (reffMain.LISTpol == null)
                    {
                        reffMain.LISTpol = new List<clsPOLreport>();
                        reffMain.LISTpol.Add(new clsPOLreport(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, 0, "", ""));
                    }
                    if (reffMain.LISTAnt == null)
                    {
                        reffMain.LISTAnt = new List<clsANTreport>();
                        reffMain.LISTAnt.Add(new clsANTreport(GlobalVar.IDloadProject, "", 0));
                    }


                    // recupero dati
                   

                    string azienda = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT azienda FROM tblProgetti WHERE idProgetti = " + GlobalVar.IDloadProject.ToString()));
                    string progetto = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT dscProgetto FROM tblProgetti WHERE idProgetti = " + GlobalVar.IDloadProject.ToString()));
                    string luogo = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT luogo FROM tblProgetti WHERE idProgetti = " + GlobalVar.IDloadProject.ToString()));
                    string utente = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT utente FROM tblProgetti WHERE idProgetti = " + GlobalVar.IDloadProject.ToString()));
                    string note = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT note FROM tblProgetti WHERE idProgetti = " + GlobalVar.IDloadProject.ToString()));

                    string sessione = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT dscSessione FROM tblSessioni WHERE idSessione = " + GlobalVar.IDloadSessione.ToString()));
                    string level = (string)(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT level FROM tblSessioni WHERE idSessione = " + GlobalVar.IDloadSessione.ToString()));


                    // Unit label follows the global unit switch, dBm when set, dBuV otherwise.
                    string szUnits = GlobalVar.Units_dBm ? "dBm" : "dBuV";
                    // Receiver 0 gets the translated label; any other receiver is labelled by
                    // number, so receiver 2 gives "Sub2".
                    string szRx = GlobalVar.SelectedReceiver == 0 ? reffMain.Traduci("Main", "msg_0079") : "Sub" + GlobalVar.SelectedReceiver.ToString();

                    // The list is rebuilt on each call, so it always holds exactly one item with
                    // the current header values.
                    reffMain.LISTIHCTstLAC = new List<clsIHCTstLAC>();
                    reffMain.LISTIHCTstLAC.Add(new clsIHCTstLAC(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, path, NamePng, azienda, progetto, luogo, utente, note, sessione, GlobalVar.ModeGridIdx, "0,255,0", GlobalVar.IHCfilterType, GlobalVar.IHCfilterVal, level, szUnits, szRx));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Generate button handler: rejects modes other than FM, IHC and PM, requires a loaded
        /// session, then dispatches to one report builder.
        /// </summary>
        private void btnEsegui_Click(object sender, EventArgs e)
        {
            try
            {
                if (GlobalVar.refApp != "FM" && GlobalVar.refApp != "IHC" && GlobalVar.refApp != "PM")
                {
                    MessageBox.Show("No report available.. coming soon");
                    // Returning here still runs the finally block, which only resets the cursor.
                    return;
                }
                // A session id of zero or less means none is loaded, so the translated prompt is
                // shown instead.
                if (GlobalVar.IDloadSessione > 0)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    long idSel = GlobalVar.IDloadSessione;

                    if (GlobalVar.refApp == "FM" || GlobalVar.refApp == "IHC")
                    {
                        // Receiver 0 uses the main-receiver reports, expert or easy by
                        // ModeGridIdx; any other receiver uses the sub-receiver report.
                        if (GlobalVar.SelectedReceiver == 0)
                        {
                            if (GlobalVar.ModeGridIdx)
                                ModExpView(idSel); // viewIHCExp
                            else
                                ModEasyView(idSel); // viewIHC
                        }
                        else
                            ModIHCSub(idSel);
                    }
                    else if (GlobalVar.refApp == "PM")
                    {
                        ModViewPano();
                    }
                }
                else
                    MessageBox.Show(reffMain.Traduci("Please Select a session", "msg_0110"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success, error and early return, so the wait cursor never stays on.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Panorama report: regenerates the polar image and the panorama data, then chooses the
        /// 15-degree or 30-degree layout.
        /// </summary>
        private void ModViewPano()
        {
            // Old images are deleted first; File.Delete does nothing for a missing file but throws
            // if the Temp folder itself is missing, which the click handler reports.
            File.Delete( GlobalVar.default_ProjectsPath + "\\Temp\\" + "temp.png");
            File.Delete( GlobalVar.default_ProjectsPath + "\\Temp\\" + "2temp.png");

            // The polar graphic is written as PNG to the file name that the panorama views read
            // back.
            reffMain.GeneratePolarGraphics(GlobalVar.default_ProjectsPath + "\\Temp\\" + "2temp.png", ImageFormat.Png, 450);
            // LISTpan is computed from the session as the grid does
            string[] info = new string[0];
            int lacdecoded = 0;
            // Receiver 0 takes the expert panorama builder, which also reports a decoded count;
            // other receivers use the sub-receiver builder for that receiver number.
            if (GlobalVar.SelectedReceiver == 0) reffMain.GeneratePANexpertReport(ref info, ref lacdecoded); else reffMain.GeneratePANSubReceiver(GlobalVar.SelectedReceiver, ref info);
            // Only a step of exactly 15 picks the 15-degree layouts; every other step value falls
            // through to the 30-degree ones.
            if (GlobalVar.CP_StepDeg.UiVal == 15)
            {
                if (GlobalVar.SelectedReceiver == 0)
                    ViewPAN15();
                else
                    ViewPAN15Sub();
            }
            else
            {
                if (GlobalVar.SelectedReceiver == 0)
                    ViewPAN30();
                else
                    ViewPAN30Sub();
            }
        }

        /// <summary>
        /// Draws the session's measured points over its stored map and writes the result as the
        /// report image; returns the point table, or null when the image folder or name is missing.
        /// </summary>
        private DataTable SetImageIHC(long _idSess)
        {
            DataTable dt = null;
            using (DALUtility obj = new DALUtility())
            {
                // The viewer is detached from any previous report before the image file it may
                // show is rewritten.
                crystalReportV.ReportSource = null;
                
                crystalReportV.Refresh();
                string pathTemp = reffMain.LISTIHCTstLAC[0].pathImg;
                string nameImage = reffMain.LISTIHCTstLAC[0].dscMappa;
                if (pathTemp == null || nameImage == null)
                {
                    MessageBox.Show("No image available");
                    return dt;
                }


                // The map image is read as a blob from the map linked to the loaded session.
                byte[] file = (byte[])(obj.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT DISTINCT mappa FROM tblMappe, tblMappeXSessioni WHERE tblMappe.IDMappe=tblMappeXSessioni.idMappe  AND tblMappeXSessioni.idSessione = " + GlobalVar.IDloadSessione.ToString()));
                Bitmap bitmap = ByteToImage(file);

                string filterString = GlobalVar.IHCfilterQuery, filterLAC = GlobalVar.IHCfilterQuery_LAC;
                // IHCfilterQuery and IHCfilterQuery_LAC are swapped for the session's unfiltered
                // queries (what IHCquery holds once the map has loaded the session, also when the
                // report is asked first) so that Qry_AppIHC reads every point. The saved values
                // are put back once the overlay is drawn, so later code sees the user's filter again.
                GlobalVar.IHCfilterQuery = reffMain.QryIHCMaxCP(_idSess);
                GlobalVar.IHCfilterQuery_LAC = reffMain.QryIHCMaxCP_LAC(_idSess);

                dt = reffMain.Qry_AppIHC();
               
                // Rows are numbered downward from the row count, so three rows get IDs 3, 2 and 1.
                int cntg = dt.Rows.Count;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["ID"] = cntg;
                    cntg = cntg - 1;
                }
                // The overlay uses the renumbered table, so the drawn labels match the IDs the
                // report shows.
                Bitmap NewBitmap = GlobalVar.OverlayImage(GlobalVar.PointTypeMap, bitmap, dt, "CP");
                GlobalVar.IHCfilterQuery = filterString;
                GlobalVar.IHCfilterQuery_LAC = filterLAC;

                // Written under the map description name in the image folder, both taken from
                // LISTIHCTstLAC[0].
                ResizeTempImage(NewBitmap, pathTemp, nameImage);
                NewBitmap.Dispose();
                bitmap.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// Loads a picture already saved in the image folder and writes its resized copy under the
        /// description name from LISTIHCTstLAC[0].
        /// </summary>
        private void SetImagePanorama(long _idSess, string _Img)
        {
            using (DALUtility obj = new DALUtility())
            {
                crystalReportV.ReportSource = null;
                crystalReportV.Refresh();
                string pathTemp = reffMain.LISTIHCTstLAC[0].pathImg;
                if (pathTemp == null || _Img == null)
                {
                    MessageBox.Show("No image available");
                    return;
                }

               
                // The file is read fully into memory first, so no handle stays open on it and the
                // output file can be written even if it has the same path.
                Image imgx = Image.FromStream(new MemoryStream(File.ReadAllBytes(pathTemp + _Img)));
                Bitmap bmpx = (Bitmap)imgx;

                _Img = reffMain.LISTIHCTstLAC[0].dscMappa; 
                ResizeTempImage(bmpx, pathTemp, _Img);
                bmpx.Dispose();
            }
        }

        /// <summary>
        /// Expert IHC report: builds the best-server data on the main form, writes the map image,
        /// then binds LISTlac, the thresholds and the header list.
        /// </summary>
        private void ModExpView(long _idSess)
        {
            string[] allMcc = new string[1];
            int[] nPoints = new int[1];
            reffMain.GenerateIHBestServerMCCHReport(ref allMcc, ref nPoints);
            // Called after the best-server generation and before binding; the returned table is
            // not used by this report.
            DataTable dt = SetImageIHC(_idSess);

            

            rpIHCExp repIHCExp = new rpIHCExp();
            dsOCTA xSchedaTest = new dsOCTA();
            
           
            repIHCExp.Database.Tables[0].SetDataSource(reffMain.LISTlac);

        
            repIHCExp.Database.Tables[1].SetDataSource(reffMain.LISTSoglie);
            repIHCExp.Database.Tables[2].SetDataSource(reffMain.LISTIHCTstLAC);
        

            crystalReportV.ReportSource = repIHCExp;

            crystalReportV.Refresh();

        }

        /// <summary>
        /// Easy IHC report: binds the overlay point table from SetImageIHC as the first table, with
        /// the thresholds and header list.
        /// </summary>
        private void ModEasyView(long _idSess)
        {
            DataTable dt = null;

            dt = SetImageIHC(_idSess);
            SQLiteConnection cnn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path);


            rpIHC repIHC = new rpIHC();
            dsOCTA xSchedaTest = new dsOCTA();

            repIHC.Database.Tables[0].SetDataSource(dt);
          
            repIHC.Database.Tables[1].SetDataSource(reffMain.LISTSoglie);

           
            repIHC.Database.Tables[2].SetDataSource(reffMain.LISTIHCTstLAC);
           

            crystalReportV.ReportSource = repIHC;
            crystalReportV.Refresh();
        }

        /// <summary>
        /// Sub-receiver IHC report: writes the map image, then loads rows for the selected receiver
        /// into a typed dataset table.
        /// </summary>
        private void ModIHCSub(long _idSess)
        {
            DataTable dt = null;
            SetImageIHC(_idSess);

            SQLiteConnection cnn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path);
            // Must run before the adapter is built, because the adapter takes IHCfilterQuery at
            // construction.
            reffMain.QrySearchCPonSub(_idSess, GlobalVar.SelectedReceiver);
            SQLiteDataAdapter da = new SQLiteDataAdapter(GlobalVar.IHCfilterQuery, cnn);

            rpIHCSubN repIHCSub = new rpIHCSubN();
            dsOCTA xSchedaTest = new dsOCTA();
            // Sub-receiver rows are read with the IHCfilterQuery QrySearchCPonSub has just set
            // for the session and the selected receiver.
            // QryModifyDataTableWithVER then changes the same table in place before it is bound.
            da.Fill(xSchedaTest.viewIHCSub);
            dt = xSchedaTest.viewIHCSub;

            reffMain.QryModifyDataTableWithVER(ref dt, _idSess);

            repIHCSub.Database.Tables[0].SetDataSource(xSchedaTest.viewIHCSub);

            repIHCSub.Database.Tables[1].SetDataSource(reffMain.LISTSoglie);

            
            repIHCSub.Database.Tables[2].SetDataSource(reffMain.LISTIHCTstLAC);
           
            crystalReportV.ReportSource = repIHCSub;
            crystalReportV.Refresh();
        }

        /// <summary>
        /// 15-degree panorama for the main receiver, binding panorama, header, polar and antenna
        /// lists to tables 0 to 3.
        /// </summary>
        private void ViewPAN15()
        {
            

            SetImagePanorama(GlobalVar.IDloadSessione, "2Temp.png");

            rpPAN15 repolPAN = new rpPAN15();
            dsOCTA xSchedaTest = new dsOCTA();

            // An empty panorama list gets one row for the loaded project and session, so the
            // report still has data to bind.
            if (reffMain.LISTpan.Count == 0)
            {
                reffMain.LISTpan.Add(new clsPANO(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, ",;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,", ",;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,;,", "", "", "", 0, 0, 0, 0, "","",""));
            }
    
            repolPAN.Database.Tables[0].SetDataSource(reffMain.LISTpan);
            repolPAN.Database.Tables[1].SetDataSource(reffMain.LISTIHCTstLAC);

            repolPAN.Database.Tables[2].SetDataSource(reffMain.LISTpol);
            // Same for the antenna list: an empty list gets one row for the loaded project.
            if (reffMain.LISTAnt.Count == 0)
            {
                reffMain.LISTAnt.Add(new clsANTreport(GlobalVar.IDloadProject, "", 0));
            }
            repolPAN.Database.Tables[3].SetDataSource(reffMain.LISTAnt);
           

            crystalReportV.ReportSource = repolPAN;
            crystalReportV.Refresh();
        }

        /// <summary>
        /// 15-degree panorama for a sub-receiver; only panorama and header lists are bound.
        /// </summary>
        private void ViewPAN15Sub()
        {


            SetImagePanorama(GlobalVar.IDloadSessione, "2temp.png");

            rpPAN15Sub repolPAN = new rpPAN15Sub();
            dsOCTA xSchedaTest = new dsOCTA();

            if (reffMain.LISTpan.Count == 0)
            {
                reffMain.LISTpan.Add(new clsPANO(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, ",,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,", ",,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,", ",,", ",,", "", 0, 0, 0, 0, "", "", ""));
            }

            repolPAN.Database.Tables[0].SetDataSource(reffMain.LISTpan);
            repolPAN.Database.Tables[1].SetDataSource(reffMain.LISTIHCTstLAC);

         
            crystalReportV.ReportSource = repolPAN;
            crystalReportV.Refresh();
        }

        /// <summary>
        /// 30-degree panorama for the main receiver, binding panorama, header and polar lists.
        /// </summary>
        private void ViewPAN30()
        {
            SetImagePanorama(GlobalVar.IDloadSessione, "2Temp.png");

            rpPAN30 repolPAN = new rpPAN30();
            dsOCTA xSchedaTest = new dsOCTA();
            SQLiteConnection cnn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path);

            if (reffMain.LISTpan.Count == 0)
            {

                reffMain.LISTpan.Add(new clsPANO(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, ",;,;,;,;,;,;,;,;,;,;,;,", ",;,;,;,;,;,;,;,;,;,;,;,", "", "", "", 0, 0, 0, 0, "", "", ""));
            }

            repolPAN.Database.Tables[0].SetDataSource(reffMain.LISTpan);
            repolPAN.Database.Tables[1].SetDataSource(reffMain.LISTIHCTstLAC);
            repolPAN.Database.Tables[2].SetDataSource(reffMain.LISTpol);
            crystalReportV.ReportSource = repolPAN;
            crystalReportV.Refresh();
        }

        /// <summary>
        /// 30-degree panorama for a sub-receiver, binding panorama and header lists.
        /// </summary>
        private void ViewPAN30Sub()
        {
            SetImagePanorama(GlobalVar.IDloadSessione, "2temp.png");

            rpPAN30Sub repolPAN = new rpPAN30Sub();
            dsOCTA xSchedaTest = new dsOCTA();
            SQLiteConnection cnn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path);

            if (reffMain.LISTpan.Count == 0)
            {
                reffMain.LISTpan.Add(new clsPANO(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, ",,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,", ",,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,;,,", ",,", ",,", "", 0, 0, 0, 0, "", "", ""));
            }

            repolPAN.Database.Tables[0].SetDataSource(reffMain.LISTpan);
            repolPAN.Database.Tables[1].SetDataSource(reffMain.LISTIHCTstLAC);
            crystalReportV.ReportSource = repolPAN;
            crystalReportV.Refresh();
        }

        /// <summary>
        /// Scales a bitmap to fit the report and saves it as JPEG, whatever extension the name has;
        /// errors show a message and are not rethrown, so the caller carries on.
        /// </summary>
        public void ResizeTempImage(Bitmap _b, string _pathTemp, string _nameImage)
        {
            try
            {
                int newWidth = 650;
                int newHeight = 650;
                // Landscape images get width 650 and a height from the ratio rounded to two
                // decimals: 1000x600 gives 0.6, so 650x390.
                if (_b.Width > _b.Height)
                {
                    double c = Math.Round((double)_b.Height / _b.Width, 2);
                    newHeight = (int)Math.Round(newWidth * c, 0);
                }
                else if (_b.Width < _b.Height)
                {
                    // Portrait images get height 700 instead: 600x1000 gives 0.6, so 420x700;
                    // square images stay 650x650.
                    newHeight = 700;
                    double c = Math.Round((double)_b.Width / _b.Height, 2);
                    newWidth = (int)Math.Round(newHeight * c, 0);
                }

                using (Bitmap r = ResizeImage(_b, newWidth, newHeight))
                using (FileStream fs = File.Create(_pathTemp + _nameImage)) r.Save(fs, ImageFormat.Jpeg);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }

        /// <summary>
        /// Encodes an image into a byte array in the given format through a memory stream.
        /// </summary>
        private byte[] ImageToByte(Image image, ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                byte[] img = ms.ToArray();
                return img;
            }
        }

        /// <summary>
        /// Builds a bitmap from the stored image bytes; the stream is left open because a Bitmap
        /// created from a stream needs it for the bitmap's lifetime.
        /// </summary>
        private Bitmap ByteToImage(byte[] imageBytes)
        {
            // Convert byte[] to Image
            MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
            ms.Write(imageBytes, 0, imageBytes.Length);
            Bitmap bitmap = new Bitmap(ms);
            return bitmap;
        }

        /// <summary>
        /// Redraws the whole source image into a new bitmap of the given size with high-quality
        /// settings; the caller owns and must dispose the result.
        /// </summary>
        private static Bitmap ResizeImage(Image image, int width, int height)
        {
            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            // The source DPI is copied so the resized image prints at the same physical scale
            // (a bitmap made in memory has none under Mono: 0 DPI is refused, so it is not copied).
            if (image.HorizontalResolution > 0) destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes pixels as they are instead of blending them with the empty
                // destination.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new ImageAttributes())
                {
                    // Mirrored wrapping lets the interpolation sample past the edges without
                    // pulling in a faint border.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }
    }
}
