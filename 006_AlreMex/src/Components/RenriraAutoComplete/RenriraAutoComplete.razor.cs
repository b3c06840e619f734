/*
 * Renders a renrira-autocomplete element from the parameters and links it to JavaScript through
 * window.alreMexInterop.renriraAutoComplete, keyed by Identifier. A DotNetObjectReference is
 * created in OnInitialized and handed to JS after the first render. JS then calls back into the
 * JSInvokable methods: JSFilter fetches options through FilterFunc, and the others raise the
 * change, select and scrolled callbacks. OpenDropdownAsync, CloseDropdownAsync and
 * AppendOptionsAsync drive the element from .NET. DisposeAsync unregisters with JS before it
 * releases the reference.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace AlreMex.Components
{
    public class RenriraAutoComplete<T> : RenriraComponentBase, IAsyncDisposable { 
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public bool AllowUnmatched { get; set; }

        [Parameter]
        public int Debounce { get; set; } = 500;

        [Parameter]
        public bool FilterOnFocus { get; set; } = true;

        [Parameter]
        public bool HighlightFirst { get; set; } = true;

        [Parameter]
        public AutoCompleteMode Mode { get; set; }

        [Parameter]
        public bool Multiple { get; set; }

        [Parameter]
        public bool ObserveScroll { get; set; }

        [Parameter]
        public int ObserveScrollThreshold { get; set; }

        [Parameter]
        public int OptionLimit { get; set; }

        [Parameter]
        public string PopupTarget { get; set; } = String.Empty;

        [Parameter]
        public string[] PopupClasses { get; set; } = { };

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public Func<AutoCompleteFilterData, Task<List<Option<T>>>> FilterFunc { get; set; }

        [Parameter]
        public EventCallback<AutoCompleteChangeEventArgs<T>> OnChangeCallback { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnSelectCallback { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnScrolledCallback { get; set; }

        /// <summary>
        /// Created once per instance and used for both registration and disposal; JS holds it to
        /// reach the JSInvokable methods.
        /// </summary>
        DotNetObjectReference<RenriraAutoComplete<T>> dotNetObjectReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-autocomplete");
            builder.AddAttribute(1, "id", Identifier);
            // Bool attributes render by name when true and are left out when false, so a false
            // setting shows up as an absent attribute.
            builder.AddAttribute(2, "allow-unmatched", AllowUnmatched);
            builder.AddAttribute(3, "debounce", Debounce);
            builder.AddAttribute(4, "filter-on-focus", FilterOnFocus);
            builder.AddAttribute(5, "highlight-first", HighlightFirst);
            // Mode is sent as its Description text, or as its member name if it has none.
            builder.AddAttribute(6, "mode", Mode.ToDescString());
            builder.AddAttribute(7, "multiple", Multiple);
            builder.AddAttribute(8, "observe-scroll", ObserveScroll);
            builder.AddAttribute(9, "observe-scroll-threshold", ObserveScrollThreshold);
            builder.AddAttribute(10, "option-limit", OptionLimit);
            builder.AddAttribute(11, "popup-target", PopupTarget);
            // Joins class names with spaces, so { "a", "b" } becomes "a b"; a null array yields
            // null, which leaves the attribute out.
            builder.AddAttribute(12, "popup-classes", PopupClasses is null ? null : string.Join(" ", PopupClasses));
            builder.AddAttribute(13, "value", Value);
            builder.AddAttribute(14, "style", Style);
            builder.AddAttribute(15, "class", Class);
            // Added last, so an entry with the same name as any attribute above replaces it.
            builder.AddMultipleAttributes(16, Attributes);
            builder.AddMarkupContent(17, "\n    ");
            builder.AddContent(18, ChildContent);
            builder.AddMarkupContent(19, "\n");
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Callbacks are registered only on the first render, when the element with this
            // Identifier exists in the DOM, so JS receives the reference once.
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraAutoComplete.addCallbacks", dotNetObjectReference, Identifier);
            }
        }

        public async ValueTask OpenDropdownAsync()
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraAutoComplete.openDropdown", Identifier);
        }

        public async ValueTask CloseDropdownAsync()
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraAutoComplete.closeDropdown", Identifier);
        }

        public async ValueTask AppendOptionsAsync(List<Option<T>> options)
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraAutoComplete.appendOptions", Identifier, options);
        }

        [JSInvokable]
        public async ValueTask<List<Option<T>>> JSFilter(string filterText, object val)
        {
            return await FilterFunc(new AutoCompleteFilterData(filterText, val));
        }

        [JSInvokable]
        public async void JSChangeCallback(T val)
        {
            await OnChangeCallback.InvokeAsync(new AutoCompleteChangeEventArgs<T>(val));
        }

        [JSInvokable]
        public async void JSSelectCallback()
        {
            await OnSelectCallback.InvokeAsync(new EventArgs());
        }

        [JSInvokable]
        public async void JSScrolledCallback()
        {
            await OnScrolledCallback.InvokeAsync(new EventArgs());
        }

        public async ValueTask DisposeAsync()
        {
            // An InvalidOperationException from the interop call is ignored, since JS interop
            // throws it when it cannot run, for example during prerendering; the reference is
            // still disposed afterwards.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraAutoComplete.removeCallbacks", Identifier);
            }
            catch (InvalidOperationException)
            {
                // ignored
            }

            dotNetObjectReference?.Dispose();
        }
    }
}
