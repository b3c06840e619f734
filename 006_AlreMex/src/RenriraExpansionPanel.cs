/*
 * Renders a renrira-expansion-panel element with a two-way binding on its open attribute and keeps
 * that state in step with the browser script. After the first render it registers a .NET object
 * reference so the script can call JSOpenCallback and JSCloseCallback. Each of these sets Open,
 * then raises OpenCallback or CloseCallback followed by OpenChanged, which lets a parent bind Open
 * in both directions. ToggleAsync and ClosePanelAsync drive the panel from .NET through the
 * script. Assigning false to Open, whether as a parameter, through the onchange binder or from
 * JSCloseCallback, also asks the script to close the panel if it is open.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace AlreMex.Components
{
    public class RenriraExpansionPanel : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        /// <summary>
        /// Backing field so the setter can react when Open is assigned.
        /// </summary>
        private bool _open;
        [Parameter]
        public bool Open {
            get => _open;
            set
            {
                _open = value;
                // Only a false value reaches the script; true is just stored and carried to the
                // element by the rendered open attribute.
                if(!_open) {
                    ClosePanel();
                }
            }
        }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback OpenCallback { get; set; }


        [Parameter]
        public EventCallback CloseCallback { get; set; }

        [Parameter]
        public EventCallback<bool> OpenChanged { get; set; }

        private DotNetObjectReference<RenriraExpansionPanel> dotNetObjectReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-expansion-panel");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "orientation", EnumHelper.ToDescString(Orientation));
            // Together with the binder and SetUpdatesAttributeName below this forms a two-way
            // binding: an onchange event from the element assigns its value to Open through the
            // setter above.
            builder.AddAttribute(6, "open", BindConverter.FormatValue(Open, culture: null));
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, value => Open = value, Open, culture: null));
            // Tells the renderer that the onchange handler updates the open attribute, so it can
            // keep the rendered value matched with the DOM.
            builder.SetUpdatesAttributeName("open");
            builder.AddMarkupContent(8, "\n    ");
            builder.AddContent(9, ChildContent);
            builder.AddMarkupContent(10, "\n");
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Registration waits until after the first render so the element with this id
                // exists.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraExpansionPanel.addCallbacks",
                    Identifier, dotNetObjectReference);
            }
        }

        [JSInvokable]
        public async void JSOpenCallback()
        {
            // State is stored before the callbacks run, so handlers reading Open see true.
            Open = true;
            await OpenCallback.InvokeAsync(null);
            await OpenChanged.InvokeAsync(true);
        }

        [JSInvokable]
        public async void JSCloseCallback()
        {
            // Assigning false also runs the setter's ClosePanel call before the callbacks.
            Open = false;
            await CloseCallback.InvokeAsync(null);
            await OpenChanged.InvokeAsync(false);
        }

        public async ValueTask ToggleAsync()
        {
            // Open is not changed here.
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraExpansionPanel.toggle", Identifier);
        }

        public async ValueTask ClosePanelAsync()
        {
            // Open is not changed here.
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraExpansionPanel.closeIfOpen", Identifier);
        }

        /// <summary>
        /// Returns void so the Open setter can call it; any exception from the interop call is
        /// caught and dropped.
        /// </summary>
        public async void ClosePanel()
        {
            try
            {
                await ClosePanelAsync();
            }
            catch { }
        }
        public async ValueTask DisposeAsync()
        {
            // An interop failure during teardown is swallowed so the reference below is still
            // disposed.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraExpansionPanel.removeCallbacks", Identifier);
            }
            catch { }
            dotNetObjectReference.Dispose();
        }
    }
}
