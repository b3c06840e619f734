/*
 * Code-behind for an authorized layout that holds a custom error boundary and wraps an error
 * message in the localized "mainError" format.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Services;
using Refit;

namespace GalroRix.Shared;

[Authorize]
public partial class AuthenticationLayout
{
    [Inject] IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    private CustomErrorBoundary? errorBoundary;

    /// <summary>
    /// The message fills the placeholder in the "mainError" resource; a null message formats as
    /// empty text.
    /// </summary>
    private string GetErrorMessage(string? message) => string.Format(Loc["mainError"], message);
}
