namespace MainSolution
{
    /// <summary>
    /// File XML delle impostazioni del PLL (GlobalVar.pllXml). The program only creates it; no part
    /// of it reads or writes PLL settings through it yet.
    /// </summary>
    public class PLLSettingsXmlFile
    {
    }
}
