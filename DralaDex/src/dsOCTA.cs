/*
 * Defines an untyped DataSet with two tables for the IHC reports. dsViewIHC holds one row per
 * event with its position, CP and frequency. viewIHCSub holds the sub-events with angle,
 * min/avg/max CP, centre frequency and span. Both tables end with the same cell identity columns,
 * so a row from either can be handled the same way by code that reads those fields by name.
 */
using System;
using System.Data;

namespace DralaDex
{
    /// <summary>
    /// Dataset of the IHC reports: dsViewIHC is filled from viewIHC and
    /// viewIHC_LAC, viewIHCSub from viewIHCsub (columns the view adds beyond these are added by Fill).
    /// The cell columns are text, as QryModifyDataTableWithVER writes "-" in them.
    /// </summary>
    public class dsOCTA : DataSet
    {
        public DataTable dsViewIHC { get; private set; }
        public DataTable viewIHCSub { get; private set; }

        /// <summary>
        /// The same column names are appended to both tables, and all of them are strings, so text
        /// such as "-" can be stored in them instead of numbers.
        /// </summary>
        private static readonly string[] cellColumns = { "LAC", "MainCH", "DLfrequency", "ULfrequency", "MCC", "MNC", "FN", "MN", "VER" };

        public dsOCTA()
        {
            DataSetName = "dsOCTA";

            dsViewIHC = Tables.Add("dsViewIHC");
            dsViewIHC.Columns.Add("idSessione", typeof(long));
            dsViewIHC.Columns.Add("IdEvento", typeof(long));
            dsViewIHC.Columns.Add("ID", typeof(int));
            dsViewIHC.Columns.Add("PointLoc_X", typeof(int));
            dsViewIHC.Columns.Add("PointLoc_Y", typeof(int));
            dsViewIHC.Columns.Add("eliminated", typeof(int));
            dsViewIHC.Columns.Add("CP", typeof(double));
            dsViewIHC.Columns.Add("Frequency", typeof(long));
            foreach (string c in cellColumns) dsViewIHC.Columns.Add(c, typeof(string));

            viewIHCSub = Tables.Add("viewIHCSub");
            viewIHCSub.Columns.Add("idSessione", typeof(long));
            viewIHCSub.Columns.Add("idEventoSub", typeof(long));
            viewIHCSub.Columns.Add("indexSub", typeof(int));
            viewIHCSub.Columns.Add("ID", typeof(int));
            viewIHCSub.Columns.Add("angle", typeof(int));
            viewIHCSub.Columns.Add("MaxCP", typeof(double));
            viewIHCSub.Columns.Add("CPavg", typeof(double));
            viewIHCSub.Columns.Add("MinCP", typeof(double));
            viewIHCSub.Columns.Add("CenterFrequency", typeof(long));
            viewIHCSub.Columns.Add("Span", typeof(long));
            viewIHCSub.Columns.Add("Frequency", typeof(long));
            foreach (string c in cellColumns) viewIHCSub.Columns.Add(c, typeof(string));
        }
    }
}
