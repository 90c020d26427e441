using System;

namespace App.Events
{
    /// <summary>
    /// Event data carrying one on/off state, such as the main window's selection mode.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        private readonly bool state;

        public StateEventArgs(bool state)
        {
            this.state = state;
        }

        public bool GetState()
        {
            return state;
        }
    }
}
