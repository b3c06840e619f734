/*
 * Renders a read-only student summary: three label/value rows for first name, last name and grade
 * name, followed by an information-state panel whose graphic, title and message come straight from
 * parameters. Labels are looked up through the injected localizer. Student fields are read with
 * null-conditional access, so a missing Student shows empty values instead of throwing. The
 * component keeps no state and raises no events; it redraws from whatever parameters the parent
 * last supplied.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using AlreMex.Components;

namespace GalroRix.Shared.Components
{
    [Authorize]
    public class AddStudentStudentInformation : ComponentBase
    {
        [Inject] 
        IStringLocalizer<AppStrings> Loc { get; set; } = default!;

        /// <summary>
        /// EditorRequired only produces a design-time warning when the parent omits it, so the
        /// render code below still guards every Student access against null.
        /// </summary>
        [Parameter, EditorRequired]
        public MyRideStudent Student { get; set; }

        [Parameter]
        public string? Title { get; set; }
        
        [Parameter]
        public string? Message { get; set; }

        [Parameter]
        public string? InformationStateImageSrc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants, unique within this method, so the renderer can
            // diff consistently between renders; any added element needs a number not already used
            // here.
            builder.OpenElement(0, "div");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "id", "add-student-student-information--labels");

            builder.OpenComponent<RenriraLabelValue>(3);
            builder.AddComponentParameter(4, "Class", "tyl-typography");
            // The localizer's Value is passed rather than the LocalizedString itself; for a
            // missing key the standard localizer returns the key name as the value.
            builder.AddComponentParameter(5, "Label", Loc["FirstName"].Value);
            builder.AddComponentParameter(6, "Value", Student?.FirstName);
            builder.CloseComponent();

            builder.OpenComponent<RenriraLabelValue>(7);
            builder.AddComponentParameter(8, "Class", "tyl-typography");
            builder.AddComponentParameter(9, "Label", Loc["LastName"].Value);
            builder.AddComponentParameter(10, "Value", Student?.LastName);
            builder.CloseComponent();

            builder.OpenComponent<RenriraLabelValue>(11);
            builder.AddComponentParameter(12, "Class", "tyl-typography");
            builder.AddComponentParameter(13, "Label", Loc["Grade"].Value);
            builder.AddComponentParameter(14, "Value", Student?.GradeName);
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "id", "add-student-student-information--image");

            builder.OpenComponent<InformationState>(17);
            builder.AddComponentParameter(18, "GraphicSVGUrl", InformationStateImageSrc);
            builder.AddComponentParameter(19, "Title", Title);
            builder.AddComponentParameter(20, "Message", Message);
            // The panel height is a fixed 132 regardless of which image, title or message is
            // supplied.
            builder.AddComponentParameter(21, "Height", 132);
            builder.CloseComponent();

            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
