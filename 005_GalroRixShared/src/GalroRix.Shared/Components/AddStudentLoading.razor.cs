using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components;

[Authorize]
public class AddStudentLoading : ComponentBase
{
	#region Dependency Injection

	/// <summary>
	/// Dependency injection for Localizing strings of display text.
	/// </summary>
	[Inject]
	private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

	#endregion

	#region Properties

	/// <summary>
	/// Text shows moving to next page.
	/// </summary>
	[Parameter, EditorRequired]
	public string Message { get; set; } = null!;

	#endregion

	/// <summary>
	/// Renders the message followed by skeleton placeholders.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "h3");
		builder.AddAttribute(1, "class", "tyl-typography");
		// AddContent HTML-encodes Message, unlike the markup below, which is inserted verbatim.
		builder.AddContent(2, Message);
		builder.CloseElement();
		// Three text skeletons follow the heading; the string is raw markup, so any change must
		// stay well-formed HTML.
		builder.AddMarkupContent(3, "\n<renrira-skeleton text></renrira-skeleton>\n<renrira-skeleton text></renrira-skeleton>\n<renrira-skeleton text></renrira-skeleton>");
	}
}
