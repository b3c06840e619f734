using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class StudentOptOut
    {
        /// <summary>
        /// Stands for an open-ended opt-out and is stored in place of null.
        /// </summary>
        public static readonly DateTime SqlSafeDateTimeMaxValue = new DateTime(9999, 12, 31);

        public int StudentOptOutId { get; set; }
        public int StudentId { get; set; }
        public DateTime? StartDate { get; set; }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Once assigned, EndDate is never null. Null or Indefinite stores the max date.
                if (Indefinite || !value.HasValue)
                {
                    _endDate = SqlSafeDateTimeMaxValue;
                }
                else
                {
                    _endDate = value;
                }
            }
        }

        public Guid UserGuid { get; set; }
        public int? StudentOptOutStatusId { get; set; }
        public int? StudentOptOutConfirmedStatusId { get; set; }
        public DateTime CreatedDate { get; set; }

        private bool _indefinite;

        /// <summary>
        /// Is excluded from serialization data because this is used directly by the client, and drives the endDate value
        /// DEFAULT Behaviour is hidden checkbox on client, value is set prior to submitting data to server anyways.
        /// </summary>
        [JsonIgnore]
        public bool Indefinite
        {
            get => _indefinite;
            set
            {
                // EndDate is set while _indefinite is still the old value. Because the value is
                // non-null, the max date is stored either way. Clearing Indefinite leaves EndDate
                // at the max date.
                if (value)
                    EndDate = SqlSafeDateTimeMaxValue;

                _indefinite = value;
            }
        }

        public MyRideStudent Student { get; set; }
        public StudentOptOutStatus StudentOptOutConfirmedStatus { get; set; }
        public StudentOptOutStatus StudentOptOutStatus { get; set; }
    }
}
