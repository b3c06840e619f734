/*
 * Renders a renrira-drawer element whose open, direction and type attributes come from the
 * parameters, and links it to the browser-side drawer script through JS interop. After the first
 * render it closes Dismissable or Modal drawers that start closed, then registers a .NET object
 * reference so the script can call JSCallback when the drawer closes. JSCallback marks the
 * component closed and raises DrawerClosedCallback. The reference is created in OnInitialized and
 * released in DisposeAsync after the script's callbacks are removed, so it exists for the whole
 * lifetime of the component.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace AlreMex.Components
{
    public class RenriraDrawer : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public bool Open { get; set; }

        [Parameter]
        public DrawerDirection Direction { get; set; }

        [Parameter]
        public DrawerType DrawerType { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback DrawerClosedCallback { get; set; }

        /// <summary>
        /// Created in OnInitialized, handed to the script after the first render and disposed in
        /// DisposeAsync.
        /// </summary>
        private DotNetObjectReference<RenriraDrawer> dotNetObjectReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-drawer");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // bool.ToString gives "True" or "False", lowered to "true" or "false"; as a string the
            // attribute is always present, so Open false renders open="false" instead of dropping
            // the attribute.
            builder.AddAttribute(4, "open", Open.ToString().ToLower());
            builder.AddAttribute(5, "direction", EnumHelper.ToDescString(Direction));
            builder.AddAttribute(6, "type", EnumHelper.ToDescString(DrawerType));
            builder.AddMultipleAttributes(7, Attributes);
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
                // Runs only on the first render and only for a drawer that starts closed; other
                // drawer types get no close call.
                if (Open == false)
                {
                    if (DrawerType == DrawerType.Dismissable || DrawerType == DrawerType.Modal)
                    {
                        await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDrawer.close", 
                            Identifier);
                    }
                }

                // Registration waits until after the first render so the element with this id
                // already exists in the DOM.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDrawer.addCallbacks",
                    Identifier, dotNetObjectReference);
            }
        }

        [JSInvokable]
        public void JSCallback()
        {
            // Only this component's copy changes; a parent learns of the close through
            // DrawerClosedCallback.
            Open = false;
            DrawerClosedCallback.InvokeAsync(null);
        }

        public async ValueTask DisposeAsync()
        {
            // An interop failure during teardown is swallowed so the reference below is still
            // disposed.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDrawer.removeCallbacks",
                    Identifier);
            }
            catch
            {
            }
            dotNetObjectReference.Dispose();
        }
    }
}
