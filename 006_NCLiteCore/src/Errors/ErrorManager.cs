/*
 * Keeps an ordered list of NCLiteError records and lets callers read them back by index, by index
 * filtered on level, or as the most recent entry. AddError is the only way records are added, and
 * it also pushes warnings and fatal errors to one optional subscriber through a delegate field.
 * ResetList empties the list, after which indexes start again at zero.
 */
using System;
using System.Collections.Generic;
using Utilities;
using Utilities.EventArgs;

namespace NCLiteCore.Errors
{
    /// <summary>
    /// Container for all errors.  Allows for determining the type of error that has occurred, etc.
    /// </summary>
    public class ErrorManager
    {
        public delegate void PassingErrorHandler(ErrorReportArgs e);
        /// <summary>
        /// Single optional callback; when it is null, errors are still stored but nobody is
        /// notified.
        /// </summary>
        public PassingErrorHandler err_mgr_passingerrorhandler = null;

        private List<NCLiteError> m_errorList = new List<NCLiteError>();

        public ErrorManager()
        {
        }

        public void ResetList()
        { 
            m_errorList.Clear();
        }

        public int Count
        { get { return m_errorList.Count; } }

        public NCLiteError GetError(int index)
        {
            NCLiteError err = null;
            // An out-of-range index, including a negative one, gives null rather than throwing.
            if ((index < m_errorList.Count) && (index >= 0))
            {
                err = m_errorList[index];
            }
            return err;
        }

        public NCLiteError GetError(int index, ErrorLevel type)
        {
            // Unlike the overload above, a miss returns this NONE-level error instead of null.
            // That happens for a bad index and for a stored error whose level shares no bits with
            // the mask in type.
            NCLiteError err = new NCLiteError(ErrorLevel.None, FailureReason.None, String.Empty);
            if ((index < m_errorList.Count) && (index >= 0))
            {
                NCLiteError terr = m_errorList[index];
                if ((terr.m_level & type) > 0)
                {
                    err = terr;
                }
            }
            return err;
        }

        public void AddError(ErrorLevel level, FailureReason reason, String errorString)
        {
            NCLiteError perror = new NCLiteError(level, reason, errorString);
            m_errorList.Add(perror);
            if (err_mgr_passingerrorhandler != null)
            {
                // Only WARNING and FATAL are forwarded to the callback; every other level is
                // stored silently.
                if ((level == ErrorLevel.Warning) || (level == ErrorLevel.Fatal))
                {
                    ErrorReportArgs targ = new ErrorReportArgs();
                    targ.Reason = reason;
                    targ.warningLevel = level;
                    targ.errmsg = perror.BuildString();
                    err_mgr_passingerrorhandler(targ);
                }
            }
        }

        public NCLiteError GetCurrentError()
        {
            NCLiteError ret = null;
            int count = m_errorList.Count;
            if ((ret == null) && (count > 0))
            {
                // The error added last; null is returned when the list is empty.
                ret = m_errorList[count - 1];
            }
            return ret;
        }
    }
}
