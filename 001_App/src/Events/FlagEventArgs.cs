/*
 * Event data carrying one mutable boolean that handlers read with GetValue and may change with
 * SetValue.
 */
using System;

namespace Events
{
    public class FlagEventArgs : EventArgs
    {
        private bool value;

        public FlagEventArgs(bool value)
        {
            this.value = value;
        }

        public bool GetValue()
        {
            return value;
        }

        public void SetValue(bool value)
        {
            this.value = value;
        }
    }
}
