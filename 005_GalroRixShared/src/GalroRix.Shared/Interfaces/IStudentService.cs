/*
 * Declares student lookup and caching. GetMyStudentsAsync can bypass the cache, and scan and ETA
 * updates target cached students. StudentListUpdateCallback lets subscribers react to changes in
 * the student list.
 */
using GalroRix.Models;
using GalroRix.Shared.Models;

namespace GalroRix.Shared.Interfaces;

public interface IStudentService
{
    event EventHandler<StudentEventArgs>? StudentListUpdateCallback;

    ValueTask UpdateLastScanAsync(int studentId, Scan scan);
    ValueTask<MyRideStudent?> FindStudentAsync(int studentId);
    ValueTask<IList<MyRideStudent>?> GetMyStudentsAsync(bool skipCache = false);
    ValueTask ClearStudents();
    ValueTask UpdateStudentsCacheAsync(IList<MyRideStudent> students);
    ValueTask UpdateEtaAsync(RunInfo runInfo, EtaStatus status, bool includeFirstStop = false, bool includeLastStop = false, int minutes = 0);
}
