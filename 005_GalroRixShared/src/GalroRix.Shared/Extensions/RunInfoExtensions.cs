using NetTopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using GalroRix.Models;
using Sentry;

namespace GalroRix.Shared.Extensions
{
    /// <summary>
    /// Extension helpers for runs: map colours, path and extent caching, geometry against direction
    /// lines, and shift-adjusted timing.
    /// </summary>
    public static class RunInfoExtensions
    {
        /// <summary>
        /// Earth's Mean Radius in Feet.
        /// Mean Radius Formula is used for distance calculation over the 2-Sphere (the surface).
        /// </summary>
        private const double EarthMeanRadiusInFeet = 6371.0 * 3280.84;

        /// <summary>
        /// Every point, line and WKT reader created here uses floating precision and SRID 4326, so
        /// X is longitude and Y is latitude in degrees.
        /// </summary>
        private static NtsGeometryServices _geometryServices = new NtsGeometryServices(PrecisionModel.Floating.Value, 4326);

        private static List<string> _runColors = new List<string>() { "#b2b2b2", "#a87000", "#267300", "#4ce600", "#cdf57a", "#e64b41", "#e60000", "#a87000", "#005ce6", "#8400a8", "#4e4e4e", "#c500ff", "#004da8", "#ffff73", "#73b2ff", "#e173ff", "#828282", "#e60000", "#e6e600" };

        /// <summary>
        /// Next palette slot to hand out. It is shared by all runs and is only read or changed
        /// under _runColorLock.
        /// </summary>
        internal static int RunColorIndex = 0;

        private static object _runColorLock = new object();

        /// <summary>
        /// Maps a RunId to its palette index, so a run gets the same colour again even when a new
        /// RunInfo instance has no CachedMapColor.
        /// </summary>
        internal static Dictionary<int, int> RunColorMatch = new Dictionary<int, int>();

        /// <summary>
        /// The run must be non-null. When paths are visible, a colour is assigned once per instance
        /// and reused from CachedMapColor afterwards.
        /// </summary>
        public static string GetRunColor(this RunInfo? run, DistrictConfiguration? districtConfiguration)
        {
            // Only an explicit false hides paths. A null configuration or null flag falls through
            // to normal colouring. The first palette entry is returned without caching it.
            if (districtConfiguration?.RunPathVisible == false)
            {
                return _runColors[0];
            }

            if (!string.IsNullOrEmpty(run.CachedMapColor))
            {
                return run.CachedMapColor;
            }

            lock (_runColorLock)
            {
                // if a fill color is already cached going to return it but incrementing the color index is important for accuracy
                // if a run was canceled we want its color to remain as they originally were so this is why we need to cache it
                if (run.RunId.HasValue && RunColorMatch.TryGetValue(run.RunId.Value, out var cachedColorIndex))
                {
                    run!.CachedMapColor = _runColors[cachedColorIndex];
                }
                else
                {
                    // Wrap before reading so the index never runs past the list. After all 19
                    // entries are used, index 19 resets to 0.
                    if (RunColorIndex >= _runColors.Count)
                    {
                        RunColorIndex = 0;
                    }

                    // Post-increment: take the current slot, then advance for the next run.
                    run!.CachedMapColor = _runColors[RunColorIndex++];

                    // Runs without a RunId get a colour but no mapping, so another instance of the
                    // same run may get a different colour.
                    if (run.RunId.HasValue)
                    {
                        // RunColorIndex - 1 is the slot just taken. TryAdd keeps the first mapping
                        // if the id is already present.
                        RunColorMatch.TryAdd(run.RunId.Value, RunColorIndex - 1);
                    }
                }
            }

            return run!.CachedMapColor;
        }

