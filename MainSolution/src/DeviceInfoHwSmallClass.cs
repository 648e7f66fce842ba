/*
 * Holds four device identity strings, each starting empty.
 */
namespace MainSolution {
    public class DeviceInfoHwSmallClass
    {
        public string Name = "";
        public string Company = "";
        public string SerialNumber = "";
        public string NameProduct = "";
    }
}
