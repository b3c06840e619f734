/*
 * Renders a column of navigation buttons for form pages. Anonymous users get a login button, a
 * submit-another button appears when ShowSubmitAnotherButton is set, and a back button is always
 * last. The back button's label and icon are chosen once in OnInitializedAsync. A later change to
 * IsUserAuthenticated therefore changes which buttons show and where back goes, but not that
 * button's label or icon. The submit-another button only forwards its click to ResetClickCallback,
 * leaving the reset work to the parent.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Models.Forms;
using GalroRix.Shared.Services;
using System.Threading.Tasks;

namespace GalroRix.Shared.Components.FormComponents;

[Authorize]
public class FormPageNavigationButtons : ComponentBase
{
    /// <summary>
    /// This value decides three things: whether the login button shows, the back button's label and
    /// icon, and the back button's target.
    /// </summary>
    [Parameter, EditorRequired] public bool IsUserAuthenticated { get; set; }
    [Parameter] public AlreMex.ButtonType? BackButtonType { get; set; }
    /// <summary>
    /// Only read for signed-in users, where it adds forceRefresh=true to the forms list address.
    /// </summary>
    [Parameter] public bool ForceRefresh { get; set; }
    [Parameter] public int ContainerWidth { get; set; }
    [Parameter] public bool ShowSubmitAnotherButton { get; set; }
    /// <summary>
    /// Raised by the submit-another button; if no handler is bound, that click has no effect.
    /// </summary>
    [Parameter] public EventCallback ResetClickCallback { get; set; }
    [Inject] private NavigationManager? NavigationManager { get; set; }
    [Inject] private IStringLocalizer<AppStrings>? Loc { get; set; }

    /// <summary>
    /// Both back-button fields stay empty until OnInitializedAsync fills them.
    /// </summary>
    private string? _backButtonText = "";
    private string _backButtonIcon = "";
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "class", "form-page-navigation-buttons--buttons-container");

    // The login button appears only for anonymous users, ahead of the other buttons.
    if (!IsUserAuthenticated)
    {
        __builder.OpenComponent<AlreMex.Components.RenriraButton>(2);
        __builder.AddComponentParameter(3, "Class", "button-full-width form-page-navigaton-buttons--button");
        __builder.AddComponentParameter(4, "StartIcon", "person");
        __builder.AddComponentParameter(5, "ButtonType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AlreMex.ButtonType?>(AlreMex.ButtonType.Filled));
        __builder.AddComponentParameter(6, "OnClickCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnLoginButtonClick)));
        __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) =>
        {
            __builder2.AddContent(8, Loc!["LoginPageLogin"]);
        }));
        __builder.CloseComponent();
    }

    // The submit-another button is independent of sign-in state and can show alongside the login
    // button.
    if (ShowSubmitAnotherButton)
    {
        __builder.OpenComponent<AlreMex.Components.RenriraButton>(9);
        __builder.AddComponentParameter(10, "StartIcon", "redo");
        __builder.AddComponentParameter(11, "Class", "button-full-width form-page-navigaton-buttons--button");
        __builder.AddComponentParameter(12, "ButtonType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AlreMex.ButtonType?>(AlreMex.ButtonType.Filled));
        __builder.AddComponentParameter(13, "OnClickCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnResetClickCallback)));
        __builder.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) =>
        {
            __builder2.AddContent(15, Loc!["FormPageSubmitAnotherForm"]);
        }));
        __builder.CloseComponent();
    }

    // The back button is always rendered; its style comes from BackButtonType, which may be null.
    __builder.OpenComponent<AlreMex.Components.RenriraButton>(16);
    __builder.AddComponentParameter(17, "Class", "button-full-width");
    __builder.AddComponentParameter(18, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_backButtonIcon));
    __builder.AddComponentParameter(19, "ButtonType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AlreMex.ButtonType?>(BackButtonType));
    __builder.AddComponentParameter(20, "OnClickCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnBackButtonClick)));
    __builder.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
    {
        __builder2.AddContent(22, _backButtonText);
    }));
    __builder.CloseComponent();

    __builder.CloseElement();

    __builder.AddMarkupContent(23, "\n\n");

    __builder.AddMarkupContent(24, "<style>\n    .form-page-navigation-buttons--buttons-container{\n        width: 100%;\n        max-width: 350px;\n    }\n    \n    .form-page-navigaton-buttons--button{ \n        margin-bottom:16px\n    }\n</style>");
}

    protected override async Task OnInitializedAsync()
    {
        // Evaluated from the value IsUserAuthenticated has at initialization; nothing here
        // recomputes it when parameters change.
        _backButtonText = IsUserAuthenticated 
            ? Loc!["FormSubmissionBackToForms"] 
            : Loc!["FormSubmissionBackToHome"];

        // Signed-in users see arrow_back, pointing back to the forms list; anonymous users see
        // home, pointing to the site root.
        _backButtonIcon = IsUserAuthenticated ? "arrow_back" : "home";
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Examples: signed in with ForceRefresh true goes to /forms?forceRefresh=true; signed in
    /// without it goes to /forms; anonymous always goes to / whatever ForceRefresh is. If
    /// NavigationManager is null, the click does nothing.
    /// </summary>
    private void OnBackButtonClick() 
    {
        if (IsUserAuthenticated)
        {
            var url = ForceRefresh ? "/forms?forceRefresh=true" : "/forms";
            NavigationManager?.NavigateTo(url);
        }
        else
        {
            NavigationManager?.NavigateTo("/");    
        }
    }
    
    /// <summary>
    /// Sends the user to /authentication/login; like the back button, it does nothing when
    /// NavigationManager is null.
    /// </summary>
    private void OnLoginButtonClick()
    {
        NavigationManager?.NavigateTo("/authentication/login");
    }

    /// <summary>
    /// Only forwards the click; the parent's handler does any clearing of form state.
    /// </summary>
    private async Task OnResetClickCallback()
    {
        ResetClickCallback.InvokeAsync();
    }
}
