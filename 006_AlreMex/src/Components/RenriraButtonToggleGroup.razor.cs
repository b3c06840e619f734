using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace AlreMex.Components
{
    /// <summary>
    /// Selection changes raised inside the element reach OnSelectCallback through a script callback
    /// registered under Identifier.
    /// </summary>
    public class RenriraButtonToggleGroup : RenriraComponentBase, IAsyncDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

        private DotNetObjectReference<RenriraButtonToggleGroup>? dotNetObjectReference;

        /// <summary>
        /// Sets the value of the selected component and automatically configures toggle buttons
        /// </summary>
        [Parameter]
        public string? Value { get; set; }

        /// <summary>
        /// Indicates whether more than one button in the group can be selected
        /// </summary>
        [Parameter]
        public bool Multiple { get; set; }

        /// <summary>
        /// Specifies whether the items of the tyl-button-toggle-group should stretch to fill all available space
        /// </summary>
        [Parameter]
        public bool Stretch { get; set; }

        /// <summary>
        /// Prevents the user from deselecting all buttons.
        /// </summary>
        [Parameter]
        public bool Mandatory { get; set; }

        /// <summary>
        /// Indicates whether the tyl-button-toggle-group's layout will be vertical
        /// </summary>
        [Parameter]
        public bool Vertical { get; set; }

        /// <summary>
        /// Disables the tyl-button-toggle-group, all internal buttons, and all child components.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Makes the size of the buttons smaller
        /// </summary>
        [Parameter]
        public bool Dense { get; set; }
        
        /// <summary>
        ///  Default slotted content
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }
        
        /// <summary>
        /// Invoked when a selection changes
        /// </summary>
        [Parameter]
        public EventCallback<ButtonToggleSelectEventArgs> OnSelectCallback { get; set; }

        protected override void OnInitialized()
        {
            // Created in OnInitialized so the reference exists before OnAfterRenderAsync passes it
            // to the script.
            this.dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Registered only once, after the first render, when the element with Identifier is in
            // the DOM.
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraButtonToggleGroup.addCallback", Identifier, this.dotNetObjectReference);
            }
        }

        /// <summary>
        /// Called from script with the toggled value and its new selected state. Both are passed on
        /// unchanged in ButtonToggleSelectEventArgs.
        /// </summary>
        [JSInvokable]
        public async void JSSelectCallback(string value, bool selected)
        {
            await OnSelectCallback.InvokeAsync(new ButtonToggleSelectEventArgs(value, selected));
        }
        
        public async ValueTask DisposeAsync()
        {
            // A failing removal call is ignored, so the reference is always disposed after it.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraButtonToggleGroup.removeCallback", Identifier);
            }
            catch (Exception)
            {
                //ignore
            }

            dotNetObjectReference?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-button-toggle-group");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "style", Style);
            builder.AddAttribute(3, "class", Class);
            // Splatted before the explicit attributes, so value, multiple and the other flags
            // override matching keys. Flags that are false are left off the element.
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "value", Value);
            builder.AddAttribute(6, "multiple", Multiple);
            builder.AddAttribute(7, "stretch", Stretch);
            builder.AddAttribute(8, "mandatory", Mandatory);
            builder.AddAttribute(9, "vertical", Vertical);
            builder.AddAttribute(10, "disabled", Disabled);
            builder.AddAttribute(11, "dense", Dense);
            builder.AddMarkupContent(12, "\n    ");
            builder.AddContent(13, ChildContent);
            builder.AddMarkupContent(14, "\n");
            builder.CloseElement();
        }
    }
}
