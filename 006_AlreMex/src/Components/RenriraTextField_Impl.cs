/*
 * Handles oninput events from the text field's inner control: the value is stored in Text or
 * Number, the matching Changed callback is awaited, then a re-render is queued.
 */
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public partial class RenriraTextField
    {
        private async Task OnInputChanged(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            Text = e.Value.ToString();
            await TextChanged.InvokeAsync(Text);
            await InvokeAsync(StateHasChanged);
        }

        private async Task OnNumberChanged(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            // Unparseable text such as "", "-" or "1.5" leaves Number unchanged and raises no
            // callback.
            if (int.TryParse(e.Value.ToString(), out int result))
            {
                Number = result;
                await NumberChanged.InvokeAsync(Number);
                await InvokeAsync(StateHasChanged);
            }
        }
    }
}
