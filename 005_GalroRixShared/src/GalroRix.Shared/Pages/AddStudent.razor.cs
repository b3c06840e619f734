/*
 * Renders the add-student page as a toolbar header followed by a content area that hosts an
 * AddStudentControl, all built directly with a RenderTreeBuilder. The page keeps a reference to
 * the control, captured during rendering, and calls the control's SetupAsync once after the first
 * render. When the control reports completion through its callback, the page turns the two flags
 * it receives into query parameters and navigates to the student list.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    [Route("/addstudent")]
    [Authorize]
    public class AddStudent : ComponentBase
    {
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = null!;
        /// <summary>
        /// Set by the reference capture in BuildRenderTree; stays null until the first render has
        /// run.
        /// </summary>
        private AddStudentControl? AddStudentControlRef { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RenriraToolbar>(0);
            builder.AddComponentParameter(1, "Slot", "body-header");
            builder.AddAttribute(2, "StartContent", (RenderFragment)(header =>
            {
                header.OpenElement(3, "h1");
                header.AddAttribute(4, "id", "addstudent-title-lbl");
                header.AddAttribute(5, "class", "tyl-typography--headline5");
                header.AddContent(6, Loc["AddStudents"].Value);
                header.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\n");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "id", "addstudent--body");
            builder.AddAttribute(10, "slot", "body");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "tyl-content");

            builder.OpenComponent<PageTitle>(13);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(15, Loc["AddStudentsTitle"].Value);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(16, "\n        ");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "tyl-content-container__v1");
            builder.OpenComponent<AddStudentControl>(19);
            builder.AddComponentParameter(20, "OnCompleteCallback",
                EventCallback.Factory.Create<(bool, bool)>(this, AddStudentCompleteCallback));
            // Capture happens during rendering, which is why SetupAsync is deferred to
            // OnAfterRenderAsync.
            builder.AddComponentReferenceCapture(21, value => AddStudentControlRef = (AddStudentControl)value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Only the first render triggers setup, so later re-renders do not repeat it; the null
            // check skips setup if no reference was captured.
            if (firstRender && AddStudentControlRef != null)
            {
                await AddStudentControlRef.SetupAsync();
            }
        }

        private void AddStudentCompleteCallback((bool, bool) args)
        {
            // The first flag becomes forceRefresh and the second review; bool interpolation turns
            // (true, false) into /mystudents?forceRefresh=True&review=False.
            NavigationManager.NavigateTo($"/mystudents?forceRefresh={args.Item1}&review={args.Item2}");
        }
    }
}
