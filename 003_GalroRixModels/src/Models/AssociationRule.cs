using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;

namespace GalroRix.Models
{
    public partial class AssociationRule
    {
        /// <summary>
        /// Observes #text of the XmlNode
        /// </summary>
        [Required]
        public string Answer { get; set; }
        /// <summary>
        /// The type of object to attach the attribute to, e.g. Person, Student
        /// </summary>
        public int? AssociationTypeCode { get; set; }

        /// <summary>
        /// Nullable, so a rule can carry no parent district.
        /// </summary>
        public Guid? ParentPortalDistrictGuid { get; set; }
        public IEnumerable<LookupItem> Options { get; set; }
        public string DisplayName { get; set; }
        public int? EntityAttributeTypeId { get; set; }
        public int? EntityAttributeId { get; set; }
        /// <summary>
        /// Column this question is attached to
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// Student Id
        /// </summary>
        public int? EntityId { get; set; }
        /// <summary>
        /// Id for Association Type - Internal attribute is added to.  Basically this is the sub-type
        /// </summary>
        public int? AssociationTypeId { get; set; }
        /// <summary>
        /// Unique Identifier for an Association Rule - Basically a question
        /// </summary>
        public int? AssociationRuleId { get; set; }
        /// <summary>
        /// Sequence of Rule
        /// </summary>
        public int? Sequence { get; set; }
        /// <summary>
        /// Is a required field
        /// </summary>
        public bool? Required { get; set; }
        //what is the number of characters allowed
        public int? MaxLength { get; set; }
        /// <summary>
        /// Nothing here ties this value to Options, so it may be null or outside that list.
        /// </summary>
        public LookupItem SelectedLookupItem { get; set; }
        /// <summary>
        /// Non-nullable, so an untouched checkbox reads as false, not as unanswered.
        /// </summary>
        public bool CheckBoxAnswer { get; set; }
        public string TelExtAnswer { get; set; }
    }
}
