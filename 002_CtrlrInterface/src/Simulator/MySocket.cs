/*
 * Keeps a TCP connection to a simulator and turns its newline-terminated text replies into cached
 * machine values. A background thread running RunClient connects, reads bytes into a buffer,
 * splits off one line per pass and hands it to ParseInput. ParseInput decodes a MachineMsg and
 * then does one of three things: it stores the value under the static lockObject and pulses it, it
 * answers an areYouThere itself, or it queues the message for GetResponse. Requests go out through
 * SendLine, while most Get methods send nothing and block in Monitor.Wait on lockObject for
 * m_waitTime or 2000 ms, copying the cached value only when a pulse arrives during that wait. A
 * caller therefore sends its request first and then calls the matching getter; a pulse that comes
 * before the getter starts waiting wakes nobody, and the getter times out and returns false.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using Utilities;
using Utilities.Kinematics;
using Utilities.SupportInterface;
using Utilities.LogFileOutput;
using System.Collections.Generic;
using System.Globalization;

namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// One instance owns one connection and one reader thread. Because lockObject and
    /// connectedTimeOut are static, every instance shares the same lock and pulse.
    /// </summary>
    class MySocket
    {
        private NetworkStream output;
        private TcpClient client;
        private BinaryWriter writer;
        private BinaryReader reader;
        private Thread readThread;
        private bool bRunReader;
        private string host;
        private int port;
        /// <summary>
        /// Set and cleared by the reader thread and by SendLine and Disconnect on caller threads;
        /// volatile makes each thread read the latest value.
        /// </summary>
        private volatile bool bConnected;

        // This object synchronizes access to the machine values received from the simulator.
        // Lock it whenever you want to access them
        static private object lockObject = new Object();
        private int m_ResponseCnt;
        /// <summary>
        /// Last macro variable value decoded from a readVariable reply; the same value is also
        /// stored in _variableMap under its index.
        /// </summary>
        private double m_ReadVariable;
        /// <summary>
        /// RunClient reconnects when this is zero or below. It is reloaded with ReadCount on
        /// connect, whenever bytes arrive, and whenever ParseInput receives a complete line.
        /// </summary>
        private int m_ReadLoopTimeOut;
        private MachineAxes m_counters; // Stores current machine counter position
        private MachineAxes m_position;  // Stores current machine position
        private MachineAxes m_workoffset;  // Stores current work offset position
        /// <summary>
        /// Status field from the last status reply, or -1 when that reply carried an error code.
        /// </summary>
        private int m_status;
        private bool m_isMonitorRunning;
        private eSpindleType m_spindleType;
        static private int connectedTimeOut = 2000;
        /// <summary>
        /// Holds decoded replies whose command ParseInput does not handle itself; GetResponse reads
        /// them and removes them.
        /// </summary>
        private MachineMessageQueue m_Responses;
        
        /// <summary>
        /// Stores the endpoint and creates the reader thread through NCGUtility.CreateThread with
        /// the caller's UI and formatting cultures. No connection is made here, because RunClient
        /// opens it. isRunClientWorking is set before the thread is created because RunClient's
        /// loop ends as soon as that flag is false.
        /// </summary>
        public MySocket(string connhost, int connport)
        {
            host = connhost;
            port = connport;
            m_Responses = new MachineMessageQueue();
            m_counters = new MachineAxes();
            m_workoffset = new MachineAxes();
            m_position = new MachineAxes();
            this.isRunClientWorking = true;
            NCGUtility.CreateThread(ref this.readThread, new ThreadStart(this.RunClient), "MySocket RunClient(Simulator)",
                    System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture);

            System.Console.WriteLine("MySocket_RunClient() Current Culture: {0}",System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            // Blocks the constructing thread for 800 ms before returning. RunClient can make its
            // first connect attempt in this time, but Connected may still be false afterwards.
            Thread.Sleep(800);
        }
        private string message = "";
        private string m_RecvString = "";
        /// <summary>
        /// Latest value received for each macro variable index. It is filled by readVariable
        /// replies and read by GetMacroVarible, and a newer reply for the same index replaces the
        /// older value.
        /// </summary>
        private Dictionary<int, double> _variableMap = new Dictionary<int, double>();

        #region Get Machine Item
        /// <summary>
        /// Does not wait for a reply. It takes whatever m_counters holds from the latest
        /// areYouThere message and passes a newly constructed MachineAxes to CopyTo.
        /// </summary>
        public bool GetCounters(ref MachineAxes axes)
        {
            bool IsMonitorOn = false;
            axes = new MachineAxes();
            lock (m_counters)
            { m_counters.CopyTo(ref axes); }   
            return IsMonitorOn;
        }

        /// <summary>
        /// Waits up to m_waitTime (1000 ms) for the reader thread to pulse lockObject. On success
        /// the position stored by the last getPosition reply is copied; on timeout axes stays a
        /// newly constructed MachineAxes and false is returned.
        /// </summary>
        public bool GetPosition(ref MachineAxes axes)
        {
            bool IsMonitorOn = false;
            axes = new MachineAxes();
            lock (lockObject)
            {
                // Monitor.Wait releases lockObject while it waits, so the reader thread can take
                // the lock, store a value and pulse. The lock is held again before Wait returns.
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn) { m_position.CopyTo(ref axes); }
            }
            return IsMonitorOn;
        }
        /// <summary>
        /// Reads m_position.W directly, with no lock and no wait, so it returns whatever the last
        /// getPosition reply stored.
        /// </summary>
        public double GetWAxis()
        { return m_position.W; }

        /// <summary>
        /// Waits like GetPosition. On success gcode takes m_activeGCode; on timeout it stays empty
        /// and false is returned.
        /// </summary>
        public bool GetActiveWorkOffset(out string gcode)
        {
            gcode = string.Empty;
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                    gcode = m_activeGCode;
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// Waits like GetPosition and copies the work offset stored by the last getWorkOffset
        /// reply, where only X, Y, Z, A, B and C are set.
        /// </summary>
        public bool GetWorkOffset(ref MachineAxes axes)
        {
            bool IsMonitorOn = false;
            axes = new MachineAxes();
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn) { m_workoffset.CopyTo(ref axes); }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// Expects the tool offset text as a leading field followed by up to 13 values. For "0 1 2"
        /// the result starts {1, 2, 0, ...}. A field that is missing, or that is not a number,
        /// becomes 0.
        /// </summary>
        private double[] GetToolOffset()
        {
            bool bStatus = false;
            double[] toolDatas = new double[13];
            // The split is on single spaces, so two spaces in a row produce an empty field that
            // becomes 0 and shifts the later values. For example, "0 1  2" gives {1, 0, 2, ...}.
            string[] toolOffsetLine = m_toolOffset.Split(' ');
            int iCount = toolOffsetLine.Length;
            for (int i = 0; i < 13; i++)
            {
                if (iCount > i + 1 && double.TryParse(toolOffsetLine[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out toolDatas[i]))
                    toolDatas[i] = Convert.ToDouble(toolOffsetLine[i + 1], CultureInfo.InvariantCulture);
                else
                    toolDatas[i] = 0;
            }
            return toolDatas;
        }

        /// <summary>
        /// Fills the first four tool offset values from the last toolOffset reply. All four outputs
        /// are zeroed first, so they stay 0 when no pulse comes.
        /// </summary>
        public bool GetToolOffset(ref double geoLength, ref double wearLength, ref double geoRadius, ref double wearRadius)
        {
            bool IsMonitorOn = false;
            geoLength = wearLength = geoRadius = wearRadius = 0;
            lock (lockObject)
            {
                // Uses a fixed 2000 ms wait instead of m_waitTime.
                IsMonitorOn = Monitor.Wait(lockObject, 2000);
                // The text is parsed even after a timeout, but the outputs are assigned only when
                // a pulse arrived.
                double[] toolDatas = GetToolOffset();
                if (IsMonitorOn)
                {
                    geoLength = toolDatas[0];
                    wearLength = toolDatas[1];
                    geoRadius = toolDatas[2];
                    wearRadius = toolDatas[3];
                }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// Puts all 13 parsed values into the dictionary in array order, from GeoLength at index 0
        /// to Length at index 12. It waits up to 2000 ms, and on timeout the dictionary is empty
        /// and false is returned.
        /// </summary>
        public bool GetPelvavelEIAToolOffset(out Dictionary<ToolOffsetType, double> toolValues)
        {
            toolValues = new Dictionary<ToolOffsetType, double>();
            bool IsMonitorOn = false;

            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, 2000);
                double[] toolDatas = GetToolOffset();
                if (IsMonitorOn)
                {
                    toolValues.Add(ToolOffsetType.GeoLength, toolDatas[0]);
                    toolValues.Add(ToolOffsetType.WearLength, toolDatas[1]);
                    toolValues.Add(ToolOffsetType.GeoRadius, toolDatas[2]);
                    toolValues.Add(ToolOffsetType.WearRadius, toolDatas[3]);
                    toolValues.Add(ToolOffsetType.GeoX, toolDatas[4]);
                    toolValues.Add(ToolOffsetType.GeoY, toolDatas[5]);
                    toolValues.Add(ToolOffsetType.GeoZ, toolDatas[6]);
                    toolValues.Add(ToolOffsetType.PositionB, toolDatas[7]);
                    toolValues.Add(ToolOffsetType.PositionC, toolDatas[8]);
                    toolValues.Add(ToolOffsetType.ShankLength, toolDatas[9]);
                    toolValues.Add(ToolOffsetType.ShankDiameter, toolDatas[10]);
                    toolValues.Add(ToolOffsetType.FlutLength, toolDatas[11]);
                    toolValues.Add(ToolOffsetType.Length, toolDatas[12]);
                }
            }
            return IsMonitorOn;
        }
        /// <summary>
        /// Waits up to 2000 ms, and on timeout items is empty and false is returned. A field that
        /// is not a number makes Convert throw, and that exception leaves this method on the
        /// calling thread.
        /// </summary>
        public bool GetMazatrolToolOffset(out List<MazatrolToolDataItem> items)
        {
            items = new List<MazatrolToolDataItem>();
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, 2000);
                if (IsMonitorOn)
                {
                    // Several tools arrive in one text, separated by '#'. Each tool needs at least
                    // 10 space-separated fields, and entries with fewer are skipped. The values are
                    // parsed with the invariant culture, as in GetToolOffset.
                    string[] toollines = m_toolOffset.Split('#');
                    for (int count = 0; count < toollines.Length; count++)
                    {
                        if (!string.IsNullOrWhiteSpace(toollines[count]))
                        {
                            string[] toolOffsetLine = toollines[count].Split(' ');
                            if (toolOffsetLine.Length >= 10)
                            {
                                MazatrolToolDataItem toolval = new MazatrolToolDataItem();
                                // Field 0 is skipped and field 1 chooses the name: 1 gives OD, 2
                                // gives ID, and any other number gives NON. For "5 2 0.1 0 0 100 0
                                // 10 0 0" the item is ID, with WearCompX 0.1, ToolLength 100 and
                                // Diameter 10.
                                toolval.ToolEntryNumber = Convert.ToInt32(toolOffsetLine[1]);
                                if (toolval.ToolEntryNumber == 1)
                                {
                                    toolval.m_TDName = MAZ_TD_NAME.OD;
                                }
                                else if (toolval.ToolEntryNumber == 2)
                                {
                                    toolval.m_TDName = MAZ_TD_NAME.ID;
                                }
                                else
                                {
                                    toolval.m_TDName = MAZ_TD_NAME.NON;
                                }
                                // Part type and suffix are set to fixed values here and are not
                                // read from the text.
                                toolval.m_PartType = MAZ_TD_PART.SHAFT;
                                toolval.m_Suffix = MAZ_TD_SUFFIX._001;
                                toolval.WearCompX = Convert.ToDouble(toolOffsetLine[2], CultureInfo.InvariantCulture);
                                toolval.WearCompY = Convert.ToDouble(toolOffsetLine[3], CultureInfo.InvariantCulture);
                                toolval.WearCompZ = Convert.ToDouble(toolOffsetLine[4], CultureInfo.InvariantCulture);
                                toolval.ToolLength = Convert.ToDouble(toolOffsetLine[5], CultureInfo.InvariantCulture);
                                toolval.ToolLengthB = Convert.ToDouble(toolOffsetLine[6], CultureInfo.InvariantCulture);
                                toolval.Diameter = Convert.ToDouble(toolOffsetLine[7], CultureInfo.InvariantCulture);
                                toolval.ToolSetX = Convert.ToDouble(toolOffsetLine[8], CultureInfo.InvariantCulture);
                                toolval.ToolSetZ = Convert.ToDouble(toolOffsetLine[9], CultureInfo.InvariantCulture);
                                items.Add(toolval);
                            }
                        }
                    }
                }
            }
            return IsMonitorOn;
        }
        /// <summary>
        /// On timeout status is left unchanged. On success it may be -1, which ParseInput stores
        /// when the status reply carried an error code.
        /// </summary>
        public bool GetStatus(ref int status)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn) { status = m_status; }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// Returns false on timeout and also when the stored opcode is negative, which is the case
        /// before any good reply or after an error reply. op changes only when a non-negative value
        /// is present.
        /// </summary>
        public bool GetOpcodei(ref long op)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                {
                    if (m_opcode < 0)
                        return false;
                    op = m_opcode;
                }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// unit takes the first field of the last inchMMStatus reply, stored as given. It is -1
        /// before any such reply arrives.
        /// </summary>
        public bool GetUnit(ref long unit)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                { unit = m_unit; }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// toolPocket takes the first field of the last getCurrentTool reply. It is -1 before any
        /// such reply arrives.
        /// </summary>
        public bool GetCurrentTool(ref int toolPocket)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                { toolPocket = m_toolPocket; }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// An empty stored name returns false even when a reply arrived, and programName is then
        /// left unchanged.
        /// </summary>
        public bool CheckExecuteProgramForSlaveMode(ref string programName)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                {
                    if (m_programName == "")
                        return false;
                    programName = m_programName;
                }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// On timeout isRunning is set to false and false is returned, so callers must check the
        /// return value to tell "not running" from "no reply".
        /// </summary>
        public bool GetMonitorRunningStatus(ref bool isRunning)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                    isRunning = m_isMonitorRunning;
                else
                {
                    isRunning = false;
                    System.Console.WriteLine(">>is monitor running? NO Response. Just think monitor is running!");
                }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// -1 means there has been no good getLastOp reply yet, or the last one carried an error
        /// code.
        /// </summary>
        int m_lastop = -1;
        /// <summary>
        /// Follows the same rules as GetOpcodei: false on timeout or on a negative stored value,
        /// and op is unchanged in both cases.
        /// </summary>
        public bool GetLastOp(ref long op)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                {
                    if (m_lastop < 0)
                        return false;
                    op = m_lastop;
                }
            }
            return IsMonitorOn;
        }
        #endregion

        public bool Connected
        { get { return this.bConnected; } }

        /// <summary>
        /// Clears both loop flags so that RunClient ends after its current pass and 10 ms sleep,
        /// then waits up to 500 ms for the thread. It returns after that even if the thread is
        /// still running. RunClient closes the streams on its way out; this method does not.
        /// </summary>
        public void Disconnect()
        {
            this.bConnected = false;  // Stop Client Thread
            this.isRunClientWorking = false;
            this.readThread.Join(500);
        }

        /// <summary>
        /// Raw text of the last toolOffset reply. It is parsed only when one of the tool offset
        /// getters asks for it.
        /// </summary>
        string m_toolOffset = String.Empty;
        int m_toolPocket = -1;
        int m_opcode = -1;
        int m_unit = -1;
        string m_programName = "";
        /// <summary>
        /// Socket text read but not yet split into messages. Only the reader thread uses it.
        /// </summary>
        string m_readBuffer = "";
        /// <summary>
        /// Value reloaded into m_ReadLoopTimeOut each time the connection shows activity.
        /// </summary>
        int ReadCount = 500;
        /// <summary>
        /// Wait in milliseconds used by most getters; the tool offset getters use 2000 instead.
        /// </summary>
        int m_waitTime = 1000;
        eMachineState m_MachineState = eMachineState.idle;
        string m_activeGCode = string.Empty;
        /// <summary>
        /// Writes the text exactly as given and adds no terminator, so the caller must supply any
        /// line end. BinaryWriter.Write(char[]) sends only the encoded characters, whereas
        /// Write(string) would add a length prefix. Returns false without writing when not
        /// connected or when writerMutex is not free within 100 ms.
        /// </summary>
        public bool SendLine(string line)
        {
            bool bStatus = false;
            if (this.bConnected && writerMutex.WaitOne(100, false))
            {
                try
                {
                    this.writer.Write(line.ToCharArray());
                    bStatus = true;
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Write in SendLine Failed " + exc);
                    Bugout.WriteException(exc);
                    Bugout.CreateException(exc);
                    this.bConnected = false;
                    // A failed write marks the connection down, so RunClient reconnects on its
                    // next pass.
                    bStatus = false;
                }
                // The mutex is released on the thread that took it, after either the try or the
                // catch has finished.
                writerMutex.ReleaseMutex();
            }
            return bStatus;
        }

        /// <summary>
        /// Drops every queued reply, including ones no caller has read yet.
        /// </summary>
        public bool ClearResponse()
        {
            m_Responses.Clear();
            return true;
        }

        /// <summary>
        /// Does not block. It returns false at once when the queue's Get reports nothing; otherwise
        /// the message handed back is removed from the queue and true is returned.
        /// </summary>
        public bool GetResponse(ref MachineMsg msg)
        {
            bool bStatus = false;
            if (m_Responses.Get(ref msg) > 0)
            {
                m_Responses.Remove(msg);
                bStatus = true;
            }
            return bStatus;
        }

        /// <summary>
        /// Last counters written to debug output; the areYouThere handler compares against it so
        /// that only changes are logged.
        /// </summary>
        private MachineAxes m_savedAxes = new MachineAxes();
        /// <summary>
        /// Serializes writes from SendLine and the areYouThere reply so that their characters never
        /// interleave on the stream.
        /// </summary>
        private Mutex writerMutex = new Mutex();
       
        /// <summary>
        /// Set by the constructor and cleared by Disconnect. RunClient's loop runs only while it is
        /// true.
        /// </summary>
        public bool isRunClientWorking;

        /// <summary>
        /// Runs on the reader thread for the life of the object. Each pass either connects or
        /// extracts at most one line and parses it, then sleeps 10 ms. An exception in a pass, from
        /// a refused connect to a parse error thrown inside ParseInput, is caught, marks the
        /// connection down and closes the streams, and the next pass reconnects.
        /// </summary>
        public void RunClient()
        {
            // Paired with DecrementalThread in the finally block, so the thread count is
            // decremented however this method exits.
            NCGUtility.IncremetalThread();
            Bugout.LogThread("[MySocket]RunClient");

            this.m_ReadLoopTimeOut = this.ReadCount;
            Bugout.WriteFile(DebugLevels.Debug2, "##### MySocket.RunClient Thread Started " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);
            this.bRunReader = true;
            try
            {
                this.bConnected = false;
                do
                {
                    try
                    {
                        // A new TcpClient is created on every attempt. If Connect throws, the
                        // catch below handles it and the next pass tries again after 10 ms.
                        if (!this.bConnected || this.m_ReadLoopTimeOut <= 0)  // Try to connect if we are not
                        {
                            this.client = null;
                            this.client = new TcpClient();
                            this.client.Connect(this.host, this.port);
                            this.output = this.client.GetStream();
                            if (this.output != null)
                            {
                                this.writer = new BinaryWriter(this.output);
                                this.reader = new BinaryReader(this.output);
                                this.bConnected = true;
                                this.m_ReadLoopTimeOut = this.ReadCount;
                            }
                        }
                        else  // We are connected so strip off the newlines
                        {
                            char[] seperator = { '\n', '\r' };
                            message = "";
                            bool bMessgeComplete = true;
                            int seperatorInReadBuffer = -1;
                            // Leading separators left from the previous line are stripped first.
                            // For a buffer "\r\nAB\nCD" pos ends at 2, the buffer becomes
                            // "AB\nCD", and the separator is found at 2.
                            if (this.m_readBuffer.Length > 0)
                            {
                                int pos = 0;
                                while (pos < this.m_readBuffer.Length && (m_readBuffer[pos] == '\n' || m_readBuffer[pos] == '\r'))
                                    pos++;
                                if (pos > 0 && pos < this.m_readBuffer.Length)
                                {
                                    this.m_readBuffer = this.m_readBuffer.Substring(pos);
                                }
                                else if (pos == this.m_readBuffer.Length)
                                {
                                    this.m_readBuffer = "";
                                }
                                // See if the read buffer already has a message in it
                                seperatorInReadBuffer = this.m_readBuffer.IndexOfAny(seperator);
                                // Index 0 cannot occur here, because leading separators were just
                                // removed. A value of -1 means no complete line is buffered.
                                if (seperatorInReadBuffer > 0)
                                {
                                    bMessgeComplete = false;
                                }
                            }
                            // The socket is read only when no complete line is already buffered.
                            // Buffered lines are therefore handled first, one per pass.
                            if (bMessgeComplete)
                            {
                                // Check to see how many bytes are ready to be read.
                                int CharToRead = this.client.Available;
                                if (CharToRead > 0)
                                {
                                    // Process the read bytes into a string
                                    char[] buffer = this.reader.ReadChars(CharToRead);
                                    this.m_ReadLoopTimeOut = this.ReadCount;

                                    this.m_readBuffer += new string(buffer);
                                    // Get rid of any extra <nl> <cr>
                                    int seperatorindex = 0;
                                    while (seperatorindex < this.m_readBuffer.Length && (m_readBuffer[seperatorindex] == '\n' || m_readBuffer[seperatorindex] == '\r'))
                                        seperatorindex++;
                                    if (seperatorindex > 0 && seperatorindex < this.m_readBuffer.Length)
                                    {
                                        this.m_readBuffer = this.m_readBuffer.Substring(seperatorindex);
                                    }
                                    else if (seperatorindex == this.m_readBuffer.Length)
                                    {
                                        this.m_readBuffer = "";
                                    }
                                    // See if the read buffer already has a message in it
                                    seperatorInReadBuffer = this.m_readBuffer.IndexOfAny(seperator);

                                }
                            }
                            // The separator stays at the front of m_readBuffer and is removed by
                            // the stripping step on the next pass. For "AB\nCD", message becomes
                            // "AB" and the buffer becomes "\nCD".
                            if (seperatorInReadBuffer > 0)
                            {
                                message = this.m_readBuffer.Substring(0, seperatorInReadBuffer);
                                string nextMessagePart = this.m_readBuffer.Substring(seperatorInReadBuffer + 0);
                                this.m_readBuffer = nextMessagePart;
                                bMessgeComplete = false;

                            }
                            if (message != null && message.Length > 0)
                            {
                                // The appended newline makes ParseInput take its complete-line
                                // branch and decode the message at once.
                                message = message + "\n";  // we have to do this to end the message

                                this.ParseInput(message);
                            }
                        }
                    }
                    catch (Exception readerException)
                    {

                        Bugout.CreateException(readerException);
                        Bugout.WriteException(readerException);
                        System.Console.WriteLine("Tcp Machine Read Exception: " + readerException.Message);
                        this.bConnected = false;
                        // The streams are closed so that the next pass builds a fresh client,
                        // stream, reader and writer.
                        if (writer != null) { writer.Close(); }
                        if (reader != null) { reader.Close(); }
                        if (output != null) { output.Close(); }
                    }
                    // Caps the loop at about one pass every 10 ms, so when lines are queued at
                    // most about 100 are handled per second.
                    Thread.Sleep(10);

                } while (this.bRunReader && this.isRunClientWorking && NCGUtility.ApplicationRunning);
                Bugout.WriteFile(DebugLevels.Debug2, "##### MySocket.RunClient Thread Is Ending " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);

                // Runs once the loop ends normally and leaves Connected false for callers.
                this.bConnected = false;
                if (writer != null) { writer.Close(); }
                if (reader != null) { reader.Close(); }
                if (output != null) { output.Close(); }

            }
            catch (Exception connException)
            {
                Console.WriteLine("TcpMachineClient Exception\n " + connException);
            }
            finally
            {
                NCGUtility.DecrementalThread();
            }
        }
        /// <summary>
        /// Text without a newline is only appended to m_RecvString to wait for more. Otherwise each
        /// newline-terminated piece, with anything already held in m_RecvString in front of it, is
        /// decoded as one MachineMsg. For "abc\n", index is 3, "abc" is decoded, and q_Pos moves to
        /// 4, which ends the loop.
        /// </summary>
        private void ParseInput(string s)
        {
            if (s.IndexOf("\n", 0) < 0)
            {
                this.m_RecvString += s;
            }
            else
            {
                this.m_ReadLoopTimeOut = this.ReadCount;
                IFormatProvider format = CultureInfo.InvariantCulture;

                int q_Pos = 0;
                while (q_Pos < s.Length)
                {
                    int index = s.IndexOf("\n", q_Pos);
                    if (index > q_Pos)
                    {
                        this.m_RecvString = this.m_RecvString + s.Substring(q_Pos, index - q_Pos);
                        MachineMsg msg = new MachineMsg();
                        // When Decode fails the text is dropped: nothing is stored or pulsed, and
                        // m_RecvString is cleared below.
                        if (msg.Decode(this.m_RecvString))
                        {
                            this.m_ResponseCnt = 0;
                            switch (msg.Command)
                            {
                                // These commands need no stored value, so nothing is cached,
                                // nothing is pulsed and nothing is queued.
                                case CommFunc.resetCnc:
                                case CommFunc.exitMonitor:
                                case CommFunc.updateWorkOffset:
                                case CommFunc.updateToolOffset:
                                case CommFunc.suspendMonitor:
                                case CommFunc.putlastop:
                                case CommFunc.changeSlaveStateVariableValue:
                                case CommFunc.setG68:
                                    break;
                                case CommFunc.areYouThere:  // Record the encoders
                                    {
                                        // No pulse is sent for this reply, so waiting getters are
                                        // not woken by it; GetCounters reads m_counters without
                                        // waiting.
                                        msg.DecodeAxes(ref this.m_counters);
                                        Bugout.WriteFile(DebugLevels.Debug2, "AreYouThere Decode [" + msg.m_Text + "] -> " + this.m_counters.AxesString);
                                        // The counters are written to debug output only when they
                                        // differ from the last logged set, and then become the new
                                        // saved set.
                                        if (!this.m_savedAxes.Equals(this.m_counters))
                                        {
                                            System.Diagnostics.Debug.WriteLine("<<[{0}] {1}", msg.Command, this.m_counters.AxesString);
                                            this.m_counters.CopyTo(ref this.m_savedAxes);
                                        }
                                        // Answers areYouThere by sending the same command back
                                        // with its text cleared. This write takes writerMutex, as
                                        // SendLine does, so the two never interleave. If the
                                        // mutex is not free within 100 ms, the reply is skipped.
                                        msg.Text = "";
                                        if (!writerMutex.WaitOne(100, false))
                                        { break;}
                                        try { this.writer.Write(msg.Encode().ToCharArray()); }
                                        finally { writerMutex.ReleaseMutex(); }
                                        break;
                                    }
                                case CommFunc.disconnectServer:
                                    {
                                        // Called on the reader thread itself. It clears the loop
                                        // flags, so the current pass finishes and the loop then
                                        // ends.
                                        this.Disconnect();
                                        break;
                                    }
                                case CommFunc.getWorkOffset:
                                    {
                                        lock (lockObject)
                                        {
                                            string description = "";
                                            double[] dData = new double[9];
                                            // Of the nine decoded values, entries 0 to 2 go to X,
                                            // Y and Z and entries 6 to 8 go to A, B and C. Entries
                                            // 3 to 5 are not copied.
                                            msg.DecodeWorkOffset(ref description, ref dData);
                                            m_workoffset.X = dData[0];
                                            m_workoffset.Y = dData[1];
                                            m_workoffset.Z = dData[2];
                                            m_workoffset.A = dData[6];
                                            m_workoffset.B = dData[7];
                                            m_workoffset.C = dData[8];
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.toolOffset:
                                    {
                                        string[] toolOffsetLine = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // Only the raw text is stored here; it is split when a
                                            // getter asks for it.
                                            m_toolOffset = msg.Text;
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.getPosition:
                                    {
                                        lock (lockObject)
                                        {
                                            msg.DecodeAxes(ref this.m_position);
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.getCommandStatus:
                                    {
                                        lock (lockObject)
                                        {

                                            bool bSuccess;
                                            string[] statusline = msg.Text.Split(' ');
                                            if (statusline.Length > 0)
                                            {
                                                
                                                int status = NCConvert.StringToInt(statusline[0], out bSuccess);        // Read and store the status
                                                // Status 0 maps to idle, 1 or 2 to Running, and any
                                                // other value, including a failed parse, to idle.
                                                // For example, "2 ..." gives Running.
                                                if (status == 0)
                                                    m_MachineState = eMachineState.idle;
                                                else if (status == 1 || status == 2)
                                                    m_MachineState = eMachineState.Running;
                                                else
                                                    m_MachineState = eMachineState.idle;
                                                Monitor.Pulse(lockObject);
                                            }
                                        }
                                        break;
                                    }
                                case CommFunc.getLastOp:
                                    {
                                        bool bSuccess;
                                        string[] lastOpLine = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // The first field is an error code. The value in the
                                            // second field is kept only when that code is
                                            // ErrorCode.ok, and -1 is stored otherwise.
                                            if (NCConvert.StringToInt(lastOpLine[0], out bSuccess) == (int)ErrorCode.ok)
                                                m_lastop = NCConvert.StringToInt(lastOpLine[1], out bSuccess);
                                            else
                                                m_lastop = -1;
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.getOpcodei:
                                    {
                                        bool bSuccess;
                                        string[] opcodeline = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // Follows the same rule as getLastOp: an ok code
                                            // followed by 12 stores 12, and any other code stores
                                            // -1.
                                            if (NCConvert.StringToInt(opcodeline[0], out bSuccess) == (int)ErrorCode.ok)
                                                m_opcode = NCConvert.StringToInt(opcodeline[1], out bSuccess);
                                            else
                                                m_opcode = -1;
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.status:
                                    {
                                        bool bSuccess;
                                        string[] statusline = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // An ok code stores the second field in m_status; any
                                            // other code stores -1, which GetStatus then returns
                                            // as a successful read.
                                            if (NCConvert.StringToInt(statusline[0], out bSuccess) == (int)ErrorCode.ok)        // Read and store the status
                                                m_status = NCConvert.StringToInt(statusline[1], out bSuccess);
                                            else
                                                m_status = -1;
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.inchMMStatus:
                                    {
                                        bool bSuccess;
                                        string[] unitline = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // Only the first field is used, and bSuccess is not
                                            // checked, so whatever StringToInt returns is stored.
                                            m_unit = NCConvert.StringToInt(unitline[0], out bSuccess);
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.getCurrentTool:
                                    {
                                        bool bSuccess;
                                        string[] toolOffsetLine = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            this.m_toolPocket = NCConvert.StringToInt(toolOffsetLine[0], out bSuccess);
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.checkExecuteProgramForSlaveMode:
                                    {
                                        string[] slaveStateProgramNameLine = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // Only the first space-separated field is kept, so a
                                            // name that contains spaces is cut at its first space.
                                            this.m_programName = slaveStateProgramNameLine[0].Trim();
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.getMonitorRunningStatus:
                                    {
                                        string[] monitorRunningLine = msg.Text.Split(' ');
                                        lock (lockObject)
                                        {
                                            // 0 means not running and any other number means
                                            // running. A non-numeric field makes int.Parse throw,
                                            // and RunClient's catch then drops the connection.
                                            if (int.Parse(monitorRunningLine[0]) == 0)
                                                this.m_isMonitorRunning = false;
                                            else
                                                this.m_isMonitorRunning = true;
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.machineSpindle:
                                    {
                                        bool bSuccess;
                                        string[] fieldsLine = msg.Text.Split(' ');
                                        if (fieldsLine.Length == 0)
                                            break;

                                        lock (lockObject)
                                        {
                                            // The integer is cast to eSpindleType without being
                                            // checked against the enum's members.
                                            this.m_spindleType = (eSpindleType)NCConvert.StringToInt(fieldsLine[0], out bSuccess);
                                            Monitor.Pulse(lockObject);
                                        }
                                        break;
                                    }
                                case CommFunc.readVariable:
                                    {
                                        bool bSuccess;
                                        ErrorCode errorCode = ErrorCode.ok;
                                        char[] seperators = {' '};
                                        string[] variableLine = msg.Text.Split(seperators);
                                        errorCode = (ErrorCode)NCConvert.StringToInt(variableLine[0], out bSuccess);
                                        // A failed read or an error code stores nothing and
                                        // wakes no waiter, so GetMacroVarible times out.
                                        if (!bSuccess || errorCode != ErrorCode.ok)
                                            break;
                                        // Field 1 is the variable index and field 2 the value,
                                        // read with the invariant culture; an ok code followed by
                                        // "100 1.5" maps index 100 to 1.5. A bad field makes
                                        // Convert throw, and RunClient's catch then drops the
                                        // connection.
                                        int variableIndex = Convert.ToInt32(variableLine[1]);
                                        m_ReadVariable = Convert.ToDouble(variableLine[2], format);
                                        if (this._variableMap.ContainsKey(variableIndex))
                                        {
                                            this._variableMap[variableIndex] = m_ReadVariable;
                                        }
                                        else
                                        {
                                            this._variableMap.Add(variableIndex, m_ReadVariable);
                                        }
                                        lock (lockObject) { Monitor.Pulse(lockObject); }
                                        break;
                                    }

                                default:
                                    {
                                        // Any command not handled above is queued for callers to
                                        // collect through GetResponse.
                                        this.m_Responses.Add(msg);
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            if (this.m_ResponseCnt > connectedTimeOut)
                            { this.m_ResponseCnt = 0; }
                        }
                        // Cleared after each newline-terminated piece, whether or not it decoded,
                        // so the next piece starts from empty.
                        this.m_RecvString = "";
                        index = index + 1;
                        q_Pos = index;
                    }
                    else
                    {
                        // Reached when no newline follows q_Pos, or one sits exactly at q_Pos. The
                        // rest of s is kept in m_RecvString for the next call, and the loop ends.
                        index = s.Length;
                        this.m_RecvString = this.m_RecvString + s.Substring(q_Pos, index - q_Pos);
                        q_Pos = index;
                    }
                }
            }
        }
        /// <summary>
        /// Waits up to m_waitTime. On success spindle takes the type from the last machineSpindle
        /// reply; on timeout it is unchanged.
        /// </summary>
        public bool GetMachineSpindle(ref eSpindleType spindle)
        {
            bool bSucess = false;
            lock (lockObject)
            {
                bSucess = Monitor.Wait(lockObject, m_waitTime);
                if (bSucess)
                {
                    spindle = m_spindleType;
                }
            }
            return bSucess;
        }

        /// <summary>
        /// Waits up to m_waitTime. On success state takes the value set by the last
        /// getCommandStatus reply, which starts as idle.
        /// </summary>
        public bool GetMachineState(ref eMachineState state)
        {
            bool IsMonitorOn = false;
            lock (lockObject)
            {
                IsMonitorOn = Monitor.Wait(lockObject, m_waitTime);
                if (IsMonitorOn)
                { state = m_MachineState; }
            }
            return IsMonitorOn;
        }

        /// <summary>
        /// Waits like the other getters and then reads the map. An index with no stored value
        /// yields 0.0, but true is still returned. The value is the latest stored for that index,
        /// which may come from an earlier reply.
        /// </summary>
        public bool GetMacroVarible(int index, ref double value)
        {
            bool bSucess = false;
            lock (lockObject)
            {
                bSucess = Monitor.Wait(lockObject, m_waitTime);
                if (bSucess)
                {
                    if (this._variableMap.ContainsKey(index))
                    {
                        value = this._variableMap[index];
                    }
                    else
                    {
                        value = 0.0;
                    }
                }
            }
            return bSucess;
        }
    }
}
