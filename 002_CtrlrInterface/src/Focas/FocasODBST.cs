namespace CtrlrInterface.Focas {
    /// <summary>
    /// Status fields copied from the controller's state structure; dummy is never set from the
    /// controller.
    /// </summary>
    public class FocasODBST {
        public short dummy;   /* dummy                      */
        public short tmmode;  /* T/M mode                   */
        public short aut;     /* automatic operation mode   */
        public short run;     /* automatic operation status */
        public short motion;  /* move sttus of axis         */
        public short mstb;    /* M,S,T or B in execution    */
        public short emergency;  /* emergency stop state   */
        public short alarm;      /* alarm status           */
        public short edit;       /* edit status            */
    }
}
