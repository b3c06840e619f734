/*
 * Event argument types for button toggles, typed select values and stepper steps. The constructors
 * are internal and the setters private, so only this assembly creates them, and code outside it
 * can only read them.
 */
using System;

namespace AlreMex
{
    public class ButtonToggleSelectEventArgs : EventArgs
    {
        public string Value { get; private set; }
        public bool Selected { get; private set; }

        internal ButtonToggleSelectEventArgs(string value, bool selected)
        {
            Value = value;
            Selected = selected;
        }
    }

    public class SelectValueEventArgs<T> : EventArgs
    {
        public T Value { get; private set; }

        internal SelectValueEventArgs(T value)
        {
            Value = value;
        }
    }

    public class StepSelectedEventArgs : EventArgs
    {
        public int Selected { get; private set; }

        internal StepSelectedEventArgs(int selected)
        {
            Selected = selected;
        }
    }
}
