/*
 * Names the status codes returned by the control library, with EW_OK as 0 for success.
 */
namespace CtrlrInterface.Focas
{
    internal enum FocasErrorCode : int
    {
        EW_PROTOCOL = -17,
        EW_SOCKET = -16,
        EW_NODLL = -15,
        EW_BUS = -11,
        EW_SYSTEM2 = -10,
        EW_HSSB = -9,
        EW_HANDLE = -8,
        EW_VERSION = -7,
        EW_UNEXP = -6,
        EW_SYSTEM = -5,
        EW_PARITY = -4,
        EW_MMCSYS = -3,
        EW_RESET = -2,
        EW_BUSY = -1,
        EW_OK = 0,
        /// <summary>
        /// Several names share a value (1, 3 and 4 each have two), so converting a number back to a
        /// name can give either one.
        /// </summary>
        EW_FUNC = 1,
        EW_NOPMC = 1,
        EW_LENGTH = 2,
        EW_NUMBER = 3,
        EW_RANGE = 3,
        EW_ATTRIB = 4,
        EW_TYPE = 4,
        EW_DATA = 5,
        EW_NOOPT = 6,
        EW_PROT = 7,
        EW_OVRFLOW = 8,
        EW_PARAM = 9,
        EW_BUFFER = 10,
        EW_PATH = 11,
        EW_MODE = 12,
        EW_REJECT = 13,
        EW_DTSRVR = 14,
        EW_ALARM = 15,
        EW_STOP = 16,
        EW_PASSWD = 17,
        /// <summary>
        /// DNC_NORMAL has the same value as EW_BUSY.
        /// </summary>
        DNC_NORMAL = -1,
        DNC_CANCEL = -32768,
        DNC_OPENERR = -514,
        DNC_NOFILE = -516,
        DNC_READERR = -517
    }
}
