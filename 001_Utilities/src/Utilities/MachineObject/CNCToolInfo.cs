/*
 * Tracks the tool in the spindle and its pocket number, raising StateUpdated on any change until
 * StatusAcknowledged clears it.
 */
using Utilities.ToolData;

namespace Utilities.MachineObject
{
    public class CNCToolInfo
    {
        private ToolTable _tooltable;
        private bool _stateUpdated = false;
        private string _CurrentToolID = string.Empty;
        public CNCToolInfo()
        {
            _tooltable = new ToolTable();
        }
        public bool StateUpdated { get { return _stateUpdated; } }

        /// <summary>
        /// The getter hands out the held table itself, so edits made through it bypass the flag.
        /// The setter keeps its own table and lets SetToolTable report a change. It only ever
        /// raises the flag and never clears it.
        /// </summary>
        public ToolTable ToolinSpindle
        {
            get { return _tooltable; }
            set
            {
                if (_tooltable == null)
                {
                    _tooltable = new ToolTable();
                }
                bool updated = false;
                _tooltable.SetToolTable(value, out updated);
                if (updated) _stateUpdated = updated;
            }
        }
        public string PocketNo
        {
            get { return _CurrentToolID; }
            set
            {
                if (value != _CurrentToolID)
                {
                    _CurrentToolID = value;
                    _stateUpdated = true;
                }
            }
        }

        public void StatusAcknowledged()
        {
            _stateUpdated = false;
        }

        /// <summary>
        /// The new instance receives this table through its setter, so it holds its own ToolTable
        /// object rather than this one.
        /// </summary>
        public CNCToolInfo Clone()
        {
            CNCToolInfo R = new CNCToolInfo();
            R.ToolinSpindle = this.ToolinSpindle;
            R.PocketNo = this.PocketNo;
            return R;
        }
    }
}
