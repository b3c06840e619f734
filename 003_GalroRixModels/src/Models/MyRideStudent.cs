/*
 * Every id on an opt-out is nullable, so any mix can be supplied. The issue codes start at 1, so
 * default 0 names no status.
 */
using System;
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class StudentOptOut
    {
        public Guid? StudentUuid { get; set; }
        public int? StudentId { get; set; }
        public Guid? UserUuid { get; set; }
    }
    public enum StudentOptOutStatus
    {
        OptOutIssueNoStudents = 1,
        OptOutIssueLimitedToStudents = 2,
        OptOutIssueLimitedToCategories = 3
    }
}
