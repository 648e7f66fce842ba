/*
 * Saves a form's settings to a database and loads some of them back, keyed by the loaded project
 * or session id, and also drives the side-menu width, the two status-strip labels and the shutdown
 * sequence. SaveDBSettingGlobalPreset first has SwConfigSaveReport write the report thresholds,
 * then writes one record per setting through SetSQLConfigurazioniG, mostly under keys ending in
 * the preset index. SaveDBsessionvar and LoadDBsessionvar write and read the same section/key
 * pairs, choosing the set by GlobalVar.refApp. The status labels are written through
 * SetTStatusScanCb and SetTStatusHwCb, which move the call onto the UI thread before
 * SetTStatusScan or SetTStatusHw truncate and show the text. SetEnUsCulture and ResetEnUsCulture
 * share the saved culture fields and are meant to be called as a pair.
 */
using System;
using System.Linq;

namespace DralaDex {
	public partial class fMain : System.Windows.Forms.Form {

		/// <summary>
		/// Salvataggio su database delle impostazioni del preset
		/// </summary>
		/// <param name="_indexPreset"></param>
		/// <param name="global"></param>
		public void SaveDBSettingGlobalPreset(int _indexPreset, bool global)
		{
			// Every write sits in one try block, so an exception from any call stops the remaining
			// keys from being written; it is logged with its stack trace and the caller is not
			// told.
			try {
				string _value = "";

				// With no project loaded (id 0 or less) nothing is written; otherwise the project
				// id is passed as the record key for every setting below.
				if (MainSolution.GlobalVar.IDloadProject > 0) {
					long _PK = MainSolution.GlobalVar.IDloadProject;

					//Save PRESET 
					SetSQLConfigurazioniG(global, "PRESET", "lbl_" + _indexPreset.ToString(), MainSolution.GlobalVar.__lblPreset[_indexPreset], _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "Preset" + (_indexPreset + 1).ToString());

					// The report thresholds go first. That method builds its keys from
					// GlobalVar.__indexPreset rather than from _indexPreset, and it catches its
					// own errors.
					SwConfigSaveReport(global);
					//TETRA settings
					SetSQLConfigurazioniG(global, "Setup_TETRA", "CH_List_" + _indexPreset.ToString(), MainSolution.GlobalVar.ListaSweepCH, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "");
					// The enum is written as its integer value and typed INTEGER, so whatever
					// reads it back must cast that number back to the enum.
					_value = Convert.ToString((int)MainSolution.GlobalVar.ModeSweepSearch);
					SetSQLConfigurazioniG(global, "Setup_TETRA", "CH_TetraMode_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.INTEGER, "");

					// bool.ToString gives "True" or "False", which is the same form as the "False"
					// passed as the last argument.
					_value = MainSolution.GlobalVar.MultiLAC.ToString();
					SetSQLConfigurazioniG(global, "Setup_TETRA", "EnableMultiLac_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					_value = MainSolution.GlobalVar.NeighboursSearch.ToString();
					SetSQLConfigurazioniG(global, "Setup_TETRA", "NeightbourSearch_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					// The threshold is written with exactly two decimals, e.g. -95.5 becomes
					// "-95.50". The decimal separator comes from the current thread culture, which
					// is a dot while SetEnUsCulture is in effect.
					_value = MainSolution.GlobalVar.SogliaSweepMode.UiVal.ToString("0.00");
					SetSQLConfigurazioniG(global, "Setup_TETRA", "SogliaSearch_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "-200.0");

					_value = MainSolution.GlobalVar.TimeoutSweepMode.UiVal.ToString();
					SetSQLConfigurazioniG(global, "Setup_TETRA", "ScanTimeout_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "500");

					_value = MainSolution.GlobalVar.SlowScanTime.ToString();
					SetSQLConfigurazioniG(global, "Setup_TETRA", "SlowScanTimeout_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "1500");


					//FREQ settings 
					int centerFreqHz = (int)Math.Round((MainSolution.GlobalVar.CenterFreqManual.UiVal) * 1000000);
					// CenterFreqManual is in MHz and is stored as whole Hz: 392.5125 MHz becomes
					// 392512500, the default. It is rounded to the nearest hertz, and only values
					// up to 2147.483647 MHz fit in an int.
					_value = Convert.ToString(centerFreqHz);
					SetSQLConfigurazioniG(global, "Setup_Freq", "CenterFreq_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "392512500");

					// From here on, most UiVal values go through Convert.ToString, which also
					// formats them with the current thread culture.
					_value = Convert.ToString(MainSolution.GlobalVar.GloabalSpan.UiVal);
					SetSQLConfigurazioniG(global, "Setup_Freq", "GlobalSpan_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "5000000");

					_value = MainSolution.GlobalVar.AutoCorrectionFreq.ToString();
					SetSQLConfigurazioniG(global, "Setup_Freq", "EnableCorrection_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					_value = Convert.ToString(MainSolution.GlobalVar.BwFilterIdx.UiVal);
					SetSQLConfigurazioniG(global, "Setup_Freq", "BwFilterIdx_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "6");

					_value = Convert.ToString(MainSolution.GlobalVar.FrequencyStep.UiVal);
					SetSQLConfigurazioniG(global, "Setup_Freq", "StepFreq_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "1000");

					// The step is written as a plain number and its unit as a separate key, so
					// StepFreq and StepFreqUnit (for example 1000 and "Hz") only make sense read
					// together.
					_value = MainSolution.GlobalVar.FrequencyStepUnit;
					SetSQLConfigurazioniG(global, "Setup_Freq", "StepFreqUnit_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "Hz");

					_value = Convert.ToString(MainSolution.GlobalVar.PlotAvgDepth.UiVal);
					SetSQLConfigurazioniG(global, "Setup_Freq", "AVGdepth_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "1");

					_value = MainSolution.GlobalVar.Units_dBm.ToString();
					SetSQLConfigurazioniG(global, "Setup_Freq", "Units_dBm_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "True");


					//Config CP
					_value = Convert.ToString(MainSolution.GlobalVar.CP_StepDeg.UiVal);
					SetSQLConfigurazioniG(global, "Setup_CP", "CPstepdeg_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "15");

					_value = Convert.ToString(MainSolution.GlobalVar.CP_Time.UiVal);
					SetSQLConfigurazioniG(global, "Setup_CP", "CPtime_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "0");

					_value = Convert.ToString(MainSolution.GlobalVar.CP_Deg.UiVal);
					SetSQLConfigurazioniG(global, "Setup_CP", "CPdeg_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "0");

					// Like the TETRA mode, the enum is written as its integer and typed INTEGER.
					_value = Convert.ToString((int)MainSolution.GlobalVar.CP_ModeType);
					SetSQLConfigurazioniG(global, "Setup_CP", "CPtype_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.INTEGER, "0");

					//Config SUB RECEIVER
					for (int i = 0; i < MainSolution.GlobalVar.NUM_SUBRECEIVER; i++) {
						// The loop covers NUM_SUBRECEIVER receivers, and each writes its own keys
						// with the receiver number first and the preset last, e.g. "Enable0_3" for
						// receiver 0 in preset 3.
						_value = Convert.ToString(MainSolution.GlobalVar.SubReciverUi.isActive[i]);
						SetSQLConfigurazioniG(global, "Setup_Sub", "Enable" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.DOUBLE, "false");

						// This is the same MHz-to-Hz conversion as the main receiver, in a long:
						// a sub-receiver may be tuned above the int range. Each sub-receiver has
						// its own key, e.g. "CenterFreq1_2" for sub-receiver 1 in preset 2.
						_value = Convert.ToString((long)Math.Round((MainSolution.GlobalVar.SubReciverUi.tuningFreq[i]) * 1000000));
						SetSQLConfigurazioniG(global, "Setup_Sub", "CenterFreq" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.GENERAL, "392512500");

						_value = Convert.ToString(MainSolution.GlobalVar.SubReciverUi.BwIdx[i]);
						SetSQLConfigurazioniG(global, "Setup_Sub", "BwFilterIdx" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.GENERAL, "6");

						_value = Convert.ToString(MainSolution.GlobalVar.SubReciverUi.CP_TimeSub[i]);
						SetSQLConfigurazioniG(global, "Setup_Sub", "CPtime" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.GENERAL, "0");

						//PlayRec  Setup
						_value = Convert.ToString(MainSolution.GlobalVar.SubReciverUi.TrigEnable[i]);
						// The trigger settings are saved per sub-receiver next to its tuning,
						// under the same receiver/preset key pattern.
						SetSQLConfigurazioniG(global, "Setup_Sub", "TrigEnable" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.DOUBLE, "false");

						_value = Convert.ToString(MainSolution.GlobalVar.SubReciverUi.TrigTimeout[i]);
						SetSQLConfigurazioniG(global, "Setup_Sub", "TrigTimeout" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.GENERAL, "3");

						_value = Convert.ToString(MainSolution.GlobalVar.SubReciverUi.TrigValue[i]);
						SetSQLConfigurazioniG(global, "Setup_Sub", "TrigValue" + i.ToString() + "_" + _indexPreset.ToString(), _value, _PK, "",
											MainSolution.GlobalVar.eParamType.GENERAL, "-60");
					}

					//Config GPSsetting
					_value = MainSolution.GlobalVar.EnableGpsPowerOn.ToString();
					// Each of these sections holds a single flag or index per preset, written as
					// the value's plain ToString text.
					SetSQLConfigurazioniG(global, "GPS", "GPSON_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");


					//Config MAPsetting
					_value = MainSolution.GlobalVar.cfgNewMeasConfirm.ToString();
					SetSQLConfigurazioniG(global, "MAP", "AskMeas_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "true");


					//Config FrontEnd
					_value = Convert.ToString(MainSolution.GlobalVar.FrontendIdx);
					// The front-end index is written as its number, with 0 as the last argument.
					SetSQLConfigurazioniG(global, "FRONTEND", "Mode_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "0");

					//Config PlayRecSetup
					_value = Convert.ToString(MainSolution.GlobalVar.EnableRecPlayFile);
					SetSQLConfigurazioniG(global, "RECPlay", "Enable_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.DOUBLE, "false");


					// The antenna id is paired with -1 as the last argument, unlike the index-like
					// keys nearby, which use 0.
					_value = Convert.ToString(MainSolution.GlobalVar.IDantennaSelected);
					SetSQLConfigurazioniG(global, "Setup_Antenna", "IDantenna_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "-1");

					_value = Convert.ToString(MainSolution.GlobalVar.EnableAntennaFact);
					SetSQLConfigurazioniG(global, "Setup_Antenna", "EnableAntenna_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					//Rotator
					_value = MainSolution.GlobalVar.rotor._rotIndex.ToString();
					// The rotor index, enabled flag and COM port are taken straight from
					// GlobalVar.rotor's fields; the port name is stored as its raw text, with
					// "COM1" as the last argument.
					SetSQLConfigurazioniG(global, "Setup_Antenna", "IdxRotor_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "0");

					_value = MainSolution.GlobalVar.rotor._rotEnabled.ToString();
					SetSQLConfigurazioniG(global, "Setup_Antenna", "RotorEnabled_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					_value = MainSolution.GlobalVar.rotor._rotCOM;
					SetSQLConfigurazioniG(global, "Setup_Antenna", "RotorCOM_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "COM1");



					//Config PlotterSetting
					_value = Convert.ToString(MainSolution.GlobalVar.RefLevelTetra.UiVal);
					// The TETRA plot settings and the standard plot settings share the PLOTTER
					// section and are told apart only by key name, e.g. "RefValTetra_" and
					// "RefVal_".
					SetSQLConfigurazioniG(global, "PLOTTER", "RefValTetra_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "-60");

					_value = Convert.ToString(MainSolution.GlobalVar.PointPerDivIdxTetra.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "PointDivTetra_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "4");

					_value = Convert.ToString(MainSolution.GlobalVar.PercentConstellationError.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "PercentErrorTetra_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "20");

					_value = MainSolution.GlobalVar.ViewConstellationError.ToString();
					SetSQLConfigurazioniG(global, "PLOTTER", "ViewErrorTetra_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					//Standard FM 
					_value = Convert.ToString(MainSolution.GlobalVar.RefLevel.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "RefVal_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "-60");

					_value = Convert.ToString(MainSolution.GlobalVar.NDivX.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "DivX_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "10");

					_value = Convert.ToString(MainSolution.GlobalVar.dBPerDivIdx.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "PointDiv_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "3");

					_value = MainSolution.GlobalVar.EnMinHold.ToString();
					SetSQLConfigurazioniG(global, "PLOTTER", "EnMinHold_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					_value = MainSolution.GlobalVar.EnMaxHold.ToString();
					SetSQLConfigurazioniG(global, "PLOTTER", "EnMaxHold_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");

					_value = Convert.ToString(MainSolution.GlobalVar.MaxValControlWaterfall);
					// The waterfall limits are plain fields rather than UiVal wrappers, so they go
					// through Convert.ToString directly.
					SetSQLConfigurazioniG(global, "PLOTTER", "WaterfallMax_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "-40");

					_value = Convert.ToString(MainSolution.GlobalVar.MinValControlWaterfall);
					SetSQLConfigurazioniG(global, "PLOTTER", "WaterfallMin_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "-180");

					_value = Convert.ToString(MainSolution.GlobalVar.PlotPercentuale.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "PercentualePlot_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "2");

					_value = Convert.ToString(MainSolution.GlobalVar.CPColor.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "ColorPlot_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "0");

					// CP_ModeView is an enum written as its integer, but unlike CP_ModeType it is
					// typed GENERAL.
					_value = Convert.ToString((int)MainSolution.GlobalVar.CP_ModeView);
					SetSQLConfigurazioniG(global, "PLOTTER", "PlotModeView_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "0");

					_value = Convert.ToString(MainSolution.GlobalVar.NDivY.UiVal);
					SetSQLConfigurazioniG(global, "PLOTTER", "DivY_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "8");

					//Configurazione MK
					string _key = "";
					// Writes one record per marker, MARKER_PER_TRACE in all, under keys such as
					// "MK2_1" for marker 2 in preset 1. The value is a single string from
					// GenerateMkStatusString, and the last argument holds seven ';'-separated
					// fields.
					for (int _mk = 0; _mk < MainSolution.GlobalVar.MARKER_PER_TRACE; _mk++) {
						_key = string.Format("MK{0}_", _mk);
						// Recupero il setting del marker "_mk" ed i valori salvati nei campi:  G_SetEnable_x|G_SetDelta_x|G_SetMode_x|G_SetMHz_x|G_SetUnit_x|G_SetYdB_x|G_SetMTL_x
						_value = MainSolution.GlobalVar.GenerateMkStatusString(_mk);
						SetSQLConfigurazioniG(global, "PLOTTER", _key + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False;False;LOG_MAG;39250;MHz;dB;0");
					}
					//Adv preset
					_value = Convert.ToString(MainSolution.GlobalVar.MAXRX);
					// This key has no preset suffix, so every preset of the project writes the
					// same record and the last save wins.
					SetSQLConfigurazioniG(global, "ADVANCED", "NAXRX", _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "4");

					//Config Screenshot
					_value = MainSolution.GlobalVar.AutomaticScreenshot.ToString();
					// The screenshot flag is the final write, so it is skipped whenever any
					// earlier call throws.
					SetSQLConfigurazioniG(global, "PAN", "EnScreenshot_" + _indexPreset.ToString(), _value, _PK, "",
										MainSolution.GlobalVar.eParamType.GENERAL, "False");
				}
			} catch(Exception ex) {
				// The log tag names SaveDBSetting, which is the text to search for in the "Main"
				// log.
				string _txt = "fMain (SaveDBSetting): " + ex.Message + "\n" + ex.StackTrace;
				Log(_txt, "Main");
			}
		}

		/// <summary>
		/// Caricamento da DB delle variabili di sessione
		/// </summary>
		public void LoadDBsessionvar()
		{
			try {
				// Loads nothing unless a session is loaded; the session id, not the project id, is
				// the record key here.
				if (MainSolution.GlobalVar.IDloadSessione <= 0) return;

				string _value;
				long _PK;

				_PK = MainSolution.GlobalVar.IDloadSessione;
				//Carico i dati di configurazione comuni a FM e PM
				if (MainSolution.GlobalVar.refApp == "FM" || MainSolution.GlobalVar.refApp == "IHC") {
					//Pushpin map     
					_value = (string)GetSQLConfigurazioni("MAP", "PointSize", _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "30");
					// Convert.ToInt32 throws on stored text that is not a whole number. The catch
					// below then logs it, and the map keys after it keep their old values.
					MainSolution.GlobalVar.MarkerMapSize.UiVal = Convert.ToInt32(_value);

					_value = (string)GetSQLConfigurazioni("MAP", "PointType", _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "0");
					// Any stored integer is cast to the enum without a range check, so an unknown
					// number gives an enum value with no named member.
					MainSolution.GlobalVar.PointTypeMap = (MainSolution.PointType)Convert.ToInt32(_value);

					_value = (string)GetSQLConfigurazioni("MAP", "PointInfo", _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "0");
					MainSolution.GlobalVar.PointInfoMap = ((MainSolution.PointInfo)Convert.ToInt32(_value));
				}
				//Config DIAGRAM
				if (MainSolution.GlobalVar.refApp == "PM") {
					//Diagram View
					_value = (string)GetSQLConfigurazioni("Diagram", "Top", _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "8");
					// The FM/IHC and PM branches do not overlap, and any other refApp value loads
					// nothing at all.
					MainSolution.GlobalVar.DiagramViewLine.UiVal = Convert.ToInt32(_value);

					_value = (string)GetSQLConfigurazioni("Diagram", "RelativeAxis", _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "True");
					// Convert.ToBoolean ignores case, so "True" and "false" written by
					// SaveDBsessionvar both read back correctly.
					MainSolution.GlobalVar.DiagramRelative = Convert.ToBoolean(_value);

					//Modo Vista maxhold all view (max usato per banda)
					_value = (string)GetSQLConfigurazioni("Grid", "ModeView", _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "False");
					MainSolution.GlobalVar.ModePanAllview = Convert.ToBoolean(_value);
				}
			} catch(Exception ex) {
				string _txt = "fMain (LoadDBsessionvar): " + ex.Message + "\n" + ex.StackTrace;
				Log(_txt, "Main");
			}
		}

		/// <summary>
		/// Salvataggio delle variabli di sessione su DB
		/// </summary>
		public void SaveDBsessionvar()
		{
			try {
				string _value = "";
				// Mirrors LoadDBsessionvar section by section and key by key, so any key added to
				// one method needs the same name in the other to round-trip.
				if (MainSolution.GlobalVar.IDloadSessione > 0) {
					long _PK = MainSolution.GlobalVar.IDloadSessione;

					//Save FM o IHC
					if (MainSolution.GlobalVar.refApp == "FM" || MainSolution.GlobalVar.refApp == "IHC") {
						//Pushpin map
						_value = Convert.ToString(MainSolution.GlobalVar.MarkerMapSize.UiVal);
						// The value goes through Convert.ToString of UiVal, the form that
						// LoadDBsessionvar reads back with Convert.ToInt32.
						SetSQLConfigurazioni("MAP", "PointSize", _value, _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "0");

						_value = Convert.ToString((int)MainSolution.GlobalVar.PointTypeMap);
						SetSQLConfigurazioni("MAP", "PointType", _value, _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "0");

						_value = Convert.ToString((int)MainSolution.GlobalVar.PointInfoMap);
						SetSQLConfigurazioni("MAP", "PointInfo", _value, _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "0");
					}
					//Save di configurazione DIAGRAM
					if (MainSolution.GlobalVar.refApp == "PM") {
						//Diagram View
						_value = Convert.ToString(MainSolution.GlobalVar.DiagramViewLine.UiVal);
						// The PM diagram settings are written only when refApp is exactly "PM",
						// the same test the load uses.
						SetSQLConfigurazioni("Diagram", "Top", _value, _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "8");

						_value = MainSolution.GlobalVar.DiagramRelative.ToString();
						SetSQLConfigurazioni("Diagram", "RelativeAxis", _value, _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "True");

						//max visualizzato per banda view
						_value = MainSolution.GlobalVar.ModePanAllview.ToString();
						SetSQLConfigurazioni("Grid", "ModeView", _value, _PK, "", MainSolution.GlobalVar.eParamType.GENERAL, "false");
					}
				}
			} catch(Exception ex) {
				string _txt = "fMain (SaveDBsessionvar): " + ex.Message + "\n" + ex.StackTrace;
				Log(_txt, "Main");
			}
		}



		/// <summary>
		/// Hw config => DB
		/// </summary>
		/// <param name="global"></param>
		private void SwConfigSaveReport(bool global)
		{
			// The five threshold levels are written under "Lev1_" to "Lev5_" in IHC_sogliaMap.
			// Each value comes from SetValue_IHC_sogliaMap, and the last arguments show the
			// "level|r,g,b" form that GetValue_IHC_sogliaMap parses.
			try {
				//---------------------------------------------
				//Report 
				//------------------------------------------
				SetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev1_" + MainSolution.GlobalVar.__indexPreset.ToString(), SetValue_IHC_sogliaMap(0, 0), MainSolution.GlobalVar.IDloadProject, "", MainSolution.GlobalVar.eParamType.GENERAL, "-59|0,255,0");
				SetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev2_" + MainSolution.GlobalVar.__indexPreset.ToString(), SetValue_IHC_sogliaMap(1, 1), MainSolution.GlobalVar.IDloadProject, "", MainSolution.GlobalVar.eParamType.GENERAL, "-81|154,205,50");
				SetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev3_" + MainSolution.GlobalVar.__indexPreset.ToString(), SetValue_IHC_sogliaMap(2, 2), MainSolution.GlobalVar.IDloadProject, "", MainSolution.GlobalVar.eParamType.GENERAL, "-89|255,255,0");
				SetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev4_" + MainSolution.GlobalVar.__indexPreset.ToString(), SetValue_IHC_sogliaMap(3, 3), MainSolution.GlobalVar.IDloadProject, "", MainSolution.GlobalVar.eParamType.GENERAL, "-93|255,165,0");
				SetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev5_" + MainSolution.GlobalVar.__indexPreset.ToString(), SetValue_IHC_sogliaMap(4, 3), MainSolution.GlobalVar.IDloadProject, "", MainSolution.GlobalVar.eParamType.GENERAL, "-93|255,0,0");
				// LISTSoglie is replaced, not appended to: after each save it holds exactly one
				// entry for the current project. This is reached only if all five writes above
				// succeed.
				LISTSoglie = new System.Collections.Generic.List<clsIHCRep>();
				LISTSoglie.Add(new clsIHCRep(MainSolution.GlobalVar.IDloadProject, SetValue_IHC_sogliaMapReport()));
			} catch(Exception ex) {
				// A failure here is logged and does not stop the caller; the preset save goes
				// on with the TETRA keys.
				string err = "fMain (SwConfigSaveReport): " + ex.Message + "\n" + ex.StackTrace;
				Log(err, "Main");
			}
		}

		/// <summary>
		/// Estrae dalla stringa il valore di soglia ed il colore per IHC
		/// </summary>
		/// <param name="_s"></param>
		/// <returns></returns>
		private int GetValue_IHC_sogliaMap(string _s, ref System.Drawing.Color col)
		{
			// Returns 0 whenever parsing fails. The colour is set before the level is parsed, so a
			// bad level after a good colour still changes col.
			int _value = 0;

			try {
				// For "-81|154,205,50" this returns -81 and sets col to RGB(154,205,50). Text
				// without '|' or with fewer than three colour parts throws an index error, and
				// Color.FromArgb throws for components outside 0-255; both are caught and logged.
				string[] _ps = _s.Split('|');
				int _r, _g, _b;
				string[] _rgb = _ps[1].Split(',');
				_r = Convert.ToInt32(_rgb[0].Trim());
				_g = Convert.ToInt32(_rgb[1].Trim());
				_b = Convert.ToInt32(_rgb[2].Trim());
				col = System.Drawing.Color.FromArgb(_r, _g, _b);
				_value = Convert.ToInt32(_ps[0].Trim());
			} catch(Exception ex) {
				string _txt = "fMain (StartHWcommunucation): " + ex.Message + "\n" + ex.StackTrace;
				Log(_txt, "Main");
			}
			return _value;
		}

		/// <summary>
		/// Ridimensiona il menu e aggiorna il testo dei controlli
		/// </summary>
		public void InitControls(bool InLoad = false)
		{
			// With InLoad true the width saved in GlobalVar.panelMnuXDim is restored; otherwise
			// the menu toggles between wAppButton and 148 pixels and the new width is saved.
			int wCurrButton = wAppButton;
			if (!InLoad) {
				// If the panel is exactly wAppButton wide it expands to 148; any other width
				// collapses it back to wAppButton.
				if (panelMnu.Size.Width == wAppButton) {
					panelMnu.Size = new System.Drawing.Size(148, panelMnu.Height);
					wCurrButton = 148;
				} else {
					panelMnu.Size = new System.Drawing.Size(wAppButton, panelMnu.Height);
					wCurrButton = wAppButton;
				}
				MainSolution.GlobalVar.panelMnuXDim = wCurrButton;
			} else {
				wCurrButton = MainSolution.GlobalVar.panelMnuXDim;
				panelMnu.Size = new System.Drawing.Size(wCurrButton, panelMnu.Height);
			}

			// Every child control is given the current menu width and the fixed hAppButton height,
			// whatever its type.
			foreach (System.Windows.Forms.Control _c in panelMnu.Controls) {
				_c.Size = new System.Drawing.Size(wCurrButton, hAppButton);
				int _idx;
				if (_c is System.Windows.Forms.Button) {
					System.Windows.Forms.Button _btn = (System.Windows.Forms.Button)_c;
					_btn.Visible = true;
					// AccessibleName must hold at least two '|'-separated texts whenever the width
					// differs from wAppButton, because index 1 is then used; a missing '|' throws
					// here, and this method has no catch.
					string[] _nameTxt = _btn.AccessibleName.Split('|');
					_idx = 0;
					if (wCurrButton != wAppButton) _idx = 1;
					// Only a menu wider than wAppButton gets translated text, with the button's
					// Tag as the translation key; a narrower non-default width shows the second
					// text untranslated.
					if (wCurrButton > wAppButton) {
						_btn.Text = Traduci(_nameTxt[_idx], _btn.Tag.ToString());
					} else {
						_btn.Text = _nameTxt[_idx];
					}
				} else {
					// Controls that are not buttons are updated only when the panel holds more
					// than two controls, and they all use the same translation key, "chk_0100".
					if (panelMnu.Controls.Count > 2) {
						_c.Visible = true;
						string[] _nameTxt = _c.AccessibleName.Split('|');
						_idx = 0;
						if (wCurrButton != wAppButton) _idx = 1;
						if (wCurrButton > wAppButton) {
							_c.Text = Traduci(_nameTxt[_idx], "chk_0100");
						} else {
							_c.Text = _nameTxt[_idx];
						}
					}
				}
			}
		}



		public void InitControls2()
		{
			// Receiver 0 is shown as the main receiver; any other number is shown as "Sub
			// Receiver" followed by that number.
			string _ParamName = MainSolution.GlobalVar.SelectedReceiver == 0 ? Traduci("Main Receiver", "GRPMREC") : Traduci("Sub Receiver", "GRPSUBRECIV") + " " + MainSolution.GlobalVar.SelectedReceiver.ToString();
			string _tag = "\n" + _ParamName;
			// Acquisition mode 1 appends the play-file text and mode 2 appends "REC"; any other
			// mode shows only the receiver.
			if(MainSolution.GlobalVar.dllAcquisitionMode.UiVal == 1) _tag = "\n" + _ParamName + " \\ " + Traduci("Play File", "msg_0049");
			if(MainSolution.GlobalVar.dllAcquisitionMode.UiVal == 2) _tag = "\n" + _ParamName + " \\ " + "REC";

			// With no session the label changes only if a project name exists; otherwise it keeps
			// its old text. With a session, the label also names the session and uc_R is
			// re-initialised if present.
			if(MainSolution.GlobalVar.session_name == "") {
				if(MainSolution.GlobalVar.prj_name != "") lbPrjName.Text = Traduci("Project", "Project") + ": " + MainSolution.GlobalVar.prj_name + _tag;
			} else {
				lbPrjName.Text = Traduci("Project", "Project") + ": " + MainSolution.GlobalVar.prj_name + " \\ " + Traduci("Session", "msg_0100") + ":" + MainSolution.GlobalVar.session_name + _tag;
				//SE CERCA DI VISUALIZZARE I DATI DEL REPORT SI CONFONDE CON LA NUOVA RIDISEGNATURA DEL REPORT
				if (uc_R != null) {
					uc_R.Init();
				}
			}
		}

		private void panelMain_SizeChanged(object sender, EventArgs e)
		{
			// Controls.Find with true also searches nested children. The "as ctlLogin" cast gives
			// null if "uc_L" has another type, and then only the resize flag is set.
			System.Windows.Forms.Control c = this.Controls.Find("uc_L", true).FirstOrDefault() as ctlLogin;
			MainSolution.GlobalVar.ResizeActivated = true;
			if(c == null)
				return;
			MainSolution.MAINPositioning.Center(c);
		}

		private void fMain_Closing(object sender, EventArgs e)
		{
			try {
				// The shutdown order is: close and unload the controls, save the settings, stop
				// the acquisition thread and hardware, stop the timer, then restore the culture.
				// Any exception skips every step after it and is only logged.
				CloseOldControls();
				MainSolution.GlobalVar.Unload_Controls(panelMain);

				//Save XML settings
				if(VnaThread != null) MainSolution.GlobalVar.settingsXml.SaveSettingsToFile(true, true);  //Hw
				SaveDBsessionvar();
				SaveDBIndexPresetGlobal();
				SwConfigSave();

				StopVnaThread();
				PNA4500DllInterface.PNA4500DllInterfaceClass.StopHwManagemt();
				timer1.Enabled = false;
				ResetEnUsCulture();

				System.Threading.Thread.Sleep(200);
				Log("Close OCTA sw", "Main");
			} catch(Exception ex) {
				string _txt = "fMain (fMain_Closing): " + ex.Message + "\n" + ex.StackTrace;
				Log(_txt, "Main");
			}
		}

		private void SetEnUsCulture()
		{
			// The flag keeps a second call from overwriting the saved original culture with en-US,
			// which would make ResetEnUsCulture restore en-US instead of the user's culture.
			if (!IsEnUsCulture) {
				curr_Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				curr_UICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
				// Both the formatting culture and the UI culture are switched, so numbers are
				// written and parsed with a dot as the decimal separator while this is in effect.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
				IsEnUsCulture = true;
			}
		}

		private void ResetEnUsCulture()
		{
			// Does nothing unless SetEnUsCulture ran first, so calling it twice is harmless.
			if (IsEnUsCulture) {
				System.Threading.Thread.CurrentThread.CurrentCulture = curr_Culture;
				System.Threading.Thread.CurrentThread.CurrentUICulture = curr_UICulture;
				IsEnUsCulture = false;
			}
		}

		private void btn_Mnu_Click(object sender, EventArgs e)
		{
			// Passing false makes InitControls toggle the menu width instead of restoring the
			// saved one.
			InitControls(false);
		}

		private void btn_Esci_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Libera la riga di stato dalla indicazioni sulla modifica della frequenza centrale
		/// </summary>
		public void ClearTStatusScan() { SetTStatusScanCb(""); }

		/// <summary>
		/// Scrive sulla riga di stato per la indicazioni sulla modifica della frequenza centrale
		/// </summary>
		/// <param name="val">Frequenza risolta</param>
		private void SetTStatusScan(string val)
		{
			try
			{
				// The room left is the strip's right edge minus the left X of tStatusScan's
				// parent, and it is used directly as a character limit: a strip at X 0 with width
				// 800 and a parent at X 300 allows 500 characters. A negative limit makes
				// Substring throw, and the empty catch below swallows it.
				string _cmd = MainSolution.GlobalVar.MakeLine(val);
				int MaxN = (statusStrip.Location.X + statusStrip.Size.Width) - tStatusScan.GetCurrentParent().Location.X;

				if(_cmd.Length > MaxN)
				{
					// The label and the hardware label are updated only when the text actually
					// changes. A truncated scan text clears the hardware text, while text that
					// fits re-sends it through RefreshTStatusHw so that its position is worked out
					// again.
					string _TruncCmd = _cmd.Substring(0, MaxN);
					if(_TruncCmd != tStatusScan.Text)
					{
						tStatusScan.Text = _TruncCmd;
						ClearTStatusHw();
					}
				}
				else
				{
					if(_cmd != tStatusScan.Text)
					{
						tStatusScan.Text = _cmd;
						RefreshTStatusHw();
					}
				}
			}
			catch(Exception ex)
			{
				// L'ho messa perchè capitava un eccezione ogni tanto ma non sono riuscito a capire come mai
			}
		}

		/// <summary>
		/// Scrive sulla riga di stato per la indicazione dello stato della HW
		/// </summary>
		public void ClearTStatusHw(){SetTStatusHwCb("");}
		/// <summary>
		/// Re-sends the current hardware text so that SetTStatusHw moves the label again after the
		/// scan text has changed.
		/// </summary>
		public void RefreshTStatusHw(){SetTStatusHwCb(tStatusHw.Text);}
		private void SetTStatusHw(string val)
		{
			try
			{
				// The hardware label's parent is placed at the scan parent's X plus the scan
				// text's character count, at the same Y.
				tStatusHw.GetCurrentParent().Location = new System.Drawing.Point( tStatusScan.GetCurrentParent().Location.X + tStatusScan.Text.Length, tStatusScan.GetCurrentParent().Location.Y);
				
				// Hardware text is shown only in ServiceMode; outside it the label is emptied
				// whatever text was passed.
				if(MainSolution.GlobalVar.ServiceMode)
				{
					string _cmd = MainSolution.GlobalVar.MakeLine(val);
					int MaxN = (statusStrip.Location.X + statusStrip.Size.Width) - tStatusHw.GetCurrentParent().Location.X;
					
					if (_cmd.Length > MaxN)
					{
						string _TruncCmd = _cmd.Substring(0, MaxN);
						if(_TruncCmd != tStatusHw.Text)
						{
							tStatusHw.Text = _TruncCmd;
						}
					}
					else
					{
						if(_cmd != tStatusHw.Text)
						{
							tStatusHw.Text = _cmd;
						}
					}
					
				}

				else
				{
					if(tStatusHw.Text != "")
						tStatusHw.Text = "";
				}
			}
			catch(Exception ex)
			{
				// La metto perchè era rimasta in eccezione perchè era troppo lungo il comando da visualizzare
			}
		}

		/// <summary>
		/// Scrive sulla riga di stato per la indicazioni sulla modifica della frequenza centrale
		/// </summary>
		/// <param name="statusstr"></param>
		public void SetTStatusScanCb(string statusstr)
		{
			// Off the UI thread, the method calls itself again through the form's Invoke, which
			// waits until the UI thread has run it; any exception from Invoke is swallowed.
			if(tStatusScan.GetCurrentParent().InvokeRequired){
				SetTxtDbg d = new SetTxtDbg(SetTStatusScanCb);
				try
				{
					this.Invoke(d, new object[] { statusstr });
				}
				catch (Exception ex)
				{
					// La metto perchè era rimasta in eccezione ma non ho capito perchè
				}
			}else{
				// On the UI thread the text is set and the strip is repainted at once with
				// Refresh, rather than waiting for the next paint.
				SetTStatusScan(statusstr);
				tStatusScan.GetCurrentParent().Refresh();
			}
		}

		/// <summary>
		/// Scrive sulla riga di stato per la indicazione dello stato della HW
		/// </summary>
		/// <param name="statusstr"></param>
		public void SetTStatusHwCb(string statusstr)
		{
			// Same marshalling pattern as SetTStatusScanCb; on the UI thread the strip's text
			// colour is also reset to black after every update.
			if(tStatusHw.GetCurrentParent().InvokeRequired){
				SetTxtDbg d = new SetTxtDbg(SetTStatusHwCb);
				try
				{
					this.Invoke(d, new object[] { statusstr });
				}
				catch (Exception ex)
				{
					// La metto perchè era rimasta in eccezione ma non ho capito perchè
				}
			}
			else
			{
				SetTStatusHw(statusstr);
				tStatusHw.GetCurrentParent().ForeColor = System.Drawing.Color.Black;
				tStatusHw.GetCurrentParent().Refresh();
			}
		}
	}
}