        /// <summary>
        /// Calculates the distance between two points in meter.
        /// </summary>
        /// <param name="point1">The first point</param>
        /// <param name="point2">The second point</param>
        /// <returns>The distance between point1 and point2 in meters</returns>
        public static double DistanceInMeters(this Point point1, Point point2)
        {
            var lat1 = point1.Y;
            var lat2 = point2.Y;
            var lon1 = point1.X;
            var lon2 = point2.X;

            // This uses the 6371 km radius directly, not EarthMeanRadiusInFeet.
            var R = 6371; // Radius of the earth in km
            var dLat = (lat2 * Math.PI / 180f) - (lat1 * Math.PI / 180f); // deg2rad below
            var dLon = (lon2 * Math.PI / 180f) - (lon1 * Math.PI / 180f);
            // Haversine formula. Points one degree of latitude apart give 6371 * π/180 ≈ 111.195
            // km, so about 111195 m.
            var a =
              Math.Sin(dLat / 2f) * Math.Sin(dLat / 2f) +
              Math.Cos(lat1 * Math.PI / 180f) * Math.Cos(lat2 * Math.PI / 180f) *
              Math.Sin(dLon / 2f) * Math.Sin(dLon / 2f)
              ;
            var c = 2f * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            var d = R * c; // Distance in km
            return d * 1000f; // convert to meter
        }

        /// <summary>
        /// Returns the vertex of the polyline that is closest to the given point
        /// </summary>
        /// <param name="pnt">The reference point</param>
        /// <param name="polyline">The line whose vertices are checked</param>
        /// <returns>The closest vertex as a point</returns>
        public static Point? GetClosestPointInLine(this Point pnt, LineString polyline)
        {
            // Returns the nearest vertex, not a projection onto a segment. An empty polyline
            // returns Point.Empty.
            Point ret = Point.Empty;
            ret.SRID = pnt.SRID;
            // Squared degree differences can never exceed 360² + 180² = 162000, so 1e9 is larger
            // than any real candidate.
            double? dMin = 1e9;
            //Get the minimum distance we are to check for
            for (var i = 0; i < polyline.NumPoints; i++)
            {
                // Calculate the distance between the two points
                var pntPoly = polyline[i];
                // Squared planar distance in degrees. Only the ordering matters here, so no square
                // root is taken.
                var curDist = (pntPoly.X - pnt.X) * (pntPoly.X - pnt.X) + (pntPoly.Y - pnt.Y) * (pntPoly.Y - pnt.Y);
                if (curDist < dMin)
                {
                    // if the found distance is the new min, then retain
                    dMin = curDist;
                    // and as a point is an Abstract Feature as is it's children. We need to initialize a point that allows to set coordinates
                    ret = _geometryServices.CreateGeometryFactory().CreatePoint(pntPoly);
                }
            }

            // return the coordinate closest in the line to the point passed
            return ret;
        }

        /// <summary>
        /// Returns the run details ordered by stop and direction sequence, from the start detail up to and including the end detail
        /// </summary>
        public static List<RunDetail> GetRunDetailsBetweenTwoDetailsIncludingEnd(this RunInfo run, RunDetail startDetail, RunDetail endDetail)
        {
            // This ordering matches BuildPath. IndexOf finds details by Equals, so both must be
            // members of run.RunDetail.
            var orderedDetails = run.RunDetail.OrderBy(d => d.RunStopSeq).ThenBy(d => d.DirectionSeq).ToList();
            var startIndex = orderedDetails.IndexOf(startDetail);
            var endIndex = orderedDetails.IndexOf(endDetail);

            // If either detail is absent from the run, an empty list is returned.
            if (startIndex == -1 || endIndex == -1)
            {
                return new List<RunDetail>();
            }

            // The end must not come before the start. A negative count makes GetRange throw.
            return orderedDetails.GetRange(startIndex, endIndex - startIndex + 1);
        }

        /// <summary>
        /// Checks if the run is delayed
        /// </summary>
        /// <param name="run"></param>
        /// <returns></returns>
        public static bool IsDelayed(this RunInfo run)
        {
            // The run counts as delayed when either the first or the last stop has a shifted time
            // different from its planned one.
            return (run.FirstStop?.StopTimeShifted != null && run.FirstStop.StopTimeShifted != run.FirstStop.StopTime)
                || (run.LastStop?.StopTimeShifted != null && run.LastStop.StopTimeShifted != run.LastStop.StopTime);
        }

