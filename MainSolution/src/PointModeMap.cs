/*
 * Defines three integer-backed point modes with explicit values 0, 1 and 2.
 */
using System.Windows.Forms;
using PNA4500RotoreInterface;

namespace MainSolution
{
    public enum PointModeMap : int
    {
        Entrance = 0,
        FreeField = 1, InHouse = 2
    }
}
