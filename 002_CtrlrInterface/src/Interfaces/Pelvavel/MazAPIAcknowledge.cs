/*
 * Translates integer return codes from Pelvavel API calls into localized description and solution
 * strings, and turns negative codes into logged, queued errors that raise a fatal error event.
 * ExaminekMazReturn is the entry point. It looks the code up through MazError, records it with
 * AddError and logs it, then pulls one message back out with CheckLastError and raises
 * hMazErrorReport. All queue and last-error state is read and written under one lock object, so
 * AddError and CheckLastError can be called from different threads. A repeat of the function name
 * and code that was last recorded is dropped before it is queued, logged or reported.
 */
using System;
using System.Collections.Generic;
using Utilities.LogFileOutput;
using Utilities;
using Utilities.EventArgs;
using GlobalResource;

namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// Turns Pelvavel API return codes into text and error events, dropping an immediate repeat of the
    /// same function and code.
    /// </summary>
    public class MazAPIAcknowledge
    {
        /// <summary>
        /// First-in, first-out list of recorded errors; AddError enqueues entries and
        /// CheckLastError removes the oldest one per call.
        /// </summary>
        private Queue<MazErrorData> m_errList = new Queue<MazErrorData>();
        private object _lockObj = new object();
        /// <summary>
        /// Last entry accepted by AddError, used only for duplicate suppression. It is never reset,
        /// even when the queue is drained, so the same function and code stay suppressed until a
        /// different error is recorded in between. For example, the sequence A(-3), A(-3), B(-3),
        /// A(-3) records A, B, A.
        /// </summary>
        private MazErrorData _LastErrorData;
        /// <summary>
        /// Raised with a Fatal ErrorReportArgs for each newly recorded negative return code. The
        /// formatted message goes only to the log, not into the event args.
        /// </summary>
        public event EventHandler hMazErrorReport;
        public MazAPIAcknowledge()
        {
        }

        /// <summary>
        /// Assigns rather than adds, so any handlers already attached to hMazErrorReport are
        /// replaced by the given delegate. Passing null detaches all of them, and ExaminekMazReturn
        /// then stops raising the event.
        /// </summary>
        public void AddReportErrorHandle(ref EventHandler handle)
        {
            this.hMazErrorReport = handle;
        }

        /// <summary>
        /// Builds a MazErrorData and queues it unless it matches the last accepted entry by
        /// function name and error code; description and solution take no part in the comparison.
        /// Returns false for a dropped duplicate so the caller skips logging and reporting. The
        /// check and the enqueue run under the same lock, so two threads cannot both accept the
        /// same pair.
        /// </summary>
        private bool AddError(int errCode, string apiName, string errDescription, string solution)
        {
            lock (_lockObj)
            {
                MazErrorData newItem = new MazErrorData(apiName, errCode);
                newItem.Description = errDescription;
                newItem.Solution = solution;
                if (_LastErrorData != null
                    && _LastErrorData.FuncName == newItem.FuncName
                    && _LastErrorData.ErrorCode == newItem.ErrorCode)
                {
                    return false;
                }
                m_errList.Enqueue(newItem);
                _LastErrorData = newItem;
            }
            return true;
        }

        /// <summary>
        /// Removes the oldest queued error and formats it as "&lt;comm error text&gt;
        /// (&lt;code&gt;) - &lt;description&gt;.", so code -5 gives "... (-5) - &lt;text&gt;.".
        /// Returns false with an empty message when the queue is empty. The solution text is not
        /// part of the message.
        /// </summary>
        public bool CheckLastError(out string message)
        {
            bool hasError = false;
            message = string.Empty;

            lock (_lockObj)
            {
                if (m_errList.Count > 0)
                {
                    MazErrorData itr = m_errList.Dequeue();
                    message = string.Format("{0} ({1}) - {2}.", StringRes.MAZ_API_COMM_ERROR, itr.ErrorCode, itr.Description);
                    hasError = true;
                }
            }
            return hasError;
        }

        /// <summary>
        /// Looks up the localized description and solution for a return code by casting it to
        /// MazErrorCode. Both outputs start empty. Any value without a case, including an int that
        /// matches no enum member, gets the unknown-error description and an empty solution.
        /// </summary>
        public void MazError(int errCode, out string errDescription, out string solution)
        {
            errDescription = string.Empty;
            solution = string.Empty;
            MazErrorCode errorCode = (MazErrorCode)errCode;
            switch (errorCode)
            {
                case MazErrorCode.MAZERR_SOCK:
                    {
                        errDescription = StringRes.MAZERR_SOCK_DESCRIPTION;
                        solution = StringRes.MAZERR_SOCK_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_HNDL:
                    {
                        errDescription = StringRes.MAZERR_HNDL_DESCRIPTION;
                        solution = StringRes.MAZERR_HNDL_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_CLIMAX:
                    {
                        errDescription = StringRes.MAZERR_CLIMAX_DESCRIPTION;
                        solution = StringRes.MAZERR_CLIMAX_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_SERVERMAX:
                    {
                        errDescription = StringRes.MAZERR_SERVERMAX_DESCRIPTION;
                        solution = StringRes.MAZERR_SERVERMAX_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_BUSY:
                    {
                        errDescription = StringRes.MAZERR_BUSY_DESCRIPTION;
                        solution = StringRes.MAZERR_BUSY_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_RUNNING:
                    {
                        errDescription = StringRes.MAZERR_RUNNING_DESCRIPTION;
                        solution = StringRes.MAZERR_RUNNING_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_OVER:
                    {
                        errDescription = StringRes.MAZERR_OVER_DESCRIPTION;
                        solution = StringRes.MAZERR_OVER_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_NONE:
                    {
                        errDescription = StringRes.MAZERR_NONE_DESCRIPTION;
                        solution = StringRes.MAZERR_NONE_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_TYPE:
                    {
                        errDescription = StringRes.MAZERR_TYPE_DESCRIPTION;
                        solution = StringRes.MAZERR_TYPE_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_EDIT:
                    {
                        errDescription = StringRes.MAZERR_EDIT_DESCRIPTION;
                        solution = StringRes.MAZERR_EDIT_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_PROSIZE:
                    {
                        errDescription = StringRes.MAZERR_PROSIZE_DESCRIPTION;
                        solution = StringRes.MAZERR_PROSIZE_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_PRONUM:
                    {
                        errDescription = StringRes.MAZERR_PRONUM_DESCRIPTION;
                        solution = StringRes.MAZERR_PRONUM_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_RESTARTSEACH:
                    {
                        errDescription = StringRes.MAZERR_RESTARTSEACH_DESCRIPTION;
                        solution = StringRes.MAZERR_RESTARTSEACH_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_RUNMODE:
                    {
                        errDescription = StringRes.MAZERR_RUNMODE_DESCRIPTION;
                        solution = StringRes.MAZERR_RUNMODE_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_DISPLAY:
                    {
                        errDescription = StringRes.MAZERR_DISPLAY_DESCRIPTION;
                        solution = StringRes.MAZERR_DISPLAY_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_ARG:
                    {
                        errDescription = StringRes.MAZERR_ARG_DESCRIPTION;
                        solution = StringRes.MAZERR_ARG_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_VALUE:
                    {
                        errDescription = StringRes.MAZERR_VALUE_DESCRIPTION;
                        solution = StringRes.MAZERR_VALUE_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_OPTION:
                    {
                        errDescription = StringRes.MAZERR_OPTION_DESCRIPTION;
                        solution = StringRes.MAZERR_OPTION_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_INTERFERING:
                    {
                        errDescription = StringRes.MAZERR_INTERFERING_DESCRIPTION;
                        solution = StringRes.MAZERR_INTERFERING_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_SET_TDATA:
                    {
                        errDescription = StringRes.MAZERR_SET_TDATA_DESCRIPTION;
                        solution = StringRes.MAZERR_SET_TDATA_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_MEM_CAP_EXC:
                    {
                        errDescription = StringRes.MAZERR_MEM_CAP_EXC_DESCRIPTION;
                        solution = StringRes.MAZERR_MEM_CAP_EXC_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_FILE_SIZE:
                    {
                        errDescription = StringRes.MAZERR_FILE_SIZE_DESCRIPTION;
                        solution = StringRes.MAZERR_FILE_SIZE_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_SYS:
                    {
                        errDescription = StringRes.MAZERR_SYS_DESCRIPTION;
                        solution = StringRes.MAZERR_SYS_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_FUNC:
                    {
                        errDescription = StringRes.MAZERR_FUNC_DESCRIPTION;
                        solution = StringRes.MAZERR_FUNC_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_TIMEOUT:
                    {
                        errDescription = StringRes.MAZERR_TIMEOUT_DESCRIPTION;
                        solution = StringRes.MAZERR_TIMEOUT_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_AXIS:
                    {
                        errDescription = StringRes.MAZERR_AXIS_DESCRIPTION;
                        solution = StringRes.MAZERR_AXIS_SOLUTION;
                        break;
                    }
                case MazErrorCode.MAZERR_CERTIFY:
                    {
                        errDescription = StringRes.MAZERR_CERTIFY_DESCRIPTION;
                        solution = StringRes.MAZERR_CERTIFY_SOLUTION;
                        break;
                    }
                // The success code gets a description but leaves the solution empty.
                case MazErrorCode.MAZERR_OK:
                    {
                        errDescription = StringRes.MAZERR_OK_DESCRIPTION;
                        break;
                    }
                default:
                    errDescription = StringRes.MAZERR_UNKNOWN;
                    break;
            }            
        }

        /// <summary>
        /// Callers use this after each API call. The lookup runs for every code, but only negative
        /// codes go further; zero and positive codes are neither logged nor reported. The order
        /// matters: AddError must accept the entry before it is logged. CheckLastError then
        /// dequeues the oldest pending item, which is the one just added unless other entries were
        /// still queued.
        /// </summary>
        public void ExaminekMazReturn(int errCode, string apiName)
        {
            string errDescription = string.Empty;
            string solution = string.Empty;
            MazError(errCode, out errDescription, out solution);
            if (errCode < 0)
            {
                if (AddError(errCode, apiName, errDescription, solution))
                {
                    Bugout.WriteFile(DebugLevels.GageLogFile,
                                 "[PelvavelAPI Error]Function-<{0}>, return <{1}>, Description: {2}, Solution: {3}",apiName, errCode, errDescription, solution);
                    string message;
                    // The dequeue happens even when no handler is attached, so the queue does not
                    // grow while nobody listens. In that case the second log line and the event
                    // are skipped.
                    if (CheckLastError(out message))
                    {
                        if (this.hMazErrorReport != null)
                        {
                            ErrorReportArgs errEvent = new ErrorReportArgs();
                            Bugout.WriteFile(DebugLevels.GageLogFile,"[PelvavelAPI Error]{0}", message);
                            // Only the level is set on the event args, so handlers receive a Fatal
                            // report that carries no message from this method.
                            errEvent.warningLevel = Utilities.ErrorLevel.Fatal;
                            this.hMazErrorReport(this, errEvent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Record of one failing call. AddError compares entries by FuncName and ErrorCode only.
        /// </summary>
        class MazErrorData
        {
            public int ErrorCode;
            public string FuncName;
            public string Description;
            public string Solution;
            public MazErrorData(string fname, int code)
            {
                this.FuncName = fname;
                this.ErrorCode = code;
            }
        }
    }
}
