using System;
using System.Collections.Generic;
using System.Linq;

namespace GalroRix.Models
{
#if false // built from GalroRix.Models/Models/Form.cs
    /// <summary>
    /// A parent form to capture data from a student
    /// </summary>
    public class Form
    {
        /// <summary>
        /// Whether to include the blank button - generally not necessary because Navigation Home is always present and includes "Home".
        /// </summary>
        public bool IncludeHomeButton { get; set; }
        /// <summary>
        /// The custom form to dynamically display - Optional.
        /// </summary>
        public string CustomForm { get; set; }
        public int CustomFormId { get; set; }
        /// <summary>
        /// Action that is required for the form.  This could be survey questions or functionally a video that is displayed.
        /// </summary>
        public string ActionName { get; set; }
        /// <summary>
        /// The ID of the related data for the form.  This is normally a student id.
        /// </summary>
        public int RelatedForID { get; set; }
        /// <summary>
        /// ID of the form. Generally this will indicate a question, video, or something else depending upon the Type
        /// </summary>
        public string FormId { get; set; }
        /// <summary>
        /// Caption of the button
        /// </summary>
        public string ButtonCaption { get; set; }
        /// <summary>
        /// Row number to place the button on
        /// </summary>
        public int ButtonRow { get; set; }
        /// <summary>
        /// Column number to place the button on
        /// </summary>
        public int ButtonCol { get; set; }
        /// <summary>
        /// The date to present it on - NULL is all dates
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Date to end the form being presented - NULL is forever
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// The type of form, maybe a notification,parent form, a way to insert information into a different spot
        /// </summary>
        public int FormType { get; set; }
        /// <summary>
        /// The category that it is displaying in
        /// </summary>
        public string Category { get; set; }
        public string Description { get; set; }
        public int ButtonColSpan { get; set; }

        public int ButtonRowSpan { get; set; } = 1;
    }
#endif
    public enum FormPermissionType
    {
        Denied = 0,
        Approve = 1,
        Request = 2,
        Indeterminate = 3
    }
#if false // built from GalroRix.Models/Models/* and IxvaTix.Models/Term.cs
    /// <summary>
    /// Expanded field for adding on additional to a Forms
    /// </summary>
    public class FormDistrict
    {
        /// <summary>
        ///Should the button still show on the form
        /// </summary>
        public bool ShowButton { get; set; } = true;
        /// <summary>
        /// Permission required to view a form
        /// </summary>
        public FormPermissionType PermissionToViewForm { get; set; } = FormPermissionType.Indeterminate;
        /// <summary>
        /// Style to apply to the form button
        /// </summary>
        public string StyleName { get; set; }
    }
    public class FormCategory
    {
        /// <summary>
        /// Whether to include the blank button - generally not necessary because Navigation Home is always present and includes "Home".
        /// </summary>
        public bool IncludeHomeButton { get; set; }
        /// <summary>
        /// The custom form to dynamically display - Optional.
        /// </summary>
        public string CustomForm { get; set; }
        public int CustomFormId { get; set; }
        /// <summary>
        /// The category name to place the 
        /// </summary>
        public string CategoryCaption { get; set; }
        public string CategoryId { get; set; }
        /// <summary>
        /// The ID of the related data for the category.  This is normally a student id.
        /// </summary>
        public int RelatedForID { get; set; }
        /// <summary>
        /// Order that the category is displayed in
        /// </summary>
        public int DisplayOrder { get; set; }
        /// <summary>
        /// The date to present it on - NULL is all dates
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Date to end the form being presented - NULL is forever
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
    public class FormResponse
    {
        public List<Form> Buttons { get; set; }
        public Guid? CustomFormGuid { get; set; }
        /// <summary>
        /// These are the paramenter to be supplied to the url when viewing the associated form
        /// </summary>
        public Dictionary<string,string> FormURLs { get; set; }
    }
    public class Term
    {
        public string TermId { get; set; }
        public string Description { get; set; }
    }
#endif
}
