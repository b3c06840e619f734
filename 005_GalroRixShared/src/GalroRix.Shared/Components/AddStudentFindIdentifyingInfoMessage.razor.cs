/*
 * Shows a fixed, localized information message inside an inline message component. It takes no
 * parameters, so every render produces the same output. Only the title and message text are looked
 * up from the localizer, under the current culture.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class AddStudentFindIdentifyingInfoMessage : ComponentBase
{
	#region Dependency Injection

	/// <summary>
	/// Dependency injection for Localizing strings of display text.
	/// </summary>
	[Inject]
	private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

	#endregion

	/// <summary>
	/// Renders the inline information message.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<RenriraInlineMessage>(0);
		builder.AddComponentParameter(1, "Title", Loc["AddStudentFindIdentifyingInfoTitle"].Value);
		builder.AddComponentParameter(2, "Icon", "information");
		builder.AddComponentParameter(3, "Message", Loc["AddStudentFindIdentifyingInfoMessage"].Value);
		builder.CloseComponent();
	}
}
