/*
 * Common part of the OSP API wrappers (OspApiData, OspApiCmd): the COM object created on the
 * controller, the controller type chosen at connect time, and the error state of the last call.
 * Every call clears the error state first, records what was called in MethodLog and leaves the
 * status in Result; a nonzero status comes with ErrMsg, ErrData and ErrStr.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CtrlrInterface.OkumaI
{
    internal abstract class OspApiBase
    {
        /// <summary>
        /// Controller family: machining centre (DATAM/CMDM objects) or lathe (DATAL/CMDL objects).
        /// </summary>
        public enum NCTYPE
        {
            TYPE_MC,
            TYPE_LATHE
        }

        #region Fields
        protected object m_obj = null;
        protected NCTYPE m_NcType = NCTYPE.TYPE_MC;
        #endregion

        #region Properties
        /// <summary>
        /// Status of the last call; 0 is success.
        /// </summary>
        public int Result { get; set; }

        public string ErrMsg { get; set; }

        public int ErrData { get; set; }

        public string ErrStr { get; set; }

        /// <summary>
        /// Text of the last call with its arguments.
        /// </summary>
        public string MethodLog { get; set; }
        #endregion

        /// <summary>
        /// Clears the status and error texts before a call.
        /// </summary>
        public void ClearError()
        {
            Result = 0;
            ErrMsg = string.Empty;
            ErrData = 0;
            ErrStr = string.Empty;
            MethodLog = string.Empty;
        }

        /// <summary>
        /// Records the called method with its arguments in MethodLog.
        /// </summary>
        public void SetMethodLog(string method, params object[] args)
        {
            StringBuilder sb = new StringBuilder(method);
            sb.Append("(");
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0)
                        sb.Append(",");
                    sb.Append(args[i]);
                }
            }
            sb.Append(")");
            MethodLog = sb.ToString();
        }

        /// <summary>
        /// Creates the COM object registered under progId, on remoteHost when one is given.
        /// </summary>
        public object CreateObject(string progId, string remoteHost)
        {
            Type type = string.IsNullOrEmpty(remoteHost)
                ? Type.GetTypeFromProgID(progId, true)
                : Type.GetTypeFromProgID(progId, remoteHost, true);
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Releases the held object.
        /// </summary>
        public void Disconnect()
        {
            if (m_obj != null)
            {
                if (Marshal.IsComObject(m_obj))
                    Marshal.ReleaseComObject(m_obj);
                m_obj = null;
            }
        }
    }
}
