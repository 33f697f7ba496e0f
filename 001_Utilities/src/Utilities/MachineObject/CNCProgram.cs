/*
 * Holds the main and running program names and flags any change. A setter raises StateUpdated only
 * when the new value differs, and a consumer polls the flag and calls StatusAcknowledged to clear
 * it.
 */
namespace Utilities.MachineObject
{
    public class CNCProgram
    {
        private bool _stateUpdated = false;
        private string _MainProgram;
        private string _RunningProgram;

        public bool StateUpdated { get { return _stateUpdated; } }
        public string MainProgram
        {
            get { return _MainProgram; }
            set
            {
                if (value != _MainProgram)
                {
                    _MainProgram = value;
                    _stateUpdated = true;
                }
            }
        }
        public string RunningProgram
        {
            get { return _RunningProgram; }
            set
            {
                if (value != _RunningProgram)
                {
                    _RunningProgram = value;
                    _stateUpdated = true;
                }
            }
        }

        public void StatusAcknowledged()
        {
            _stateUpdated = false;
        }

        /// <summary>
        /// The copy goes through the setters, so it starts with StateUpdated set whenever either
        /// name is non-null.
        /// </summary>
        public CNCProgram Clone()
        {
            CNCProgram R = new CNCProgram();
            R.MainProgram = this.MainProgram;
            R.RunningProgram = this.RunningProgram;
            return R;
        }
    }
}
