namespace MainSolution
{
    /// <summary>
    /// Decoded neighbour cells; the arrays are allocated here with room for MAX_NEIGHBOURS
    /// cells (the reader fills at most their length; N1..N32 are saved to the DB).
    /// </summary>
    public class tetra_neighbour
    {
        public const int MAX_NEIGHBOURS = 32;

        public uint[] _main_carrier = new uint[MAX_NEIGHBOURS];
        public uint[] _dl_freq = new uint[MAX_NEIGHBOURS];
        public uint[] _ul_freq = new uint[MAX_NEIGHBOURS];
        public uint[] _mcc = new uint[MAX_NEIGHBOURS];
        public uint[] _mnc = new uint[MAX_NEIGHBOURS];
        public uint[] _la = new uint[MAX_NEIGHBOURS];
    }
}
