/*
 * Reads and writes key/value rows in the SQLite table tblSysConfigurazioni, and builds two report
 * tables from the measurements of the loaded session. The table lives either in the project
 * database selected by GlobalVar._idxDBlist or in a separate settings database. The configuration
 * helpers build SQL text with quotes escaped by SqlText and pass it to DALUtility. On a read, a
 * null result becomes the caller's default; on a write, an empty value becomes the caller's init
 * value. Both report builders return early when no session is loaded, and they refill the instance
 * lists LISTlac or LISTpan alongside the returned DataTable. They also return per-event or
 * per-angle setup text through a ref array.
 */
using DataAccessLayer;
using MainSolution;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DralaDex
{
	public partial class fMain : Form
	{
		private static string SqlText(string text)
		{
			// Doubles each single quote so the value stays one SQL string literal inside the
			// surrounding quotes; for example it's becomes it''s. A null passes through, and
			// string concatenation then inserts nothing between the quotes.
			return text == null ? null : text.Replace("'", "''");
		}

		/// <summary>
		/// get configurazioni from DB configurazioni
		/// </summary>
		public static object GetSQLConfigurazioni(string TipoOggetto = "", string Proprieta = "", long IDOggetti = 0, string Utente = "", GlobalVar.eParamType TipoParam = GlobalVar.eParamType.STRING, string _def = "")
		{
			object param = "";
			// The caller's IDOggetti is replaced by 1, so the query always filters on IDOggetti =
			// 1. A non-empty Utente adds a user filter as well.
			IDOggetti = 1;
			string strSQL;
			try
			{
				if (IDOggetti != 0 && Utente != "") // full query
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "' AND IDOggetti=" + IDOggetti.ToString() + " AND Utente= '" + SqlText(Utente) + "'";
				else if (IDOggetti != 0 && Utente == "")// full query with IDOggetti
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "' AND IDOggetti=" + IDOggetti.ToString();
				else if (IDOggetti != 0 && Utente == "")// only Utente
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "' AND Utente= '" + SqlText(Utente) + "'";
				else // partial query
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "'";
			}
			catch (Exception)
			{
				throw;
			}

			using (DALUtility DE = new DALUtility())
			{
				// Reads Valore from the project database selected by GlobalVar._idxDBlist. A null
				// result is replaced by _def below, so callers get their default instead of null.
				param = DE.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL, DALUtility.eTipoParam.STRING, null, null);
			}
			if (param == null)
			{
				param = _def; // default
			}
			return param;
		}

		/// <summary>
		/// Same lookup as GetSQLConfigurazioni, but against the settings database at
		/// GlobalVar.path_dBsettings, so it does not index GlobalVar.DBlist.
		/// </summary>
		public static object GetSQLConfigurazioniSettings(string TipoOggetto = "", string Proprieta = "", long IDOggetti = 0, string Utente = "", GlobalVar.eParamType TipoParam = GlobalVar.eParamType.STRING, string _def = "")
		{
			object param = "";
			// As in GetSQLConfigurazioni, the lookup is fixed to IDOggetti = 1.
			IDOggetti = 1;
			string strSQL;
			try
			{
				if (IDOggetti != 0 && Utente != "") // full query
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "' AND IDOggetti=" + IDOggetti.ToString() + " AND Utente= '" + SqlText(Utente) + "'";
				else if (IDOggetti != 0 && Utente == "")// full query with IDOggetti
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "' AND IDOggetti=" + IDOggetti.ToString();
				else if (IDOggetti != 0 && Utente == "")// only Utente
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "' AND Utente= '" + SqlText(Utente) + "'";
				else // partial query
					strSQL = "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = '" + SqlText(TipoOggetto) + "' AND Proprieta = '" + SqlText(Proprieta) + "'";
			}
			catch (Exception)
			{
				throw;
			}

			using (DALUtility DE = new DALUtility())
			{
				param = DE.GetScalarFromDbSQLite(GlobalVar.path_dBsettings, strSQL, DALUtility.eTipoParam.STRING, null, null);
			}
			if (param == null)
			{
				param = _def; // default
			}
			return param;
		}

		/// <summary>
		/// set configurazioni from DB configurazioni
		/// </summary>
		public static void SetSQLConfigurazioni(string TipoOggetto, string Proprieta, string valore, long IDOggetti = 0, string Utente = "", GlobalVar.eParamType TipoParam = GlobalVar.eParamType.STRING, string init = "")
		{
			string strSQL = "";
			int count = 0;
			// With no project database selected there is nowhere to write, so the call returns
			// without doing anything.
			if (GlobalVar._idxDBlist<0) return;			
			// An empty value is stored as init instead. A null valore is not replaced, and SqlText
			// turns it into an empty literal.
			if (valore == "")
			{
				valore = init;
			}
			IDOggetti = 1;
			try
			{
				// Counts the existing rows for this TipoOggetto, Proprieta and IDOggetti 1 to
				// choose between insert and update; Utente is not part of this key.
				strSQL = "SELECT COUNT(*) FROM tblSysConfigurazioni WHERE TipoOggetto='" + SqlText(TipoOggetto) + "'";
				strSQL = strSQL + " AND Proprieta='" + SqlText(Proprieta) + "' AND IDOggetti=" + IDOggetti.ToString();
				using (DALUtility DE = new DALUtility())
				{
					// The count comes back as an object and is converted through its string form
					// into an int; strSQL is reused to hold that string.
					strSQL = DE.GetScalarFromDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL, DALUtility.eTipoParam.INTEGER, null, null).ToString();
					count = (Convert.ToInt32(strSQL));
					// With no row yet, one is inserted. Any count above zero, including
					// duplicates, leads to an UPDATE that rewrites Valore on every matching row.
					if (count == 0)
					{
						strSQL = "INSERT INTO tblSysConfigurazioni(TipoOggetto,IDOggetti,Proprieta,Valore) ";
						strSQL = strSQL + " VALUES('" + SqlText(TipoOggetto) + "'," + IDOggetti.ToString() + ",'";
						strSQL = strSQL + SqlText(Proprieta) + "','" + SqlText(valore) + "')";
					}
					else
					{
						strSQL = "UPDATE tblSysConfigurazioni SET Valore='" + SqlText(valore) + "'";
						strSQL = strSQL + " WHERE TipoOggetto='" + SqlText(TipoOggetto) + "' AND ";
						strSQL = strSQL + "IDOggetti=" + IDOggetti.ToString() + " AND ";
						strSQL = strSQL + "Proprieta='" + SqlText(Proprieta) + "'";
					}
					// Runs whichever INSERT or UPDATE was built, on the same database the count
					// was read from.
					DE.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Mirror of SetSQLConfigurazioni that inserts or updates in the settings database at
		/// GlobalVar.path_dBsettings.
		/// </summary>
		public static void SetSQLConfigurazioniSettings(string TipoOggetto, string Proprieta, string valore, long IDOggetti = 0, string Utente = "", GlobalVar.eParamType TipoParam = GlobalVar.eParamType.STRING, string init = "")
		{
			string strSQL = "";
			int count = 0;
			// The guard checks the settings database this method writes to, so settings are
			// saved whether or not a project DB is selected.
			if (GlobalVar.path_dBsettings == "") return;
			if (valore == "")
			{
				valore = init;
			}
			IDOggetti = 1;
			try
			{
				strSQL = "SELECT COUNT(*) FROM tblSysConfigurazioni WHERE TipoOggetto='" + SqlText(TipoOggetto) + "'";
				strSQL = strSQL + " AND Proprieta='" + SqlText(Proprieta) + "' AND IDOggetti=" + IDOggetti.ToString();
				using (DALUtility DE = new DALUtility())
				{
					strSQL = DE.GetScalarFromDbSQLite(GlobalVar.path_dBsettings, strSQL, DALUtility.eTipoParam.INTEGER, null, null).ToString();
					count = (Convert.ToInt32(strSQL));
					if (count == 0)
					{
						strSQL = "INSERT INTO tblSysConfigurazioni(TipoOggetto,IDOggetti,Proprieta,Valore) ";
						strSQL = strSQL + " VALUES('" + SqlText(TipoOggetto) + "'," + IDOggetti.ToString() + ",'";
						strSQL = strSQL + SqlText(Proprieta) + "','" + SqlText(valore) + "')";
					}
					else
					{
						strSQL = "UPDATE tblSysConfigurazioni SET Valore='" + SqlText(valore) + "'";
						strSQL = strSQL + " WHERE TipoOggetto='" + SqlText(TipoOggetto) + "' AND ";
						strSQL = strSQL + "IDOggetti=" + IDOggetti.ToString() + " AND ";
						strSQL = strSQL + "Proprieta='" + SqlText(Proprieta) + "'";
					}
					DE.SaveDataToDbSQLite(GlobalVar.path_dBsettings, strSQL);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Builds a table with one row per located event and one column per LAC, ranked best first.
		/// It also fills LISTlac, infosetup and infocounter with matching per-event text. infosetup
		/// and infocounter are replaced with new arrays sized to the event count.
		/// </summary>
		public DataTable GenerateIHBestServerMCCHReport(ref string[] infosetup, ref int[] infocounter)
		{
			DataTable dataTable = null;
			// Minimum number of LAC slots for the LISTlac strings: with fewer LACs than this,
			// numchannel placeholder entries are appended.
			int numchannel = 10;

			// begin if(IDloadSessione <= 0)
			if (GlobalVar.IDloadSessione <= 0)
			{
				return null;
			} // end if(IDloadSessione <= 0)

			try
			{
				// LISTlac is recreated on each call, so entries from a previous report are
				// discarded.
				LISTlac = new List<clsIHCLAC>();
				string top = "";
				string values = "";
				using (DALUtility DE = new DALUtility())
				{
					// Candidate LACs are the distinct positive LACs of the session's
					// non-eliminated events, limited to rows where frequency equals dlFreq. Their
					// list order fixes the column index of the first cp matrix.
					string strSQL = " Select DISTINCT tblMisurazioni.lac"
					+ " FROM tblMisurazioni, tblSessioni, tblEventi"
					+ " WHERE tblEventi.idSessione = tblSessioni.idSessione"
					+ " AND tblMisurazioni.idEvento = tblEventi.idEvento"
					+ " AND tblMisurazioni.lac > 0"
					+ " AND tblMisurazioni.frequency=tblMisurazioni.dlFreq"
					+ " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString();
					strSQL = strSQL + " AND tblEventi.eliminated = 0";
					strSQL = strSQL + " ORDER by tblMisurazioni.idEvento DESC";

					DataTable dataTable2 = DE.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL);

					List<int> lacList = new List<int>(); // the LACs in the report
					for (int i = 0; i < dataTable2.Rows.Count; i++)
					{
						lacList.Add(Convert.ToInt32(dataTable2.Rows[i]["lac"]));
					}

					// Events become the matrix rows: only non-eliminated events with positive X
					// and Y location, highest idEvento first. This is also the row order of the
					// output table.
					strSQL = " Select DISTINCT tblMisurazioni.idEvento"
					+ " FROM tblMisurazioni, tblSessioni, tblEventi"
					+ " WHERE tblEventi.idSessione = tblSessioni.idSessione"
					+ " AND tblMisurazioni.idEvento = tblEventi.idEvento"
					+ " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString()
					+ " AND tblEventi.PointLoc_X>0"
					+ " AND tblEventi.PointLoc_Y>0";
					strSQL = strSQL + " AND tblEventi.eliminated = 0";
					strSQL = strSQL + " ORDER by tblMisurazioni.idEvento DESC";

					dataTable2 = DE.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL);

					List<int> IDevent = new List<int>();
					for (int i = 0; i < dataTable2.Rows.Count; i++)
					{
						IDevent.Add(Convert.ToInt32(dataTable2.Rows[i]["idEvento"]));
					}

					// value[event][lac] holds the best cp per cell. 0 marks an empty cell, so a
					// measured cp of exactly 0 counts as no reading.
					double[][] value = new double[IDevent.Count][];
					for (int i = 0; i < IDevent.Count; i++)
						value[i] = new double[lacList.Count];

					double cpValue = 0;
					// The subquery does not apply the frequency = dlFreq filter, so rows for LACs
					// outside lacList can come back. Those rows get index -1 below and are
					// skipped, as are rows from events without a location.
					strSQL = "SELECT tblMisurazioni.cp, tblMisurazioni.lac, tblMisurazioni.idEvento"
					+ " FROM tblMisurazioni, tblEventi, tblSessioni"
					+ " WHERE tblMisurazioni.lac IN( "
					+ " Select DISTINCT tblMisurazioni.lac"
					+ " FROM tblMisurazioni, tblSessioni, tblEventi"
					+ " WHERE tblEventi.idSessione = tblSessioni.idSessione"
					+ " AND tblMisurazioni.idEvento = tblEventi.idEvento"
					+ " AND tblMisurazioni.lac> 0"
					+ " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString()
					+ " ) AND tblEventi.idSessione = tblSessioni.idSessione"
					+ " AND tblMisurazioni.idEvento = tblEventi.idEvento"
					+ " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString();
					strSQL = strSQL + " AND tblEventi.eliminated = 0";
					strSQL = strSQL + " ORDER by tblMisurazioni.idEvento DESC";

					dataTable2 = DE.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL);

					foreach (DataRow row in dataTable2.Rows)
					{
						cpValue = Convert.ToDouble(row["cp"]);
						int lac = Convert.ToInt32(row["lac"]);
						int evt = Convert.ToInt32(row["idEvento"]);
						int indexLAC = lacList.FindIndex(a => a == lac);
						int indexEvent = IDevent.FindIndex(a => a == evt);
						if (indexLAC >= 0 && indexEvent >= 0)
						{
							// Keeps the maximum cp for each cell: the first reading fills an empty
							// cell, and later readings replace it only when larger. Example:
							// readings -85, then -70, then -90 leave -70.
							if (value[indexEvent][indexLAC] == 0)
								value[indexEvent][indexLAC] = cpValue;
							else if (cpValue > value[indexEvent][indexLAC])
							{
								value[indexEvent][indexLAC] = cpValue;
							}
						}
					}

					int[] numlac = new int[lacList.Count];
					double[] avg = new double[lacList.Count];
					// Ranking score per LAC. In mode 0 it is the mean of its non-empty cells;
					// otherwise it is the number of events whose cp reaches
					// GlobalVar.IHCcoveragedB.
					if (GlobalVar.IHCbestServerMode == 0) // Mean
					{
						int count = 0;
						for (int i = 0; i < lacList.Count; i++)
						{
							avg[i] = 0;
							numlac[i] = lacList[i];

							count = 0;
							for (int j = 0; j < IDevent.Count; j++)
							{
								if (value[j][i] != 0)
								{
									avg[i] = avg[i] + value[j][i];
									count++;
								}
							}

							// When a LAC has no non-empty cell, count is 0, and the double
							// division yields NaN rather than throwing.
							avg[i] = avg[i] / count;
						}

						// sorting the lac in the array numlac relative to the cp
						for (int i = 0; i < (avg.Length - 1); i++)
						{
							// Exchange sort into descending score order. It swaps numlac alongside
							// avg, so numlac ends up as the column order. Example: scores -80,
							// -60, -70 for LACs 11, 22, 33 become -60, -70, -80 with LACs 22, 33,
							// 11.
							for (int j = i + 1; j < avg.Length; j++)
							{
								if (avg[i] < avg[j])
								{
									double tempvalue = avg[i];
									avg[i] = avg[j];
									avg[j] = tempvalue;

									int templac = numlac[i];
									numlac[i] = numlac[j];
									numlac[j] = templac;
								}
							}
						}
					}
					else // Coverage
					{
						int count = 0;
						for (int i = 0; i < lacList.Count; i++)
						{
							avg[i] = 0;
							numlac[i] = lacList[i];

							count = 0;
							for (int j = 0; j < IDevent.Count; j++)
							{
								// A cell counts toward coverage when its best cp is at least
								// IHCcoveragedB and is not the empty marker 0. Example: with a
								// threshold of -90, cells -85, -95 and 0 give a count of 1.
								if (value[j][i] >= GlobalVar.IHCcoveragedB)
								{
									if (value[j][i] != 0)
									{
										count++;
									}
								}
							}
							avg[i] = count;
						}

						// sorting the lac in the array numlac relative to the cp
						for (int i = 0; i < (avg.Length - 1); i++)
						{
							// The same descending exchange sort, here ranking LACs by how many
							// events they cover.
							for (int j = i + 1; j < avg.Length; j++)
							{
								if (avg[i] < avg[j])
								{
									double tempvalue = avg[i];
									avg[i] = avg[j];
									avg[j] = tempvalue;

									int templac = numlac[i];
									numlac[i] = numlac[j];
									numlac[j] = templac;
								}
							}
						}
					}// End Coverage

					// creating an array of available antenna
					List<GlobalVar.InfoAntenna> ArrayInfoAntenna = SearchInfoAntenna();

					// Columns from index 1 onward follow numlac, so a LAC's column is its ranked
					// position plus one.
					dataTable = new DataTable();
					dataTable.Clear();
					dataTable.Columns.Add("ID");
					for (int i = 0; i < numlac.Length; i++)
					{
						dataTable.Columns.Add("LAC " + numlac[i].ToString() + " (dBm)");
					}

					int numrows = 0;
					// inizializzo le strighe per il colore dei LAC
					infosetup = new string[IDevent.Count]; // PAN-E00059
					infocounter = new int[IDevent.Count]; // PAN-E00059
					// Initial color string for each LISTlac entry, and the filler used for cells
					// without a number.
					string colorWhite = "255,255,255;";
					// fine LAC colori

					value = new double[IDevent.Count][];
					// The matrix is rebuilt empty because its columns must now follow the ranked
					// numlac order instead of lacList.
					for (int i = 0; i < IDevent.Count; i++)
						value[i] = new double[lacList.Count];

					// riempio la matrice dei valori ricercati dal database
					strSQL = "SELECT tblMisurazioni.cp, tblMisurazioni.lac, tblMisurazioni.idEvento, tblEventi.Setup, tblEventi.counter, tblEventi.idAntenna, tblEventi.CenterFrequency,tblEventi.Span, tblEventi.idCPBandwidth"
					+ "   FROM tblMisurazioni, tblEventi, tblSessioni"
					+ " WHERE tblMisurazioni.lac IN( "
					+ " Select DISTINCT tblMisurazioni.lac"
					+ " FROM tblMisurazioni, tblSessioni, tblEventi"
					+ " WHERE tblEventi.idSessione = tblSessioni.idSessione"
					+ " AND tblMisurazioni.idEvento = tblEventi.idEvento"
					+ " AND tblMisurazioni.lac> 0"
					+ " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString()
					+ " ) AND tblEventi.idSessione = tblSessioni.idSessione"
					+ " AND tblMisurazioni.idEvento = tblEventi.idEvento"
					+ " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString();
					strSQL = strSQL + " AND tblEventi.eliminated = 0";
					strSQL = strSQL + " ORDER by tblMisurazioni.idEvento DESC";

					// Second pass over the same cp rows, now also reading the setup, counter,
					// antenna and frequency fields for the per-event text.
					dataTable2 = DE.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL);

					foreach (DataRow row in dataTable2.Rows)
					{
						cpValue = Convert.ToDouble(row["cp"]);
						int lac = Convert.ToInt32(row["lac"]);
						int evt = Convert.ToInt32(row["idEvento"]);

						// search the available infoAntenna to decode the idAntenna
						long idAnt = Convert.ToInt64(row["idAntenna"]);
						// The antenna text is type:dsc of the matching SearchInfoAntenna entry, or
						// empty when the idAntenna is not found.
						int indexAntenna = ArrayInfoAntenna.FindIndex(x => x.id == idAnt);
						if (indexAntenna >= 0)
							values = ArrayInfoAntenna[indexAntenna].type + ":" + ArrayInfoAntenna[indexAntenna].dsc;
						else
							values = "";

						int minFrequency = Convert.ToInt32(row["idCPBandwidth"]);
						int centerFrequency = Convert.ToInt32(row["CenterFrequency"]);
						int span = Convert.ToInt32(row["Span"]);

						// The LAC index comes from the ranked numlac array, so it matches the
						// output columns.
						int indexLAC = Array.IndexOf(numlac, lac);
						int indexEvent = IDevent.FindIndex(a => a == evt);

						// infocounter keeps the counter of the last row seen for the event,
						// whatever its LAC.
						if (indexEvent >= 0)
							infocounter[indexEvent] = Convert.ToInt32(row["counter"]);

						if (indexLAC >= 0 && indexEvent >= 0)
						{
							// Same maximum rule as the first pass. infosetup for the event is
							// rewritten whenever any of its cells gets a new maximum, so it
							// describes the row that most recently raised one of the event's
							// cells.
							if (value[indexEvent][indexLAC] == 0)
							{
								value[indexEvent][indexLAC] = cpValue;
								infosetup[indexEvent] = "CF:" + centerFrequency.ToString() + "Hz\nSpan:" + span.ToString() + "Hz\n" + DecodeSetupEvent(row["Setup"].ToString()) + values;
							}
							else if (cpValue > value[indexEvent][indexLAC])
							{
								value[indexEvent][indexLAC] = cpValue;
								infosetup[indexEvent] = "CF:" + centerFrequency.ToString() + "Hz\nSpan:" + span.ToString() + "Hz\n" + DecodeSetupEvent(row["Setup"].ToString()) + values;
							}
						}
					}
					// Builds one table row and one LISTlac entry per event. Empty cells show as
					// -120.0 in the table, and LISTlac values are joined with semicolons.
					for (int i = 0; i < IDevent.Count; i++)
					{
						string Listval = "";
						string[] col = new string[numlac.Length + 1];
						col[0] = IDevent[i].ToString();
						for (int j = 0; j < numlac.Length; j++)
						{
							if (value[i][j] != 0)
								col[j + 1] = value[i][j].ToString();
							else
								col[j + 1] = "-120.0";

							// top, the semicolon list of ranked LAC numbers, is built only while
							// handling the first event, and every later LISTlac entry reuses it.
							if (i == 0)
								top = top + numlac[j].ToString() + ";";

							Listval = Listval + col[j + 1] + ";";
						}
						// When padding is needed, numchannel extra entries are appended, not just
						// the shortfall; the header gets them once, on the first point, like its
						// LAC numbers.
						if (numlac.Length < numchannel)
						{
							for (int i1 = 0; i1 < numchannel; i1++)
							{
								if (i == 0)
									top = top + "-120.0" + ";";
								Listval = Listval + " - " + ";";
							}
						}

						dataTable.Rows.Add(col);
						// Entry numbers start at 1, while numrows in the color pass starts at 0,
						// so LISTlac[n] receives the colors of table row n.
						LISTlac.Add(new clsIHCLAC(GlobalVar.IDloadProject, i + 1, top, Listval, colorWhite));
					}

					string color = "";
					numrows = 0;
					int k = 1;
					Color c = Color.White;
					// Color pass: for each table row, every cell from column 1 becomes an R,G,B;
					// triple from GlobalVar.FindColorPoint when a number can be extracted, else
					// white. The -120.0 fillers are numeric, so they also get a mapped color.
					foreach (DataRow row in dataTable.Rows)
					{
						color = "";
						for (k = 1; k < row.ItemArray.Length; k++)
						{
							string valore;

							if (row[k] != null)
							{
								valore = row[k].ToString();
								string valnum;
								if (GlobalVar.ExtractNumFromString(valore, out valnum))
								{
									double val = Convert.ToDouble(valnum);
									c = GlobalVar.FindColorPoint(val);
									color = color + c.R.ToString() + "," + c.G.ToString() + "," + c.B.ToString() + ";";
								}
								else
									color += colorWhite;
							}
						}
						// After the loop, k equals the row's item count, numlac.Length + 1. So
						// this test holds exactly when numlac.Length < numchannel, the same test
						// that padded Listval, and it appends numchannel white entries. Example: 4
						// LACs give k = 5, so 10 whites follow the 4 colors.
						if (k <= numchannel)
						{
							for (int i = 0; i < numchannel; i++)
							{
								color += colorWhite;
							}
						}

						// Bounds check on the index; this method adds one LISTlac entry per table
						// row.
						if (numrows < LISTlac.Count)
							LISTlac[numrows].color = color;
						numrows++;
					}
				}// end using DE
			}
			catch (Exception ex)
			{
				// Failures are logged, not rethrown. The caller receives null or whatever table
				// was created before the failure, and must handle both.
				string msg = "fMain (GenerateIHCexpertReport): " + ex.Message + "\n" + ex.StackTrace;
				Log(msg, "Main");
			}

			return dataTable;
		}

		/// <summary>
		/// Builds one row per active sub-receiver, up to three, with omni and per-angle CP
		/// max/avg/min values from viewIHCsub. It then finds each row's peak direction and adds a
		/// clsPANO entry to LISTpan. infosetup is reset to one slot for omni plus one per angle
		/// step.
		/// </summary>
		public DataTable GeneratePANSubReceiver(int indexSubReciver, ref string[] infosetup)
		{
			DataTable dataTable = null;

			// begin if(IDloadSessione <= 0)
			if (GlobalVar.IDloadSessione <= 0)
			{
				return null;
			} // end if(IDloadSessione <= 0)

			try
			{
				using (DALUtility DE = new DALUtility())
				{
					List<GlobalVar.InfoAntenna> ArrayInfoAntenna = SearchInfoAntenna();

					LISTpan = new List<clsPANO>();
					string top = "";
					string values = "";

					dataTable = new DataTable();
					dataTable.Clear();
					dataTable.Columns.Add("SUB");
					dataTable.Columns.Add("CH", typeof(int));
					dataTable.Columns.Add("Frequency", typeof(long));
					dataTable.Columns.Add("OmniMax", typeof(double));
					dataTable.Columns.Add("OmniAvg", typeof(double));
					dataTable.Columns.Add("OmniMin", typeof(double));

					// Adds one max/avg/min column triple per angle step, from 0 up to but not
					// including 360, and top lists those angles. Example: a step of 30 gives
					// angles 0 to 330, which is 12 triples.
					for (int i = 0; i < 360; i = i + GlobalVar.CP_StepDeg.UiVal)
					{
						dataTable.Columns.Add("CPmax" + i.ToString() + "°", typeof(double));
						dataTable.Columns.Add("CPavg" + i.ToString() + "°", typeof(double));
						dataTable.Columns.Add("CPmin" + i.ToString() + "°", typeof(double));
						top = top + i.ToString() + ";";
					}

					// Slot 0 holds the omni setup text, and slot angle/step + 1 holds each angle's
					// text. With a step of 30 that makes 13 slots.
					infosetup = new string[(360 / GlobalVar.CP_StepDeg.UiVal) + 1];

					int numrows = 0;
					string antennaType;
					// Sub-receivers are indexed 0 to 2 in GlobalVar.SubReciverUi but labelled 1 to
					// 3 in SUB and in the view's indexSub. Inactive ones get no row, so numrows
					// counts only active ones.
					for (int isub = 0; isub < 3; isub++)
					{
						if (GlobalVar.SubReciverUi.isActive[isub] == true)
						{
							dataTable.Rows.Add();
							dataTable.Rows[numrows]["SUB"] = (isub + 1).ToString();
							dataTable.Rows[numrows]["CH"] = GlobalVar.CalculateChannel(GlobalVar.SubReciverUi.tuningFreq[isub]);
							// Frequency is the tuning value multiplied by 1,000,000 and stored as
							// a long.
							dataTable.Rows[numrows]["Frequency"] = (GlobalVar.SubReciverUi.tuningFreq[isub] * 1000000);

							string strSQL = "SELECT * FROM viewIHCsub "
							+ " WHERE idSessione =  " + GlobalVar.IDloadSessione.ToString() + " and indexSub = " + (isub + 1).ToString()
							+ "  AND eliminated = 0"
							+ " ORDER BY idEventoSub DESC";

							DataTable dataTable2 = DE.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, strSQL);

							// Rows arrive highest idEventoSub first, and each matching row
							// overwrites its cells. So the row with the lowest idEventoSub for an
							// angle is what remains.
							foreach (DataRow row in dataTable2.Rows)
							{
								int angle = Convert.ToInt16(row["angle"]);
								// search the available infoAntenna to decode the idAntenna
								long idAnt = Convert.ToInt64(row["idAntenna"]);
								int indexAntenna = ArrayInfoAntenna.FindIndex(x => x.id == idAnt);
								if (indexAntenna >= 0)
									antennaType = ArrayInfoAntenna[indexAntenna].type + ":" + ArrayInfoAntenna[indexAntenna].dsc;
								else
									antennaType = "";

								// Angle -1 marks the omni measurement. Other angles fill their
								// column triple only when they fall on the current step; the rest
								// are ignored.
								if (angle == -1)
								{
									dataTable.Rows[numrows]["OmniMax"] = row["MaxCP"];
									dataTable.Rows[numrows]["OmniAvg"] = row["CPavg"];
									dataTable.Rows[numrows]["OmniMin"] = row["MinCP"];
									infosetup[0] = "CF:" + row["CenterFrequency"].ToString() + "Hz\nSpan:" + row["Span"].ToString() + "Hz\n" + DecodeSetupEvent(row["Setup"].ToString()) + antennaType;
								}
								else if ((angle % GlobalVar.CP_StepDeg.UiVal) == 0)
								{
									dataTable.Rows[numrows]["CPmax" + angle.ToString() + "°"] = row["MaxCP"];
									dataTable.Rows[numrows]["CPavg" + angle.ToString() + "°"] = row["CPavg"];
									dataTable.Rows[numrows]["CPmin" + angle.ToString() + "°"] = row["MinCP"];

									// Offset by one because slot 0 is omni: with a step of 30,
									// angle 90 goes to slot 4.
									int indexAngle = (angle / GlobalVar.CP_StepDeg.UiVal) + 1;
									infosetup[indexAngle] = "CF:" + row["CenterFrequency"].ToString() + "Hz\nSpan:" + row["Span"].ToString() + "Hz\n" + DecodeSetupEvent(row["Setup"].ToString()) + antennaType;
								}
							}
							numrows++;
						}
					}

					// Peak search per row, with maxval starting at -1000. maxcp -2 means no number
					// was found, -1 means the omni maximum is highest, and otherwise it is the
					// angle with the largest CPmax; ties keep the earlier winner. Example: omni
					// -60 and CPmax90 -55 give maxcp 90 and maxval -55.
					foreach (DataRow row in dataTable.Rows)
					{
						values = "";
						int maxcp = -2;
						double maxval = -1000;
						string strNum;
						if (GlobalVar.ExtractNumFromString(row["OmniMax"].ToString(), out strNum))
						{
							maxval = Convert.ToDouble(strNum);
							maxcp = -1;
						}
						for (int i = 0; i < 360; i = i + GlobalVar.CP_StepDeg.UiVal)
						{
							if (GlobalVar.ExtractNumFromString(row["CPmax" + i.ToString() + "°"].ToString(), out strNum))
							{
								double val = Convert.ToDouble(strNum);
								if (val > maxval)
								{
									maxcp = i;
									maxval = val;
								}

							}
							// Per-angle triples are joined as max,avg,min; in angle order, and
							// empty cells contribute empty text between the commas.
							values = values + row["CPmax" + i.ToString() + "°"] + "," + row["CPavg" + i.ToString() + "°"]
							+ "," + row["CPmin" + i.ToString() + "°"] + ";";
						}
						string values2 = row["OmniMax"].ToString() + "," + row["OmniAvg"].ToString() + "," + row["OmniMin"].ToString();
						// Entries are added in table row order, one per active sub-receiver. maxcp
						// is passed both as a number and as text.
						LISTpan.Add(new clsPANO(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, top, values, values2, "", row["Frequency"].ToString(), 0, 0, Convert.ToInt32(row["CH"]), maxcp, maxval.ToString(), maxcp.ToString(), GlobalVar.ScreenshotPath));
					}
				}// end using DE
			}
			catch (Exception ex)
			{
				// As in the other report, failures are logged, and the possibly null or partial
				// table is returned.
				string msg = "fMain (GeneratePANSubReceiver): " + ex.Message + "\n" + ex.StackTrace;
				Log(msg, "Main");
			}

			return dataTable;
		}
	}
}
