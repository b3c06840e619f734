/*
 * Renders a date picker element wrapping a text field with an input, a label and optional helper
 * text, and keeps a culture-formatted date string in two-way binding with the parent. The incoming
 * DateString is parsed with Culture and written to the picker's value attribute in month-day-year
 * form. The browser reports edits through JSChangeCallback, which either marks the field invalid
 * or raises DateStringChanged with the parsed date formatted in Culture. Interop follows the
 * pattern of registering after the first render and unregistering on dispose, with an extra
 * input-click registration when DateSelectOnly is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraDatePicker : RenriraComponentBase, IAsyncDisposable
    {

        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string DateString { get; set; }
        [Parameter] public EventCallback<string> DateStringChanged { get; set; }
        [Parameter] public string HelperText { get; set; }
        [Parameter] public TextFieldDensityType Density { get; set; } = TextFieldDensityType.Default;
        [Parameter] public bool Invalid { get; set; } = false;
        [Parameter] public bool Required { get; set; } = false;
        [Parameter] public bool Disabled { get; set; } = false;
        /// <summary>
        /// Culture is used both to read DateString and to format the value sent back, so the bound
        /// string round-trips in this culture.
        /// </summary>
        [Parameter] public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// Set this to only allow date selection among available dates
        /// </summary>
        [Parameter] public bool DateSelectOnly { get; set; } = false;

        /// <summary>
        /// A null or empty DateString gives null, and then no date value is passed. Otherwise
        /// DateString must parse under Culture, and the picker always gets a two-digit month, a
        /// two-digit day and a four-digit year joined by hyphens, whatever order the culture itself
        /// uses.
        /// </summary>
        private string _formattedDateString => string.IsNullOrEmpty(DateString)? null : DateTime.Parse(DateString, Culture).ToString("MM-dd-yyyy", Culture);
        private DotNetObjectReference<RenriraDatePicker> dotNetObjectReference;


        /* ================================================================================*/
        /* ========================= Rendering ================================*/
        /* ================================================================================*/

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-datepicker");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "value-mode", "object");
            builder.AddAttribute(3, "value", _formattedDateString);
            builder.AddMarkupContent(4, "\n    ");

            builder.OpenElement(5, "renrira-text-field");
            builder.AddAttribute(6, "density", EnumHelper.ToDescString(Density));
            builder.AddAttribute(7, "invalid", Invalid);
            builder.AddAttribute(8, "required", Required);
            builder.AddAttribute(9, "disabled", Disabled);
            builder.AddMarkupContent(10, "\n        ");

            builder.OpenElement(11, "input");
            builder.AddAttribute(12, "id", Identifier + "-text");
            // The input-cursor class is defined in the style block at the end of this method. With
            // DateSelectOnly the input is also readonly, so typing is blocked.
            builder.AddAttribute(13, "class", DateSelectOnly ? "input-cursor" : "");
            builder.AddAttribute(14, "type", "text");
            builder.AddAttribute(15, "disabled", Disabled);
            builder.AddAttribute(16, "readonly", DateSelectOnly);
            // The extra attributes land on the inner input, not on the outer picker element. They
            // come after id, class, type, disabled and readonly, so same-named entries override
            // those.
            builder.AddMultipleAttributes(17, Attributes);
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n        ");

            builder.OpenElement(19, "label");
            builder.AddAttribute(20, "for", Identifier + "-text");
            builder.AddContent(21, Label);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n");

            // The helper span goes into the text field's helper-text slot and is rendered only for
            // non-empty text.
            if (!string.IsNullOrEmpty(HelperText))
            {
                builder.AddContent(23, "            ");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "slot", "helper-text");
                builder.AddContent(26, HelperText);
                builder.CloseElement();
                builder.AddMarkupContent(27, "\n");
            }

            builder.AddContent(28, "    ");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n");
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n\n");
            // This style block is emitted with every instance, after the picker element.
            builder.AddMarkupContent(31, "<style>\n    .input-cursor{\n        cursor: pointer;\n    }\n</style>");
        }


        /* ================================================================================*/
        /* ========================= Lifecycle events ================================*/
        /* ================================================================================*/

        protected override void OnInitialized()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Any Invalid value given as a parameter is cleared before the script is wired up.
                // This assignment alone does not trigger a re-render.
                Invalid = false;
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDatePicker.addCallback", 
                    Identifier, dotNetObjectReference);

                // DateSelectOnly is checked for registration only here, on the first render.
                // Turning it on later adds the readonly attribute and class but no input-click
                // registration.
                if(DateSelectOnly)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDatePicker.addInputClickCallback", 
                    Identifier, dotNetObjectReference);
                }
            }
        }


        /* ================================================================================*/
        /* =================================  CALLBACKS ================================*/
        /* ================================================================================*/

        [JSInvokable]
        public async void JSChangeCallback(string data, bool firstRender = false)
        {
            // Invalid is reset on every call and set again only for bad input, so a valid date
            // clears an earlier error.
            Invalid = false;
            // Empty or unparsable text returns before DateStringChanged, so the parent keeps its
            // last valid value.
            if(string.IsNullOrEmpty(data) || !DateTime.TryParse(data, out var _dt))
            {
                // When the caller passes firstRender as true, bad or empty text is ignored without
                // marking the field invalid.
                Invalid = !firstRender;
                // This method is called from JS outside the renderer's context, so the re-render
                // is dispatched through InvokeAsync.
                await InvokeAsync(StateHasChanged);
                return;
            }

            await InvokeAsync(StateHasChanged);

            // ToString with Culture uses that culture's general date and time pattern, so the
            // parent receives a string with a time part. _formattedDateString parses that string
            // back on the next render.
            await DateStringChanged.InvokeAsync(_dt.ToString(Culture));
        }


        public async ValueTask DisposeAsync()
        {
            try
            {
                // Both removals are requested whatever DateSelectOnly is. If the first one throws,
                // the second is skipped, and any exception is swallowed before the reference is
                // disposed.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDatePicker.removeCallback", 
                    Identifier);

                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDatePicker.removeInputClickCallback", 
                    Identifier);
            }
            catch (Exception)
            {
                // For pre-rendered case
            }
            dotNetObjectReference?.Dispose();
        }
    }
}
