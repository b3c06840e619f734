/*
 * Plain data holders: app-launcher entries with their icons, and the filter text and value pair
 * that RenriraAutoComplete passes to FilterFunc.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace AlreMex
{
    public class AppLauncherAppIcon
    {
        public string Uri { get; set; }
        public string Color { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
    }
}

namespace AlreMex
{
    public class AppLauncherOption
    {
        public string Label { get; set; }
        public string Uri { get; set; }
        public int? Priority { get; set; }
        public string HelpText { get; set; }
        public AppLauncherAppIcon Icon { get; set; }
        public string Target { get; set; }

        public string IconURI { get; set; }
    }
}

namespace AlreMex
{
    /// <summary>
    /// Built by JSFilter from what JS sends, namely the typed filter text and the control's current
    /// value, which is kept as object.
    /// </summary>
    public class AutoCompleteFilterData
    {
        public string FilterText { get; set; }
        public object Value { get; set; }

        public AutoCompleteFilterData(string filterText, object val)
        {
            FilterText = filterText;
            Value = val;
        }
    }
}