        /// <summary>
        /// Returns the amount of minutes the run is shifted by
        /// </summary>
        /// <param name="run"></param>
        /// <returns></returns>
        public static double DelayAmount(this RunInfo run)
        {
            // Only the first stop's shift is reported. A missing stop or shift gives 0.
            return run.FirstStop?.StopTimeShiftedMinutes ?? 0;
        }

        /// <summary>
        /// Checks if the given run has already passed the received buffer
        /// </summary>
        public static bool IsCompleted(this RunInfo run, TimeProvider timeProvider, int routeMatchBuffer)
        {
            // Only the time of day is compared, so dates are ignored. A null end time makes the
            // comparison false.
            TimeSpan? endRun = run?.RunEndTimeShifted?.AddMinutes(routeMatchBuffer).TimeOfDay;
            TimeSpan timeCompare = timeProvider.GetLocalNow().TimeOfDay;

            return endRun < timeCompare;
        }

        /// <summary>
        /// Checks if the given run is between 'now' and the buffer
        /// </summary>
        public static bool IsActive(this RunInfo run, TimeProvider timeProvider, int routeMatchBuffer)
        {
            // Active means start - buffer < now < end + buffer, by time of day only. A null start
            // returns false.
            TimeSpan? startRun = run?.RunStartTimeShifted?.AddMinutes(routeMatchBuffer * -1).TimeOfDay;
            TimeSpan timeCompare = timeProvider.GetLocalNow().TimeOfDay;

            if (startRun < timeCompare)
            {
                TimeSpan? endRun = run?.RunEndTimeShifted?.AddMinutes(routeMatchBuffer).TimeOfDay;
                timeCompare = timeProvider.GetLocalNow().TimeOfDay;

                return endRun > timeCompare;
            }

            return false;
        }

        /// <summary>
        /// Parses DirectionGeomLine as WKT. Any other geometry type is reported to Sentry at Info
        /// level and null is returned.
        /// </summary>
        public static LineString? PointsFromDirectionLine(this RunDetail runDetail)
        {
            var geomText = runDetail.DirectionGeomLine;
            WKTReader reader = new WKTReader(_geometryServices);

            var reconstructedLine = reader.Read(geomText);

            if (reconstructedLine is LineString lineString)
            {
                return lineString;
            }

            SentrySdk.CaptureMessage("RunDetail_DirectionGeomLine_NoLineString", scope => scope.SetTag("geometry_type", reconstructedLine.GeometryType), SentryLevel.Info);
            return null;
        }

        /// <summary>
        /// Returns startingTime, plus the Time of later directions within the same stop segment,
        /// plus the absolute gap between the next stop's planned time and the shifted time of the
        /// next detail.
        /// </summary>
        public static double GetMinutesToNextStop(this RunInfo runInfo, RunDetail lastDetail, double startingTime)
        {
            double minutesCalculated = startingTime;
            var nextStop = runInfo.GetNextStopForStudentAfterDirection(lastDetail);
            DateTime? cutOffTime = nextStop?.PlannedStopTime;
            // If the next student stop is the stop of lastDetail, stay on the same sequence;
            // otherwise look at the following one.
            var nextStopSeq = lastDetail.StopId == nextStop?.StopId ? lastDetail.RunStopSeq : lastDetail.RunStopSeq + 1 /* next stop and direction; yes this may happen */;
            var nextStopTime = GetRunDetailStopTimeWithShift(runInfo, runInfo.RunDetail.FirstOrDefault(d => d.RunStopSeq == nextStopSeq));

            foreach (var detailOnTheWay in runInfo.RunDetail
                .Where(d => d.DirectionSeq > lastDetail.DirectionSeq && d.RunStopSeq == lastDetail.RunStopSeq)
                .OrderBy(d => d.DirectionSeq))
            {
                // Summing stops at the first direction without a Time, so later durations after a
                // gap are not added.
                if (detailOnTheWay.Time == null)
                {
                    break;
                }

                minutesCalculated += (double)detailOnTheWay.Time;
            }

            if (nextStopTime != null && cutOffTime != null)
            {
                // The sign is dropped. Cut-off 08:30 against 08:20, or 08:20 against 08:30, both
                // add 10 minutes.
                var substractedTimeSpan = cutOffTime - nextStopTime;
                minutesCalculated += Math.Abs(substractedTimeSpan.Value.TotalMinutes);
            }

            return minutesCalculated;
        }


