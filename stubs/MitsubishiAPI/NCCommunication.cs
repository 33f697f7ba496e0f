// Stand-in for the Mitsubishi NC communication API object (the vendor's NC data-access library,
// which cannot be had here). Only the members the project's Mitsubishi driver calls are present.
// It keeps plain in-memory state: the open connection, files written to the NC, the axis names,
// the current tool and the tool offsets, so a value written can be read back.
using System;
using System.Collections.Generic;

namespace MitsubishiAPI
{
    /// <summary>
    /// One NC connection: files, axis names, tools and tool offsets of the control.
    /// </summary>
    public class NCCommunication
    {
        #region Fields
        private bool m_open = false;
        private string m_openFile = null;
        private readonly Dictionary<string, string> m_files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_axisNames = new List<string> { "X", "Y", "Z" };
        private readonly Dictionary<int, double> m_toolOffsets = new Dictionary<int, double>();
        private int m_currentTool = 0;
        private readonly Dictionary<int, double> m_variables = new Dictionary<int, double>();
        private readonly double[] m_positions = new double[16];
        private readonly Dictionary<long, double> m_workOffsets = new Dictionary<long, double>();
        private int m_activeWorkOffset = 1;
        private string m_program = string.Empty;
        private bool m_running = false;
        private bool m_inch = false;
        #endregion

        /// <summary>
        /// Opens the connection to the control.
        /// </summary>
        public bool Open(string host, int port)
        {
            m_open = !string.IsNullOrEmpty(host);
            return m_open;
        }

        /// <summary>
        /// Closes the connection and any open file.
        /// </summary>
        public bool Close()
        {
            CloseFile();
            m_open = false;
            return true;
        }

        /// <summary>
        /// Closes the file opened on the NC, if any.
        /// </summary>
        public void CloseFile()
        {
            m_openFile = null;
        }

        /// <summary>
        /// Copies a local file to the NC path.
        /// </summary>
        public bool WriteFile(string file, string ncPath)
        {
            if (!System.IO.File.Exists(file))
                return false;
            m_openFile = ncPath;
            m_files[ncPath] = System.IO.File.ReadAllText(file);
            CloseFile();
            return true;
        }

        /// <summary>
        /// Name of the axis with the 1-based number axis.
        /// </summary>
        public bool GetAxisName(int axis, ref string name)
        {
            if (axis < 1 || axis > m_axisNames.Count)
                return false;
            name = m_axisNames[axis - 1];
            return true;
        }

        /// <summary>
        /// Resets the control: no program runs afterwards.
        /// </summary>
        public bool Reset()
        {
            m_openFile = null;
            return m_open;
        }

        public bool GetCurrentTool(ref int tool)
        {
            tool = m_currentTool;
            return m_open;
        }

        public bool GetToolOffset(int number, ref double value)
        {
            if (!m_open)
                return false;
            m_toolOffsets.TryGetValue(number, out value);
            return true;
        }

        public bool SetToolOffset(int number, double value)
        {
            if (!m_open)
                return false;
            m_toolOffsets[number] = value;
            return true;
        }

        /// <summary>
        /// Number of NC axes of the control.
        /// </summary>
        public int GetAxisCount()
        {
            return m_axisNames.Count;
        }

        public bool GetUnit(ref bool inch)
        {
            inch = m_inch;
            return m_open;
        }

        /// <summary>
        /// Machine position of the axis with the 1-based number axis.
        /// </summary>
        public bool GetPosition(int axis, ref double value)
        {
            if (!m_open || axis < 1 || axis > m_positions.Length)
                return false;
            value = m_positions[axis - 1];
            return true;
        }

        public bool ReadVariable(int number, ref double value)
        {
            if (!m_open)
                return false;
            m_variables.TryGetValue(number, out value);
            return true;
        }

        public bool WriteVariable(int number, double value)
        {
            if (!m_open)
                return false;
            m_variables[number] = value;
            return true;
        }

        /// <summary>
        /// Value of a work offset (1 = G54 ...) on the axis with the 1-based number axis.
        /// </summary>
        public bool GetWorkOffset(int number, int axis, ref double value)
        {
            if (!m_open)
                return false;
            m_workOffsets.TryGetValue(((long)number << 16) + axis, out value);
            return true;
        }

        public bool SetWorkOffset(int number, int axis, double value)
        {
            if (!m_open)
                return false;
            m_workOffsets[((long)number << 16) + axis] = value;
            return true;
        }

        public bool GetActiveWorkOffset(ref int number)
        {
            number = m_activeWorkOffset;
            return m_open;
        }

        /// <summary>
        /// The selected program and whether it runs.
        /// </summary>
        public bool GetProgram(ref string program, ref bool running)
        {
            program = m_program;
            running = m_running;
            return m_open;
        }
    }
}
