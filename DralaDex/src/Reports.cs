using CrystalDecisions.CrystalReports.Engine;

namespace DralaDex
{
    // Report definitions (ctlReport). Each report names its data tables in the order
    // ctlReport fills Database.Tables[i]: the view or the business-object list bound to it.

    /// <summary>IHC easy view: points of viewIHC on the map, thresholds, test header.</summary>
    public class rpIHC : ReportClass
    {
        public rpIHC() : base("viewIHC", "clsIHCRep", "clsIHCTstLAC") { }
    }

    /// <summary>IHC expert view: best server per LAC, thresholds, test header.</summary>
    public class rpIHCExp : ReportClass
    {
        public rpIHCExp() : base("clsIHCLAC", "clsIHCRep", "clsIHCTstLAC") { }
    }

    /// <summary>IHC sub-receiver view: rows of viewIHCSub, thresholds, test header.</summary>
    public class rpIHCSubN : ReportClass
    {
        public rpIHCSubN() : base("viewIHCSub", "clsIHCRep", "clsIHCTstLAC") { }
    }

    /// <summary>Panorama with 15° steps: angles, test header, polar diagram, antenna.</summary>
    public class rpPAN15 : ReportClass
    {
        public rpPAN15() : base("clsPANO", "clsIHCTstLAC", "clsPOLreport", "clsANTreport") { }
    }

    /// <summary>Panorama with 15° steps, sub-receiver.</summary>
    public class rpPAN15Sub : ReportClass
    {
        public rpPAN15Sub() : base("clsPANO", "clsIHCTstLAC") { }
    }

    /// <summary>Panorama with 30° steps: angles, test header, polar diagram.</summary>
    public class rpPAN30 : ReportClass
    {
        public rpPAN30() : base("clsPANO", "clsIHCTstLAC", "clsPOLreport") { }
    }

    /// <summary>Panorama with 30° steps, sub-receiver.</summary>
    public class rpPAN30Sub : ReportClass
    {
        public rpPAN30Sub() : base("clsPANO", "clsIHCTstLAC") { }
    }
}