        /// <summary>
        /// Returns the closest direction to the bus position where the distance is not greater than 150 feets
        /// </summary>
        /// <param name="run">A single instance of run</param>
        /// <param name="busStatus">The state of the bus in a moment in time</param>
        /// <returns>Provided there are Direction Lines, the closest direction together with its index and closest point</returns>
        public static (RunDetail? Detail, int DirectionIndex, Point? Point) GetClosestDirection(this RunInfo run, BusStatus busStatus)
        {
            // Longitude and Latitude must be set. .Value throws when either is null.
            return run.GetClosestDirection(
                (double)busStatus.Longitude!.Value,
                (double)busStatus.Latitude!.Value,
                busStatus.Heading
            );
        }

        /// <summary>
        /// Normalizes an angle in degrees to be within the range [0, 360).
        /// This means that negative angles are converted to their equivalent positive angles.
        /// For example, -90 degrees becomes 270 degrees.
        /// </summary>
        /// <param name="angle">The input angle in degrees, which may be negative or exceed 360.</param>
        /// <returns>The normalized angle in the range [0, 360).</returns>
        private static double NormalizeAngleDegrees(double angle)
        {
            // For example, -90 becomes 270 and 370 becomes 10.
            if (angle < 0)
            {
                angle += 360;
            }

            return angle % 360;
        }

        /// <summary>
        /// Returns the closest direction to the bus position where the distance is not greater than 150 feets
        /// </summary>
        /// <param name="run">A single instance of run</param>
        /// <param name="longitude">Current longitude for a bus</param>
        /// <param name="latitude">Current latitude for a bus</param>
        /// <param name="heading">Current heading for a bus</param>
        /// <returns>Provided there are Direction Lines, the closest direction together with its index and closest point</returns>
        public static (RunDetail? Detail, int DirectionIndex, Point? Point) GetClosestDirection(
            this RunInfo run,
            double longitude,
            double latitude,
            double? heading
        )
        {
            var busPosition = new Coordinate(longitude, latitude);
            var closestDistance = double.MaxValue;
            RunDetail? closestDirection = null;

            var closestDirectionIndex = -1;
            var ptOnLine = Point.Empty;
            // Details are walked in DirectionId order. Only a strictly smaller distance replaces
            // the best, so the earliest segment wins ties.
            foreach (var detail in run.RunDetail.OrderBy(d => d.DirectionId))
            {
                var poly = detail.PointsFromDirectionLine();
                if (poly is null)
                {
                    continue;
                }

                // Each consecutive vertex pair is one segment, so a line needs at least two points
                // to be considered.
                for (var i = 0; i < poly.NumPoints - 1; i++)
                {
                    var pointA = poly[i];
                    var pointB = poly[i + 1];

                    if (heading != null)
                    {
                        var headingAB = pointA.HeadingBetweenPoints(pointB);
                        var headingBC = NormalizeAngleDegrees(heading.Value);
                        // The raw difference lies in [0, 360). The fold below turns it into the
                        // smallest angle in [0, 180]. For 10 and 355: 345 → |345-180| = 165 →
                        // 180-165 = 15°.
                        var difference = Math.Abs(headingBC - headingAB);

                        //Mirroring the difference to account for cross-over (i.e. 10 and 355)
                        if (Math.Abs(180 - Math.Abs(difference - 180)) > 120)
                        {
                            // Segments pointing more than 120° away from the bus heading are
                            // skipped. With a null heading, every segment is checked.
                            continue;
                        }
                    }

                    LineString? lineToCheck = _geometryServices.CreateGeometryFactory().CreateLineString(
                        new[] { pointA, pointB }
                    );

                    // We want to calculate the distance between the geometries
                    var busPositionPoint = _geometryServices.CreateGeometryFactory().CreatePoint(busPosition);
                    // This picks whichever segment endpoint is nearer to the bus.
                    var currentPointInLine = busPositionPoint.GetClosestPointInLine(lineToCheck);
                    var distance = busPositionPoint.DistanceInMeters(currentPointInLine ?? Point.Empty);

                    // 150 ft / 3.2808399 ≈ 45.72 m. A segment is kept only if it is both the
                    // closest so far and within that range.
                    if (!(distance < closestDistance) || !(distance <= 150 / 3.2808399f))
                    {
                        continue;
                    }
                    
                    closestDirection = detail;
                    // This is the segment index within this detail's line, used as startIndex by
                    // GetPercentageOfDirectionLeft.
                    closestDirectionIndex = i;
                    closestDistance = distance;
                    ptOnLine = currentPointInLine ?? Point.Empty;
                }
            }

            // With no match, this returns (null, -1, Point.Empty).
            return (closestDirection, closestDirectionIndex, ptOnLine);
        }

