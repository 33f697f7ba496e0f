/*
 * Tracks the current work offset name, raising StateUpdated when it changes until
 * StatusAcknowledged clears it.
 */
namespace Utilities.MachineObject
{
    public class CNCWorkoffset
    {
        /// <summary>
        /// Starts empty, so assigning an empty string raises nothing.
        /// </summary>
        private string _CurrentWorkoffset = string.Empty;
        private bool _stateUpdated = false;
        public bool StateUpdated { get { return _stateUpdated; } }
        public string CurrentWorkoffset
        {
            get { return _CurrentWorkoffset; }
            set
            {
                if (value!= _CurrentWorkoffset)
                {
                    _CurrentWorkoffset = value;
                    _stateUpdated = true;
                }
            }
        }

        public void StatusAcknowledged()
        {
            _stateUpdated = false;
        }

        /// <summary>
        /// The copy's flag starts set whenever the offset is not empty.
        /// </summary>
        public CNCWorkoffset Clone()
        {
            CNCWorkoffset R = new CNCWorkoffset();
            R.CurrentWorkoffset = this.CurrentWorkoffset;
            return R;
        }
    }
}
