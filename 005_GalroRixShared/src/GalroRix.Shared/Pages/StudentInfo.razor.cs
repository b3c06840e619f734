/*
 * Authorized page that loads one student by its id when first initialized and offers a back action
 * whose destination depends on a query-string flag, returning either to the bus location view or
 * the student list.
 */
using GalroRix.Shared.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using GalroRix.Models;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using Microsoft.AspNetCore.Components.Web;

namespace GalroRix.Shared.Pages
{
    [Authorize]
    public partial class StudentInfo : ComponentBase
    {
        [Parameter]
        public int StudentId { get; set; }

        /// <summary>
        /// Bound from the query string; when absent it stays false.
        /// </summary>
        [SupplyParameterFromQuery]
        [Parameter]
        public bool FromBusLocation { get; set; }

        private MyRideStudent _student { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Blazor renders once before this await completes, so that first render sees a null
            // student.
            _student = await StudentService.FindStudentAsync(StudentId);
        }

        private void BackCallback(MouseEventArgs args)
        {
            // Example: "?FromBusLocation=true" returns to "/buslocation"; otherwise "/mystudents".
            NavigationManager.NavigateTo(FromBusLocation ? "/buslocation" : "/mystudents");
        }

        [Inject]
        private IStudentService StudentService { get; set; }

        [Inject]
        private ISimpleSettings SimpleSettings { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; }
    }
}
