/*
 * Carries the typed value from JSChangeCallback to the OnChangeCallback subscribers of
 * RenriraAutoComplete.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace AlreMex
{
    public class AutoCompleteChangeEventArgs<T>: EventArgs
    {
        public T Value { get; set; }

        public AutoCompleteChangeEventArgs(T val)
        {
            Value = val;
        }
    }
}
