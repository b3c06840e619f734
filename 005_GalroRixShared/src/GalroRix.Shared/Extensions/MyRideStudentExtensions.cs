using GalroRix.Models;

namespace GalroRix.Shared.Extensions;

public static class MyRideStudentExtensions
{
    /// <summary>
    /// Syntactic sugar. Returns "n/a" if the string is null or empty, otherwise returns the
    /// contents of the string itself.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string ToAvailableString(this string value)
    {
        // Only null and "" count as missing; whitespace is returned unchanged.
        return !string.IsNullOrEmpty(value) ? value : "n/a";
    }

    private static readonly object EnsureAllRunsHavePathColorsLock = new();

    /// <summary>
    /// Ensure that index of colors start at [index] at 0 when calling this GetRunColor for all runs.
    /// Should only ever be called with the full list. Call this right after student info has been received. 
    /// </summary>
    /// <param name="students"></param>
    public static void EnsureAllRunsHavePathColors(this IList<MyRideStudent> students, DistrictConfiguration? districtConfiguration)
    {
        // Ensure that none of the students' runs have a path color that already exists.
        if (students is null || !students.Any())
            { return; }

        // RunColorIndex is static and shared, so the reset and the full pass run under one lock;
        // without it two calls could interleave and restart each other's numbering.
        lock (EnsureAllRunsHavePathColorsLock)
        {
            RunInfoExtensions.RunColorIndex = 0;
            // Runs are visited in student order, then run order, so colors depend on list order;
            // SelectMany is lazy and is enumerated inside the lock.
            var runs = students.SelectMany(s => s.RunInfo);
            foreach (var run in runs)
            {
                run.GetRunColor(districtConfiguration);
            }
        }
    }
}
