using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace GalroRix.Models
{
    public partial class DistrictInformation
    {
        /// <summary>
        /// Values are explicit, so reordering members does not change stored numbers.
        /// </summary>
        public enum ArrivePositionEnum
        {
            Classroom = 0,
            MeetUp = 1
        }
        /// <summary>
        /// With DataAnnotations validation, [Required] on a string also rejects empty and
        /// whitespace-only text.
        /// </summary>
        [Required]
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public bool AuthenticationViaWeb { get; set; }
        public bool PortalJustificationGateway { get; set; }
        public bool PortalJustificationEnrollingAtInsideOutside { get; set; }
        public bool PortalJustificationProgramUsage { get; set; }
        public bool PortalJustificationProgramUsageGateway { get; set; }
        public bool PortalJustificationProgramUsageNewBusArrival { get; set; }
        public bool PortalJustificationPhotoChanged { get; set; }
        public string City { get; set; }
        public bool CollectRideSignalGuidGuardianAuthorized { get; set; }
        /// <summary>
        /// Holds Guid.Empty until assigned, since a Guid cannot be null.
        /// </summary>
        public Guid DistrictGuid { get; set; }
        public int DistrictId { get; set; }
        public bool ReceiveInsideOutsideAlerts { get; set; }
        public bool ShowAllStops { get; set; }
        /// <summary>
        /// Defaults to Classroom, because an unset enum holds 0.
        /// </summary>
        public ArrivePositionEnum ArrivePosition { get; set; }
        [Required]
        public string DistrictLssId { get; set; }
        public string Fax { get; set; }
        public string ConnectToParentSkywardID { get; set; }
        [Required]
        public string Email { get; set; }

        /// <summary>
        /// [JsonInclude] keeps this member in System.Text.Json output alongside [Required]
        /// validation.
        /// </summary>
        [Required]
        [JsonInclude]
        public string DistrictGetDataURI { get; set; }
        /// <summary>
        /// Defaults to false when the setting is absent from the payload.
        /// </summary>
        public bool RequireCourtesyCardForTags { get; set; }
        /// <summary>
        /// Option to show or hide a warning to the parent that they have no address on file and that they should not see this address as right.
        /// </summary>
        public bool ShowNoAddressInformationFromParent { get; set; } = true;
        public bool PortalNotifyTripSelectionChanged { get; set; }
        public bool PortalNotifyRideTagScanned { get; set; }
        /// <summary>
        /// Flag to indicate whether the map on the unit should be displayed in the vehicles direction, or always north.
        /// This will make it so the icon is always showing the vehicle at the same angle so it makes it difficult to determine the direction of travel.
        /// </summary>
        public bool MapDisplayVehicleDirection { get; set; }

        /// <summary>
        /// Optional; unlike the address lines above, it has no [Required] check.
        /// </summary>
        public string POBox { get; set; }
        /// <summary>
        /// Uses the Parent_Portal_School_Year table to find the current school year.  These are sequential id's so they'll increase over time.
        /// </summary>
        public int PortalSchoolYear { get; set; }
        /// <summary>
        /// Capable of storing Revenue Group Code and Route - Name is legacy historical, Route is derived via AVL_ROUTE table
        /// </summary>
        public List<string> RevenueGroupCodeIds { get; set; }
        /// <summary>
        /// These bools start false, so scan display is off unless the district sets it.
        /// </summary>
        public bool RideScanEnabled { get; set; }
        public bool ShowScanDetails { get; set; }
        public bool ShowScanDetailTags { get; set; }
        /// <summary>
        /// Flag to determine semi-colon use by parent in the SearchHandler forum_categories
        /// </summary>
        public bool SemiColonSeparator { get; set; }

        /// <summary>
        /// Validation rejects display names longer than 200 characters.
        /// </summary>
        [MaxLength(200)]
        public string DisplayName { get; set; }
        [Required]
        public string State { get; set; }
        /// <summary>
        /// Source of emergency notifications - set Visible = Yes to appear as source on emergency notifications 
        /// </summary>
        public List<District_Notification_Sources_Model> NotificationSources { get; set; }

        /// <summary>
        /// Defaults to false when the setting is absent from the payload.
        /// </summary>
        public bool FlowThroughMode { get; set; }

        public string SkywardDistrict { get; set; }
        public string SkywardPage { get; set; }
        /// <summary>
        /// Setting for placing holding pens on the map and their icon
        /// </summary>
        public bool PlacePendsOnMap { get; set; }
        public bool SendRemoteNotice { get; set; }
    }
}
