namespace Alvavex.EvteVia.Archive {
    /// <summary>
    /// rights for read, modify, delete have seperate bits
    /// </summary>
    public enum ArchiveRights : int {
        /// <summary>
        /// rights are inherited from parent node: therefore n must be on (for nothing) and h,r,m must be 0
        /// </summary>
        Inherited   =   -1, 

        // IMPORTANT: DO NOT CHANGE ORDER!!!

        ///////////////////////////////////////////////////////////
        // UNDELETEABLE(d)                                       //
        // UNMAINTAINABLE(m)                                     //
        // UNREADABLE(r)                                         //
        // UNHANDLE(h)                                           //
        //                                                       //
        // any characters in upper case mean "do not"            //
        ///////////////////////////////////////////////////////////


        /////////////////////////////////////////
        // EVERYTHING BUT INVISIBLE            //
        /////////////////////////////////////////

        //muss immer "nNDRM" sein
        nhrmwd =    0x00,
        /// <summary>
        /// Bit 0x01 is the capital D in the name.
        /// </summary>
        nhrmwD =    0x01,
        nhrmWd =    0x02,
        nhrmWD =    0x03,
        nhrMwd =    0x04,
        nhrMwD =    0x05,
        nhrMWd =    0x06,
        nhrMWD =    0x07,

        /// <summary>
        /// Bit 0x08 sets R; the group below repeats 0x00 to 0x07 with it, so 0x08 plus 0x05 gives
        /// 0x0D, nhRMwD.
        /// </summary>
        nhRmwd =    0x08,
        nhRmwD =    0x09,
        nhRmWd =    0x0A,
        nhRmWD =    0x0B,
        nhRMwd =    0x0C,
        nhRMwD =    0x0D,
        nhRMWd =    0x0E,
        nhRMWD =    0x0F,

        /////////////////////////////////////////
        // EVERYTHING BUT NO HANDLING          //
        /////////////////////////////////////////

        nHrmwd =    0x10,
        /// <summary>
        /// Bit 0x10 sets H; values 0x10 to 0x1F repeat the lower pattern with it.
        /// </summary>
        nHrmwD =    0x11,
        nHrmWd =    0x12,
        nHrmWD =    0x13,
        nHrMwd =    0x14,
        nHrMwD =    0x15,
        nHrMWd =    0x16,
        nHrMWD =    0x17,

        nHRmwd =    0x18,
        nHRmwD =    0x19,
        nHRmWd =    0x1A,
        nHRmWD =    0x1B,
        nHRMwd =    0x1C,
        nHRMwD =    0x1D,
        nHRMWd =    0x1E,
        nHRMWD =    0x1F,

        /////////////////////////////////////////
        // EVERYTHING                          //
        /////////////////////////////////////////

        //muss immer "NNDRM" sein
        Nhrmwd =    0x20,
        /// <summary>
        /// Bit 0x20 sets N; 0x20 to 0x3F repeat the lower 32 patterns with it, so 0x3F sets all six
        /// bits.
        /// </summary>
        NhrmwD =    0x21,
        NhrmWd =    0x22,
        NhrmWD =    0x23,
        NhrMwd =    0x24,
        NhrMwD =    0x25,
        NhrMWd =    0x26,
        NhrMWD =    0x27,

        NhRmwd =    0x28,
        NhRmwD =    0x29,
        NhRmWd =    0x2A,
        NhRmWD =    0x2B,
        NhRMwd =    0x2C,
        NhRMwD =    0x2D,
        NhRMWd =    0x2E,
        NhRMWD =    0x2F,

        /////////////////////////////////////////
        // EVERYTHING BUT NO READ              //
        /////////////////////////////////////////

        NHrmwd =    0x30,
        /// <summary>
        /// 0x30 is N plus H, 0x20 plus 0x10.
        /// </summary>
        NHrmwD =    0x31,
        NHrmWd =    0x32,
        NHrmWD =    0x33,
        NHrMwd =    0x34,
        NHrMwD =    0x35,
        NHrMWd =    0x36,
        NHrMWD =    0x37,

        NHRmwd =    0x38,
        NHRmwD =    0x39,
        NHRmWd =    0x3A,
        NHRmWD =    0x3B,
        NHRMwd =    0x3C,
        NHRMwD =    0x3D,
        NHRMWd =    0x3E,
        NHRMWD =    0x3F,
    };

    /// <summary>
    /// Summary description for ArchiveStatus.
    /// </summary>
    public enum ArchiveStatus:int {
        /// <summary>
        /// UNKNOWN is zero, so a default-initialised status reads as unknown, not unmodified.
        /// </summary>
        UNKNOWN   = 0,
        Unmodified,
        Modified,
        New,
        Deleted,
        Loading
    }
}
