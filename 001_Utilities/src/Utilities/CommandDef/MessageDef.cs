/*
 * Command messages and the list that queues them between threads. CmdMsg carries a command code, a
 * tag, parameters, an execution status, a result code, returned axes and vector, and optional
 * CommandInformation that names the command and its target. CmdList appends messages, peeks at the
 * oldest, removes by equality and clears. Every CmdList call is guarded by one mutex that it waits
 * on for at most half a second. On timeout the call gives up, writes a console line and returns
 * its empty result. Two messages count as equal when their command code and tag match.
 */
using System.Collections.Generic;
using System;
using System.Threading;

namespace Utilities.CommandDef
{
    /// <summary>
    /// A Commend list to control and execute the commands
    /// </summary>
    public class CmdList
    {
        /// <summary>
        /// Static, so every CmdList instance shares this one lock, and a busy list delays calls on
        /// all the others. A Mutex belongs to the thread that took it, so each method releases it
        /// on the same thread before returning.
        /// </summary>
        static Mutex pLocked = new Mutex();
        System.Collections.Generic.List<CmdMsg> pCommandList = null;
        public CmdList()
        {
            pCommandList = new System.Collections.Generic.List<CmdMsg>();
        }

        /// <summary>
        /// Lock等待0.5 sec
        /// </summary>
        /// <param name="cmd"></param>
        public bool Add(CmdMsg cmd)
        {
            // Waits up to 500 ms. False means the lock was not taken and the list is left
            // untouched.
            bool bRet = pLocked.WaitOne(500, false);
            if (bRet)
            {
                if (pCommandList != null && cmd != null)
                {
                    pCommandList.Add(cmd);
                    bRet = true;
                }
                pLocked.ReleaseMutex();
            }
            else
                Console.WriteLine("Time out in CmdList.Add()....Thread ID :" + Thread.CurrentThread.Name);
            return bRet;
        }

        public bool Remove(CmdMsg cmd)
        {
            bool bRet = pLocked.WaitOne(500, false);
            if (bRet)
            {
                bRet = false;
                if (pCommandList != null && cmd != null)
                {
                    // Matching uses CmdMsg.Equals, so any queued message with the same command
                    // code and tag counts as the one to remove. List.Remove takes out the first
                    // such entry.
                    for (int i = 0; i < pCommandList.Count; i++)
                    {
                        CmdMsg c = pCommandList[i];
                        if (c.Equals(cmd))
                        {
                            pCommandList.Remove(cmd);
                            bRet = true;
                            break;
                        }
                    }
                }
                pLocked.ReleaseMutex();
            }
            else
                Console.WriteLine("Time out in CmdList.Remove()...Thread ID :" + Thread.CurrentThread.Name);
            return bRet;
        }
        public int GetCount()
        {
            int nRet = 0;
            bool bRet = pLocked.WaitOne(500, false);
            if (bRet)
            {
                if (pCommandList != null)
                {
                    nRet = pCommandList.Count;
                }
                pLocked.ReleaseMutex();
            }
            else
                Console.WriteLine("Time out in CmdList.GetCount()...Thread ID :" + Thread.CurrentThread.Name);

            // Returns 0 on timeout as well as for an empty list, so callers cannot tell the two
            // apart.
            return nRet;
        }
        public void RemoveAll()
        {
            bool bRet = pLocked.WaitOne(500, false);
            if (bRet)
            {
                if (pCommandList != null)
                {
                    pCommandList.Clear();
                }
                pLocked.ReleaseMutex();
            }
            else
                Console.WriteLine("Time out in CmdList.RemoveAll()...Thread ID :" + Thread.CurrentThread.Name);
        }

        /// <summary>
        /// Peeks at the oldest message, since Add always appends, and leaves it in the list until
        /// Remove is called. Returns null when the list is empty or the lock times out.
        /// </summary>
        public CmdMsg GetHead()
        {
            CmdMsg cmd = null;
            bool bRet = pLocked.WaitOne(500, false);
            if (bRet)
            {
                if (pCommandList != null && pCommandList.Count > 0)
                {
                    cmd = pCommandList[0];
                }
                pLocked.ReleaseMutex();
            }
            else
                Console.WriteLine("Time out in CmdList.GetHead()...Thread ID :" + Thread.CurrentThread.Name);
            return cmd;
        }

    }

    public class CommandInformation
    {
        public string CommandName { get; set; }
        public string PathDef { get; set; }
        public string ObjectId { get; set; }
        public CommandInformation() { }
        public CommandInformation(string cmd, string sub, string id)
        {
            this.CommandName = cmd;
            this.PathDef = sub;
            this.ObjectId = id;
        }

