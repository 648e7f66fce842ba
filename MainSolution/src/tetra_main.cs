namespace MainSolution
{
    /// <summary>
    /// Decoded main cell (CmdReadTetraDecode reply, in reply order).
    /// </summary>
    public class tetra_main
    {
        public uint _dl_usage;              // downlink usage (DownLinkUsage)
        public uint _cc;                    // colour code
        public uint _tn;                    // timeslot
        public uint _fn;                    // frame number
        public uint _mn;                    // multiframe number
        public uint _mcc;                   // mobile country code
        public uint _mnc;                   // mobile network code
        public uint _main_carrier;          // channel of the main carrier
        public uint _dl_freq;               // downlink frequency
        public uint _ul_freq;               // uplink frequency
        public uint _num_of_ssch;
        public uint _ms_txpwr_max_cell;
        public uint _rxlev_access_min;
        public uint _la;                    // location area
        public long _nadjCells;             // number of neighbour cells
    }
}
