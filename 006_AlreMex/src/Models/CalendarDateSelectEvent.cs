/*
 * Holds a calendar date and whether that date ended up selected.
 */
using System;

namespace AlreMex
{
    public class CalendarDateSelectEvent
    {
        public DateTime Date { get; set; }
        public bool IsSelected { get; set; }
    }
}