        /// <summary>
        /// The three fields are strings, so copying them gives a fully independent copy.
        /// </summary>
        public CommandInformation CopyMe()
        {
            CommandInformation ci = new CommandInformation();
            ci.CommandName = this.CommandName;
            ci.PathDef = this.PathDef;
            ci.ObjectId = this.ObjectId;
            return ci;
        }
    }

    public class CmdMsg
    {
        public string getMessageID()
        {
            // For example, CommandName Probe, PathDef P1 and ObjectId 3 give "Command<Probe>,
            // PathDef<P1, Id=3>". Without cmdInfo the ID is an empty string.
            return cmdInfo == null ? string.Empty : string.Format("Command<{0}>, PathDef<{1}, Id={2}>", cmdInfo.CommandName, cmdInfo.PathDef, cmdInfo.ObjectId);
        }
        public CmdMsg()
        {
        }
        public CmdMsg(int tag, eCommand etype, object[] param, CommandInformation info = null)
        {
            pTagIndex = tag;
            pType = etype;
            // The parameter array is stored as given, not copied, so later changes made by the
            // caller show through.
            pParam = param;
            cmdInfo = info;
        }
        public CmdMsg(CmdMsg msg)
        {
            pTagIndex = msg.Tag;
            if (msg.Parameters != null)
            {
                // Only the array is copied; the parameter objects themselves are shared with the
                // source message.
                pParam = new object[msg.Parameters.Length];
                msg.Parameters.CopyTo(pParam, 0);
            }
            pResult = msg.Result;
            pExecStatus = msg.Status;
            pType = msg.Type;
            msg.RetAxes.CopyTo(ref RetAxes);
            msg.RetVector.CopyTo(ref RetVector);
            cmdInfo = msg.cmdInfo != null ? msg.cmdInfo.CopyMe() : null;
        }
        public override bool Equals(object obj)
        {
            // Status, result, parameters and cmdInfo are ignored. For example, two messages with
            // the same command code and tag 5 are equal even if their parameters differ.
            if (obj == null || GetType() != obj.GetType())
                return false;
            CmdMsg cmd = obj as CmdMsg;
            return ((this.Type == cmd.Type) && (this.Tag == cmd.Tag));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Command code
        /// </summary>
        eCommand pType;
        /// <summary>
        /// 因可能有特定屬性需client定義(比如EA有Check某feature匯出的數據點是否通過),所以就定成object型態
        /// </summary>
        object[] pParam;
        /// <summary>
        /// /private member ，建構時設定
        /// </summary>
        int pTagIndex;

        public CommandInformation cmdInfo = null;

        /// <summary>
        /// /private member ，建構時設定
        /// </summary>
        eExecuteStatus pExecStatus = eExecuteStatus.ready;
        /// <summary>
        /// /私有資料。執行後結果填入此
        /// </summary>
        ErrorCode pResult = ErrorCode.ok;

        public Utilities.Kinematics.MachineAxes RetAxes = new Utilities.Kinematics.MachineAxes();
        public Utilities.MachineDefinition.MachineVector RetVector = new Utilities.MachineDefinition.MachineVector();


        public eCommand Type
        {
            get { return pType; }
            set { pType = value; }
        }
        public int Tag
        {
            get { return pTagIndex; }
            set { pTagIndex = value; }
        }
        public object[] Parameters
        {
            get { return pParam; }
            set
            {
                // The setter copies the values into the message's own array instead of keeping
                // value. It allocates that array when none exists yet or its length differs.
                if (pParam == null || pParam.Length != value.Length) pParam = new object[value.Length];
                value.CopyTo(pParam, 0);
            }
        }
        public ErrorCode Result
        {
            get { return pResult; }
            set { pResult = value; }
        }
        public eExecuteStatus Status
        {
            get { return pExecStatus; }
            set { pExecStatus = value; }
        }
        /// <summary>
        /// Copy all contents of this to a given msg object.(deep copy)
        /// </summary>
        /// <param name="msg">A msg object to be copied to.</param>
        public void CopyTo(ref CmdMsg msg)
        {
            msg.Tag = pTagIndex;
            if (pParam != null)
            {
                // Assigning a fresh array gives the target storage of the right length when it had
                // none. The next line then fills that storage, because the getter returns the
                // stored array.
                msg.Parameters = new object[pParam.Length];
                pParam.CopyTo(msg.Parameters, 0);
            }
            msg.Result = Result;
            msg.Status = Status;
            RetAxes.CopyTo(ref msg.RetAxes);
            RetVector.CopyTo(ref msg.RetVector);
            msg.Type = Type;
            msg.cmdInfo = cmdInfo != null ? cmdInfo.CopyMe() : null;
        }


    }//end of class



}//end of namespace
