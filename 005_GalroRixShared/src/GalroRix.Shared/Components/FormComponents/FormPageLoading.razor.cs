/*
 * Renders a fixed placeholder layout of skeleton elements that stands in for a form page while its
 * data loads. The component takes no parameters and keeps no state, so every render produces the
 * same markup. That markup is a toolbar skeleton followed by an outlined card whose header, body
 * and footer slots hold field and button skeletons. The class names on each element link the
 * placeholders to the toolbar and card styling.
 */
namespace GalroRix.Shared.Components.FormComponents;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using GalroRix.Shared.Extensions;

using AlreMex.Components;

/// <summary>
/// Loading state component for form pages using RenriraScaffold.
/// </summary>
[Authorize]
public class FormPageLoading : ComponentBase {
    /// <inheritdoc />
    protected override void BuildRenderTree (RenderTreeBuilder __builder) {
        // The toolbar placeholder is static markup placed before the card container, giving a
        // single skeleton bar above the card.
        __builder.AddMarkupContent(0, "<div class=\"form-page-loading--toolbar-container\" b-sek12fzeht><renrira-skeleton class=\"form-page-loading--toolbar\" b-sek12fzeht></renrira-skeleton></div>\n\n");
        __builder.OpenElement(1, "div");
        __builder.AddAttribute(2, "class", "form-page-loading--card-container");
        __builder.AddAttribute(3, "b-sek12fzeht");
        // The card receives its slots as RenderFragment parameters: one field skeleton for the
        // header, four for the body and two button skeletons for the footer.
        __builder.OpenComponent<RenriraCard>(4);
        __builder.AddComponentParameter(5, "Class", "form-page-loading--card");
        __builder.AddComponentParameter(6, "Outlined", true);
        __builder.AddAttribute(7, "HeaderContent", (RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(8, "<renrira-skeleton class=\"form-page-loading--card--field\" form-field=\"true\" b-sek12fzeht></renrira-skeleton>");
        }
        ));
        __builder.AddAttribute(9, "BodyContent", (RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(10, "<renrira-skeleton class=\"form-page-loading--card--field\" form-field=\"true\" b-sek12fzeht></renrira-skeleton>\n            <renrira-skeleton class=\"form-page-loading--card--field\" form-field=\"true\" b-sek12fzeht></renrira-skeleton>\n            <renrira-skeleton class=\"form-page-loading--card--field\" form-field=\"true\" b-sek12fzeht></renrira-skeleton>\n            <renrira-skeleton class=\"form-page-loading--card--field\" form-field=\"true\" b-sek12fzeht></renrira-skeleton>");
        }
        ));
        __builder.AddAttribute(11, "FooterContent", (RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(12, "<div class=\"form-page-loading--card--footer-container\" b-sek12fzeht><renrira-skeleton button b-sek12fzeht></renrira-skeleton><renrira-skeleton button b-sek12fzeht></renrira-skeleton></div>");
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
