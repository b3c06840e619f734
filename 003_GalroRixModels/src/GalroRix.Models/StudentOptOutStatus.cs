/*
 * Status lookup record with an id, a code and a description, plus two lists of opt-out records
 * named for the confirmed and current status links.
 */
using System.Collections.Generic;

namespace GalroRix.Models
{
    public class StudentOptOutStatus
    {
        public int StudentOptOutStatusId { get; set; }
        public StudentOptOutStatusCode StudentOptOutStatusCode { get; set; }
        public string StudentOptOutStatusDescription { get; set; }
        public IList<StudentOptOut> StudentOptOutStudentOptOutConfirmedStatuses { get; set; }
        public IList<StudentOptOut> StudentOptOutStudentOptOutStatuses { get; set; }
    }
}
