// Stand-in (see README) for the Crystal Reports engine (namespace CrystalDecisions.CrystalReports.Engine):
// a report is its list of data tables; each table keeps the data source the program hands in (a list of
// business objects or a DataTable) for the viewer stand-in to show as it is. No layout engine.
// Not part of the real product.
using System.Collections.Generic;
using System.ComponentModel;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>Report document: its tables are named by the report definition.</summary>
    public class ReportDocument : Component
    {
        protected ReportDocument(params string[] tableNames)
        {
            Database = new Database(tableNames);
        }

        public Database Database { get; private set; }
    }

    /// <summary>Base of the report definition classes (rpIHC, rpPAN15, …).</summary>
    public class ReportClass : ReportDocument
    {
        protected ReportClass(params string[] tableNames) : base(tableNames)
        {
        }
    }

    public class Database
    {
        internal Database(string[] tableNames)
        {
            Tables = new Tables(tableNames);
        }

        public Tables Tables { get; private set; }
    }

    public class Tables
    {
        private readonly List<Table> list = new List<Table>();

        internal Tables(string[] names)
        {
            foreach (string n in names) list.Add(new Table(n));
        }

        public Table this[int index]
        {
            get { return list[index]; }
        }

        public int Count
        {
            get { return list.Count; }
        }
    }

    /// <summary>Report table: Name and the data source set on it.</summary>
    public class Table
    {
        internal Table(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        internal object DataSource { get; private set; }

        /// <summary>A DataTable or an IEnumerable of business objects (their public properties are the columns).</summary>
        public void SetDataSource(object dataSource)
        {
            DataSource = dataSource;
        }
    }
}
