namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// Return codes of the Pelvavel library: 0 means success and every error is negative, grouped in
    /// bands of ten by kind.
    /// </summary>
    public enum MazErrorCode : int
    {
        MAZERR_OK = 0, // Success
    
        // State error
        MAZERR_SOCK = -10,       // Communication device initialization error
        MAZERR_HNDL = -20,       // Error in the handle (invalid handle)
        MAZERR_CLIMAX = -21,     // Upper limit of concurrent clients was exceeded
        MAZERR_SERVERMAX = -22,  // Reservation buffer of the NC server overflow

        // Execution sequence error
        MAZERR_BUSY = -40,       // Communication device/NC server busy now
        MAZERR_RUNNING = -50,    // Machining in operation
        /// <summary>
        /// MAZERR_OVER and MAZERR_NONE have the same description, but their values differ.
        /// </summary>
        MAZERR_OVER = -51,       // Support is not available in the program number
        MAZERR_NONE = -52,       // Support is not available in the program number
        MAZERR_TYPE = -53,       // User variable type error
        MAZERR_EDIT = -54,       // Can't it edit
        MAZERR_PROSIZE = -55,    // Program size exceeded capacity
        MAZERR_PRONUM = -56,     // Program number does not correspond
        MAZERR_RESTARTSEACH = -57,  // Restart search is not possible now
        MAZERR_RUNMODE = -58,
        MAZERR_DISPLAY = -59,    // Can't it change a display
        MAZERR_ARG = -60,        // Input parameter error
        MAZERR_VALUE = -61,      // Setting value error
        MAZERR_OPTION = -62,     // Option setting error
        MAZERR_INTERFERING = -63,    // Interference check setting error
        MAZERR_SET_TDATA = -64,  // Tool service information error at time of program editing
        MAZERR_MEM_CAP_EXC = -65,    // Memory capacity has exceeded
        MAZERR_FILE_SIZE = -66,  // File size error when NC program execution is done
    
        // NC internal error
        MAZERR_SYS = -70,        // NC internal error 
    
        // Function Selection Error
        MAZERR_FUNC = -80,       // This function is not supported on this model.
    
        // Time-out
        MAZERR_TIMEOUT = -90,    // Command response wait time-out error
    
        // The Flag of the axis is declined by NC.
        MAZERR_AXIS = -100,       // The flag of the axis is declined by NC.
    
        // The unsuitable thing for an approval function occurs.
        MAZERR_CERTIFY = -120       // The flag exists but a part of data is uncertain.
    }
}
