using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    /// <summary>
    /// Blazor wrapper for the renrira-calendar element. Selection is driven through
    /// window.alreMexInterop.renriraCalendar functions, keyed by Identifier.
    /// </summary>
    public class RenriraCalendar : RenriraComponentBase, IAsyncDisposable
    {
        private DotNetObjectReference<RenriraCalendar>? dotnetObjectReference;
        
        /// <summary>
        /// Sets the default month.
        /// </summary>
        /// <remarks>
        /// Valid values are 1 - 12
        /// </remarks>
        [Parameter]
        public int Month { get; set; } = DateTime.Now.Month;
        
        /// <summary>
        /// Sets the default year.
        /// </summary>
        [Parameter]
        public int Year { get; set; } = DateTime.Now.Year;

        /// <summary>
        /// Indicates whether today's date should be displayed in a selected state. 
        /// </summary>
        [Parameter]
        public bool ShowToday { get; set; } = true;

        /// <summary>
        /// Configures whether a user can select multiple dates at the same time
        /// </summary>
        [Parameter]
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Configures the calendar's minimum year (inclusive)
        /// </summary>
        [Parameter]
        public int MinYear { get; set; } = DateTime.Now.Year - 50;
        
        /// <summary>
        /// Configures the calendar's maximum year (inclusive)
        /// </summary>
        [Parameter]
        public int MaxYear { get; set; } = DateTime.Now.Year + 50;
        
        /// <summary>
        /// Configures the calendar's minimum date (exclusive)
        /// </summary>
        [Parameter]
        public DateTime? MinDate { get; set; }
        
        /// <summary>
        /// Configures the calendar's maximum date (exclusive)
        /// </summary>
        [Parameter]
        public DateTime? MaxDate { get; set; }

        /// <summary>
        /// Disables user input on focus
        /// </summary>
        [Parameter]
        public bool PreventFocus { get; set; }
        
        /// <summary>
        /// Sets the calendar's auto-switch option
        /// </summary>
        [Parameter]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Allows customization of the date select behavior. Returning false will prevent the calendar from updating the select state.
        /// </summary>
        [Parameter]
        public Func<CalendarDateSelectEvent, Task<bool>>? DateSelectFunc { get; set; }


        /// <summary>
        /// Invoked when a selection changes
        /// </summary>
        [Parameter]
        public EventCallback<CalendarDateSelectEvent> DateSelectCallback { get; set; }

        /// <summary>
        /// Default slotted content
        /// </summary>
        [Parameter] 
        public RenderFragment? ChildContent { get; set; }
        
        [Inject] 
        private IJSRuntime JSRuntime { get; set; } = null!;
        
        protected override void OnInitialized()
        {
            // Created once so that JS can call JSDateSelect and JSSelectCallback. It is disposed
            // in DisposeAsync.
            this.dotnetObjectReference = DotNetObjectReference.Create(this);
        }
        
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Registered only after the first render, because the element with this Identifier
                // must exist in the DOM first.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.addCallback", Identifier, this.dotnetObjectReference);
            }
        }

        /// <summary>
        /// Selects a specific date
        /// </summary>
        /// <param name="date">The date to select</param>
        public async ValueTask SelectDateAsync(DateTime date)
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.selectDate", Identifier, date);
        }

        /// <summary>
        /// Removes a selected item from the Calendar
        /// </summary>
        /// <param name="date">The date to remove</param>
        public async ValueTask RemoveDateAsync(DateTime date)
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.removeDate", Identifier, date);
        }

        /// <summary>
        /// Toggles the date from active to inactive or inactive to active
        /// <param name="date">The date to toggle</param>
        /// </summary>
        public async ValueTask ToggleDateAsync(DateTime date)
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.toggleDate", Identifier, date);
        }

        /// <summary>
        /// Force a layout operation on Calendar subcomponents
        /// </summary>
        public async ValueTask LayoutAsync()
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.layout", Identifier);
        }

        /// <summary>
        /// Executes user actions based on key command from RenriraDatePicker
        /// </summary>
        /// <param name="key">key command from Datepicker</param>
        public async ValueTask HandleKeyAsync(string key)
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.handleKey", Identifier, key);
        }
        
        [JSInvokable]
        public async ValueTask<bool> JSDateSelect(CalendarDateSelectEvent @event)
        {
            // With no DateSelectFunc every selection is allowed. Otherwise its result decides
            // whether the calendar updates its select state.
            return DateSelectFunc == null || await DateSelectFunc.Invoke(@event);
        }
        
        [JSInvokable]
        public async void JSSelectCallback(CalendarDateSelectEvent @event)
        {
            // Nothing is returned to JS; the selection is only forwarded to DateSelectCallback.
            await DateSelectCallback.InvokeAsync(@event);
        }
        
        public async ValueTask DisposeAsync()
        {
            try
            {
                // Removing the callback can throw when no JS runtime is available. That is ignored
                // so the .NET reference below is still disposed.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraCalendar.removeCallback", Identifier);
            }
            catch (Exception)
            {
                //ignore
            }

            dotnetObjectReference?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so that the renderer can match elements between
            // renders. Keep each one constant for its call.
            builder.OpenElement(0, "renrira-calendar");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // Splatted attributes can override the id, class and style set above. They are
            // themselves overridden by the calendar settings that follow, since the later
            // attribute wins.
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "month", Month);
            builder.AddAttribute(6, "year", Year);
            // For bool values, true renders the attribute with no value and false leaves it out.
            builder.AddAttribute(7, "show-today", ShowToday);
            builder.AddAttribute(8, "multiselect", MultiSelect);
            builder.AddAttribute(9, "min-year", MinYear);
            builder.AddAttribute(10, "max-year", MaxYear);
            // A null MinDate or MaxDate leaves the attribute out entirely.
            builder.AddAttribute(11, "min-date", MinDate);
            builder.AddAttribute(12, "max-date", MaxDate);
            builder.AddAttribute(13, "prevent-focus", PreventFocus);
            builder.AddAttribute(14, "auto-switch", AutoSwitch);
            builder.AddMarkupContent(15, "\n    ");
            builder.AddContent(16, ChildContent);
            builder.AddMarkupContent(17, "\n");
            builder.CloseElement();
        }
    }
}
