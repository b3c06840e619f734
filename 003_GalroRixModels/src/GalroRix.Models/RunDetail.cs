/*
 * Holds one step of a run's route: direction text, distance and time, a geometry line, stop
 * identifiers and sequences, and distances to the vehicle and to both endpoints.
 */
namespace GalroRix.Models
{
    public class RunDetail
    {
        /// <summary>
        /// Every numeric and date field is nullable, so a missing value stays null instead of
        /// becoming zero.
        /// </summary>
        public int? DirectionId { get; set; }
        public string Directions { get; set; }
        public decimal? Distance { get; set; }
        public decimal? Time { get; set; }
        public string DirectionGeomLine { get; set; }
        public DateTime? StopTime { get; set; }
        public int? StopId { get; set; }
        public int? RunStopId { get; set; }
        public int? RunStopSeq { get; set; }
        public int? DirectionSeq { get; set; }
        public double? DistanceToVehicle { get; set; }
        public double? DistanceToStartPoint { get; set; }
        public double? DistanceToEndPoint { get; set; }
        public int? TripGroupId { get; set; }
    }
}
