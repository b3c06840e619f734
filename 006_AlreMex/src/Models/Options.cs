/*
 * Data shapes for menus, selectable options, option groups and stepper steps; the nullable bools
 * let a flag stay unset instead of false.
 */
using System.Collections.Generic;

namespace AlreMex
{
    public class MenuOption<T>
    {
        public T Value { get; set; }
        public bool? Divider { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool? Disabled { get; set; }
        public bool? Selected { get; set; }
    }

    /// <summary>
    /// The element type that FilterFunc returns and that AppendOptionsAsync sends to JS in
    /// RenriraAutoComplete.
    /// </summary>
    public class Option<T>
    {
        public T Value { get; set; }
        public string Label { get; set; }
        public bool? Disabled { get; set; }
    }

    public class OptionGroup<T>
    {
        public string Text { get; set; }
        /// <summary>
        /// Starts as an empty list, so options can be added to a new group without a null check.
        /// </summary>
        public IList<Option<T>> Options { get; set; } = new List<Option<T>>();
    }

    public class StepConfiguration
    {
        public string Label { get; set; }
        public string OptionalLabel { get; set; }
        public bool? Editable { get; set; }
        public bool? Completed { get; set; }
        public bool? Error { get; set; }
    }
}
