/*
 * Pairs an event name with an untyped payload, both set by the constructor yet still publicly
 * writable.
 */
using System;
using System.Text.Json;

namespace MapBox.Blazor.Models;

public class CustomEventArgs : EventArgs
{
    public CustomEventArgs(string @event, object data)
    {
        Event = @event;
        Data = data;
    }

    public string Event { get; set; }
    public object Data { get; set; }
}