        /// <summary>
        /// Returns true if the bus is within 50 ft of a stop for a run.
        /// </summary>
        /// <param name="runInfo">A RunInfo Instance to compare a bus position against</param>
        /// <param name="longitude">Current longitude for a bus</param>
        /// <param name="latitude">Current latitude for a bus</param>
        /// <returns>True when position received is near a stop</returns>
        public static bool IsNearAStop(this RunInfo runInfo, double longitude, double latitude)
        {
            //This is a nuance. The new service now brings some runs with an empty StopInfo list. In those cases, we cannot find a stop nearby
            if (!runInfo.StopsInfo.Any())
            {
                return false;
            }

            // X is longitude and Y is latitude, matching the stop points below.
            Point busPoint = new Point(longitude, latitude);

            // The created point requires that we keep X,Y consistent with the Lat/Lon of the station. WKT requires it to be XY
            foreach (var stop in runInfo.StopsInfo)
            {
                // Stops missing either coordinate are skipped.
                if (!stop.StopLong.HasValue || !stop.StopLat.HasValue)
                {
                    continue;
                }

                var pointStop = new Point(stop.StopLong.Value, stop.StopLat.Value);

                // Calculate the geographical distance between the Bus and the Stop
                var distanceInMeters = busPoint.DistanceInMeters(pointStop);
                // Threshold is 150 ft (≈ 45.7 m) for stops without a LocationName and 1000 ft (≈
                // 304.8 m) for named ones.
                var minDistance = (string.IsNullOrEmpty(stop.LocationName) ? 150 : 1000) / 3.2808399f;
                if (distanceInMeters <= minDistance)
                {
                    // When the stop is in this proximity return it immediately, since stops are laid ordered from first to last
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calculates the heading in degrees from the first coordinate to the second one
        /// </summary>
        /// <param name="pt1">The starting coordinate</param>
        /// <param name="pt2">The ending coordinate</param>
        /// <returns>The heading in the range [0, 360)</returns>
        public static double HeadingBetweenPoints(this Coordinate pt1, Coordinate pt2)
        {
            // A Coordinate deconstructs as (X, Y), which is (lon, lat) here.
            var (lon1, lat1) = pt1;
            var (lon2, lat2) = pt2;

            lat1 = lat1 * Math.PI / 180;
            lat2 = lat2 * Math.PI / 180;

            double dLon = (lon2 - lon1) * Math.PI / 180;

            // Initial great-circle bearing, measured clockwise from north. Heading due east along
            // the equator gives x = sin(dLon) and y = 0, so the angle is 90°.
            double x = Math.Sin(dLon) * Math.Cos(lat2);
            double y = (Math.Cos(lat1) * Math.Sin(lat2)) - (Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon));
            var angle = Math.Atan2(x, y);

            // Shifts atan2's (-180, 180] into [0, 360). For example, -90 becomes 270.
            return ((angle * 180 / Math.PI) + 360) % 360;
        }

        /// <summary>
        /// Returns the next stop after the provided direction that a student will be delayed until the bus reaches.
        /// </summary>
        public static StopInfo? GetNextStopForStudentAfterDirection(this RunInfo run, RunDetail runDetail)
        {
            // Null when the detail or its StopTime is missing.
            DateTime? stopTime = run.GetRunDetailStopTimeWithShift(runDetail);

            if (stopTime == null)
            {
                return null;
            }

            // The first stop is returned while the time is before its planned time. After that,
            // the last stop is returned while before its planned time; otherwise null.
            if (stopTime < run.FirstStop?.PlannedStopTime)
            {
                return run.FirstStop;
            }
            
            if (stopTime < run.LastStop?.PlannedStopTime)
            {
                return run.LastStop;
            }

            return null;
        }
        
        /// <summary>
        /// Evaluates how close the bus' located directy is within a RunDetail' line
        /// A ration between the individual distance of the current point the bus is from the start and the entirity of the directyion
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="busStatus"></param>
        /// <param name="startIndex"></param>
        /// <returns>The percentage the bus has travelled within a RunDetail between range 0 and 1</returns>
        public static double? GetPercentageOfDirectionLeft(this RunDetail detail, BusStatus busStatus, int startIndex)
        {
            // Without a stored Distance, no ratio can be formed.
            if (detail.Distance == null)
            {
                return null;
            }

            // Both bus coordinates must be set; the casts throw on null.
            var currentCoordinate = new Coordinate(
                (double)busStatus.Longitude!,
                (double)busStatus.Latitude!
            );

            var direction = detail.PointsFromDirectionLine();
            var currentDistance = 0d;

            if (direction is not null && direction.NumPoints > 1)
            {
                // Sums the planar length, in degrees as NTS Distance is Cartesian, from the bus's
                // segment to the end of the line. This is the part still to travel.
                for (var i = startIndex; i < direction.NumPoints - 1; i++)
                {
                    var prevDirectionPoint = _geometryServices.CreateGeometryFactory().CreatePoint(direction[i]);
                    var nextDirectionPoint = _geometryServices.CreateGeometryFactory().CreatePoint(direction[i + 1]);

                    if (i == startIndex)
                    {
                        // The intersection is non-empty only when the bus sits exactly on one of
                        // the segment's endpoints. Otherwise the bus-to-next-vertex distance is
                        // used.
                        var differentiatedLine =
                            _geometryServices.CreateGeometryFactory().CreateMultiPoint(new[]
                            {
                                prevDirectionPoint,
                                nextDirectionPoint
                            }).Intersection(_geometryServices.CreateGeometryFactory().CreatePoint(currentCoordinate));

                        currentDistance += differentiatedLine.IsEmpty
                            ? _geometryServices.CreateGeometryFactory().CreatePoint(currentCoordinate).Distance(nextDirectionPoint)
                            : differentiatedLine.Distance(nextDirectionPoint);
                    }
                    else
                    {
                        currentDistance += prevDirectionPoint.Distance(nextDirectionPoint);
                    }
                }
            }

            var totalDistance = (double)detail.Distance.Value;
            // bad distance calculation
            if (currentDistance > totalDistance)
            {
                return null;
            }

            // The result is the fraction left, e.g. 0.25 of the total. With Distance 0 and nothing
            // remaining, 0/0 gives NaN.
            return currentDistance / totalDistance;
        }

        /// <summary>
        /// This builds and caches the path as a side effect.
        /// </summary>
        public static bool HasPath(this RunInfo run)
        {
            var list = run.BuildPath();
            if (list == null) return false;
            return list.Any();
        }

        public static void SetExtent(this RunInfo run, MyExtent extent)
        {
            // BuildPath fills CachedExtent as (MinLon, MinLat, MaxLon, MaxLat). The two calls
            // below feed it as (lat, lon) for the min corner, then the max corner.
            if (run.CachedExtent == null) run.BuildPath();
            if (run.CachedExtent == null) return;
            extent.ReadLatLon(run.CachedExtent.Value.Item2, run.CachedExtent.Value.Item1);
            extent.ReadLatLon(run.CachedExtent.Value.Item4, run.CachedExtent.Value.Item3);
        }

        /// <summary>
        /// The extent grows over every run. An empty list returns an untouched MyExtent.
        /// </summary>
        public static MyExtent GetExtentFromRunList(this IList<RunInfo> runs)
        {
            var extent = new MyExtent();
            foreach (var run in runs)
            {
                run.SetExtent(extent);
            }

            return extent;
        }

        /// <summary>
        /// Flattens all direction-line vertices, in stop then direction order, into [lon, lat]
        /// pairs. The result is cached on the run, so later RunDetail changes are not seen while
        /// CachedMapPath stays set.
        /// </summary>
        public static List<double>[] BuildPath(this RunInfo run)
        {
            if (run.CachedMapPath is List<double>[] cachedResult)
            {
                return cachedResult;
            }

            var extent = new MyExtent();
            var list = new List<List<double>>();
            var detail = run.RunDetail.OrderBy(d => d.RunStopSeq).ThenBy(d => d.DirectionSeq).ToArray();

            if (detail.Length > 0)
            {
                foreach (var dt in detail)
                {
                    var poly = dt.PointsFromDirectionLine();
                    if (poly != null && poly.NumPoints > 0)
                    {
                        for (var i = 0; i < poly.NumPoints; i++)
                        {
                            var curPoint = new List<double>();
                            var pnt = poly[i];
                            extent.ReadLonLat(pnt.X, pnt.Y);
                            curPoint.Add(pnt.X);
                            curPoint.Add(pnt.Y);
                            list.Add(curPoint);
                        }
                    }
                }
            }

            var resultList = list.ToArray();
            run.CachedMapPath = resultList;
            // With no vertices, the extent is whatever a new MyExtent holds.
            run.CachedExtent = (extent.MinLongitude, extent.MinLatitude, extent.MaxLongitude, extent.MaxLatitude);
            return resultList;
        }

        /// <summary>
        /// Checks if the current run is active on the provided day
        /// </summary>
        /// <param name="runInfo"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static bool DateTimeExistsInRunningDays(this RunInfo runInfo, DateTime dateTime)
        {
            // Compares calendar dates only. A null run or RunningDays gives false.
            return runInfo?.RunningDays?.Any(dt => dt?.Date == dateTime.Date) == true;
        }

        /// <summary>
        /// Returns -1 when either planned time is missing. A last stop planned before the first
        /// gives a negative value.
        /// </summary>
        public static double GetTotalPlannedTimeOnBus(this RunInfo runInfo)
        {
            DateTime? firstStopTime = runInfo.FirstStop?.PlannedStopTime;
            if (firstStopTime == null)
            {
                return -1;
            }

            DateTime? lastStopTime = runInfo.LastStop?.PlannedStopTime;
            if (lastStopTime == null)
            {
                return -1;
            }

            return (lastStopTime - firstStopTime).Value.TotalMinutes;
        }

        /// <summary>
        /// Returns the total time in mins on board. If the actual time is not available returns time in planned times.
        /// </summary>
        public static double GetTotalActualTimeOnBus(this RunInfo runInfo)
        {
            // Each end falls back on its own, so an actual time can be paired with a planned one.
            DateTime? firstStopTime = runInfo.FirstStop?.ActualStopTime ?? runInfo.FirstStop?.PlannedStopTime;
            if (firstStopTime == null)
            {
                return -1;
            }

            DateTime? lastStopTime = runInfo.LastStop?.ActualStopTime ?? runInfo.LastStop?.PlannedStopTime;
            if (lastStopTime == null)
            {
                return -1;
            }

            return (double)((lastStopTime - firstStopTime)?.TotalMinutes)!;
        }

        public static DateTime? GetRunDetailStopTimeWithShift(this RunInfo runInfo, RunDetail runDetail)
        {
            if (runDetail == null)
            {
                return null;
            }

            // The first stop's shift is applied to every detail.
            var delayAmount = runInfo.FirstStop?.StopTimeShiftedMinutes ?? 0;
            var stopTime = runDetail.StopTime;

            if (delayAmount == 0)
            {
                return stopTime;
            }

            // Advanced runs keep their unshifted stop time.
            if (runInfo.IsAdvanced)
            {
                return stopTime;
            }

            return stopTime?.AddMinutes(delayAmount);
        }
    }
}
