// Part of the stand-in for the Okuma THINC API assemblies (which cannot be had here): the plain
// in-memory state of one control that the stand-in API classes read and write, so a value written
// through one object can be read back through another.
using System;
using System.Collections.Generic;

namespace Okuma
{
    /// <summary>
    /// State of one simulated control: common variables, axis positions, zero offsets, tool
    /// offsets, the current tool, the selected program and the I/O bits.
    /// </summary>
    internal class NCMemory
    {
        /// <summary>
        /// The control the machining-centre APIs work on.
        /// </summary>
        public static readonly NCMemory MachiningCenter = new NCMemory();

        /// <summary>
        /// The control the lathe APIs work on.
        /// </summary>
        public static readonly NCMemory Lathe = new NCMemory();

        private static readonly Dictionary<string, NCMemory> s_remote = new Dictionary<string, NCMemory>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The control at a remote address.
        /// </summary>
        public static NCMemory Remote(string address)
        {
            lock (s_remote)
            {
                NCMemory mem;
                if (!s_remote.TryGetValue(address ?? string.Empty, out mem))
                {
                    mem = new NCMemory();
                    s_remote[address ?? string.Empty] = mem;
                }
                return mem;
            }
        }

        public readonly Dictionary<int, double> Variables = new Dictionary<int, double>();
        public readonly Dictionary<int, double> Positions = new Dictionary<int, double>();
        public readonly Dictionary<Tuple<int, int>, double> ZeroOffsets = new Dictionary<Tuple<int, int>, double>();
        public readonly Dictionary<Tuple<string, int>, double> ToolOffsets = new Dictionary<Tuple<string, int>, double>();
        public readonly Dictionary<Tuple<int, int, int>, bool> Bits = new Dictionary<Tuple<int, int, int>, bool>();
        public int CurrentTool = 1;
        public int CurrentZeroOffset = 1;
        public int MaxTools = 200;
        public int MaxZeroOffsets = 100;
        public int UnitSystem = 0;
        public string SerialNumber = "0";
        public string MainProgramFile = string.Empty;
        public string SubProgramFile = string.Empty;
        public string ProgramName = string.Empty;
        public string ExecuteBlock = string.Empty;
        public bool Initialized = false;

        public double Get<TKey>(Dictionary<TKey, double> table, TKey key)
        {
            lock (this)
            {
                double value;
                return table.TryGetValue(key, out value) ? value : 0.0;
            }
        }

        public void Set<TKey>(Dictionary<TKey, double> table, TKey key, double value)
        {
            lock (this)
            {
                table[key] = value;
            }
        }

        /// <summary>
        /// Selects a main program: it becomes the active program, and its name the block that executes.
        /// </summary>
        public void SelectMainProgram(string mainFile, string subFile, string program)
        {
            lock (this)
            {
                MainProgramFile = mainFile ?? string.Empty;
                SubProgramFile = subFile ?? string.Empty;
                ProgramName = program ?? string.Empty;
                ExecuteBlock = ProgramName;
            }
        }
    }
}
