/*
 * Renders a fixed loading placeholder shaped like a student card: an outlined card whose header,
 * body and footer hold skeleton elements, followed by a style block that sizes and lays them out.
 * The component has no parameters or state, so every render produces the same markup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

/// <summary>
/// A Student Card loading skeleton that defines a reusable component for a work-in-progress or in-loading version of a Student Card. 
/// </summary>
[Authorize]
public class StudentCardLoading : ComponentBase
{
    /// <summary>
    /// The tree is built by hand. Each sequence number is fixed per call site so the renderer can
    /// diff renders, and the numbers inside each fragment belong to that fragment's own builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RenriraCard>(0);
        builder.AddComponentParameter(1, "Outlined", true);
        // The header mirrors the real card header. A 60px avatar skeleton sits in a left-floated
        // 20% column, and two text skeletons for first and last name sit in an 80% column at 45%
        // and 90% width.
        builder.AddAttribute(2, "HeaderContent", (RenderFragment)(header =>
            header.AddMarkupContent(3, "<div id=\"studentcard-loading--skeleton-header-container\"><div id=\"studentcard-loading--skeleton-avatar-container\"><renrira-skeleton avatar class=\"studentcard-loading--skeleton-avatar\"></renrira-skeleton></div>\n            <div id=\"studentcard-loading--skeleton-name-container\"><renrira-skeleton text class=\"studentcard-loading--skeleton-fname\"></renrira-skeleton>\n                <renrira-skeleton text class=\"studentcard-loading--skeleton-lname\"></renrira-skeleton></div></div>")));
        // The body shows a two-column grid of field skeletons with a 16px gap, then one more field
        // skeleton on its own row below.
        builder.AddAttribute(4, "BodyContent", (RenderFragment)(body =>
            body.AddMarkupContent(5, "<div id=\"studentcard-loading--skeleton-fields-container\"><div id=\"studentcard-loading--skeleton-field-grid\"><renrira-skeleton class=\"studentcard-loading--skeleton-fields\" text></renrira-skeleton>\n                <renrira-skeleton class=\"studentcard-loading--skeleton-fields\" text></renrira-skeleton></div>\n            <div><renrira-skeleton class=\"studentcard-loading--skeleton-fields\" text></renrira-skeleton></div></div>")));
        // The footer holds three button skeletons in a flex row, each at most half width, spread
        // with space-around.
        builder.AddAttribute(6, "FooterContent", (RenderFragment)(footer =>
            footer.AddMarkupContent(7, "<div id=\"studentcard--loading-skeleton-buttons-container\"><renrira-skeleton class=\"studentcard-loading--skeleton-buttons\" button></renrira-skeleton>\n            <renrira-skeleton class=\"studentcard-loading--skeleton-buttons\" button></renrira-skeleton>\n            <renrira-skeleton class=\"studentcard-loading--skeleton-buttons\" button></renrira-skeleton></div>")));
        builder.CloseComponent();

        // The style block is emitted as sibling markup after the card. Its selectors must keep
        // matching the ids and classes in the three fragments above, or the skeletons lose their
        // sizing and layout.
        builder.AddMarkupContent(9, "<style>\n    #studentcard-loading--skeleton-header-container{\n        display: inline;\n    }\n    \n    #studentcard-loading--skeleton-avatar-container{\n        float: left; \n        width: 20%;\n    }\n    \n    #studentcard-loading--skeleton-name-container{\n        float: left; \n        width: 80%;\n    }\n\n    .studentcard-loading--skeleton-avatar{\n        height:60px;\n        width:60px;\n    }\n    \n    .studentcard-loading--skeleton-fname{\n        height:25px;\n        width:45%;\n    }\n    \n    .studentcard-loading--skeleton-lname{\n        height:25px;\n        width:90%;\n    }\n    \n    #studentcard-loading--skeleton-field-grid{\n        display: grid; \n        grid-template-columns: auto auto; \n        gap:16px;\n    }\n    \n    #studentcard-loading--skeleton-fields-container{\n        margin:0 16px;\n    }\n    \n    .studentcard-loading--skeleton-fields{\n        height:30px;\n        margin:8px 0;\n    }\n    \n    #studentcard--loading-skeleton-buttons-container{\n        display:flex;\n        justify-content: space-around;\n        gap: 5%;\n    }\n    \n    .studentcard-loading--skeleton-buttons{\n        width:50%;\n        margin:8px 0;\n    }\n</style>");
    }
}
