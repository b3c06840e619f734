/*
 * Holds one displayed review for authorized users: reviewer, title, review text, a review date
 * kept as a preformatted string, and a rating, all required from the parent.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace GalroRix.Shared.Components.LandingComponents
{
    [Authorize]
    public partial class LandingReviewCard : ComponentBase
    {
        #region --- Properties ---
        [Parameter, EditorRequired] 
        public string User { get; set; } = default!;
        [Parameter, EditorRequired] 
        public string Title { get; set; } = default!;
        [Parameter, EditorRequired] 
        public string Review { get; set; } = default!;
        [Parameter, EditorRequired]
        public string DateReviewed { get; set; } = default!;
        /// <summary>
        /// The rating is taken as given, with no range check here.
        /// </summary>
        [Parameter, EditorRequired] 
        public int Rating { get; set; }
        #endregion
    }
}
