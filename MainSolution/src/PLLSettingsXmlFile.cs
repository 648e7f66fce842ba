namespace MainSolution
{
    /// <summary>
    /// XML file of the PLL settings (GlobalVar.pllXml). The program only creates it; no part
    /// of it reads or writes PLL settings through it yet.
    /// </summary>
    public class PLLSettingsXmlFile
    {
    }
}
