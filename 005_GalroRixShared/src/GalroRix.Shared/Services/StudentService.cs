/*
 * Keeps the user's student list in three tiers: an in-memory list reused for 60 seconds, a
 * settings-store entry saved for 15 minutes, and the network. GetMyStudentsAsync is the central
 * path, and only one call at a time may read the store or network. Other methods patch the
 * in-memory list and write it back through UpdateStudentsCacheAsync, which saves and raises
 * StudentListUpdateCallback. ETA changes are applied to every run with the same id and also saved
 * per run for an hour. After each network fetch, those saved ETAs are re-applied. A district
 * change forces a network refresh.
 */
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Models;
using Refit;

namespace GalroRix.Shared.Services;

public class StudentService : IStudentService
{
    /// <summary>
    /// Key for the saved student list; per-run ETA entries use RunEtaKey followed by an underscore
    /// and the run id.
    /// </summary>
    private const string CurrentStudentKey = "CURRENT_STUDENTS";
    private const string RunEtaKey = "RUN_ETA";

    private readonly ILogger<StudentService> _logger;
    private readonly INetworkService _networkService;
    private readonly ISimpleSettings _simpleSettings;
    private readonly IDistrictInformationService _districtInformationService;
    private IList<MyRideStudent> _students = [];
    /// <summary>
    /// Starting at MinValue makes the first call fail the 60-second memory check.
    /// </summary>
    private DateTime _lastMemoryUpdate = DateTime.MinValue;
    /// <summary>
    /// Single-slot lock serialising store and network fetches; waiters give up after 15 seconds.
    /// </summary>
    private readonly SemaphoreSlim _studentFetchLock = new(1, 1);

    /// <summary>
    /// The empty delegate lets the event be raised without a null check when nobody has subscribed.
    /// </summary>
    public event EventHandler<StudentEventArgs> StudentListUpdateCallback = delegate { };

    public StudentService(ILogger<StudentService> logger, INetworkService networkService, ISimpleSettings simpleSettings,
        IDistrictInformationService districtInformationService)
    {
        _logger = logger;
        _networkService = networkService;
        _simpleSettings = simpleSettings;
        _districtInformationService = districtInformationService;

        _districtInformationService.DistrictInformationChanged +=
            DistrictInformationServiceOnDistrictInformationChanged;
    }

    /// <summary>
    /// An event handler must return void, so the try/catch keeps a failed refresh from escaping the
    /// async void method.
    /// </summary>
    private async void DistrictInformationServiceOnDistrictInformationChanged(object? sender, EventArgs e)
    {
        _logger.LogInformation("District changed, updating students");

        try
        {
            await GetMyStudentsAsync(true);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to update students after district change");
        }
    }

    public async ValueTask UpdateLastScanAsync(int studentId, Scan scan)
    {
        // Update in-memory record
        if (_students?.Any() == true)
        {
            // Only a student already in memory is patched; with an empty list or no match nothing
            // is saved and no event is raised.
            var matchingStudent =
                _students.FirstOrDefault(s => s.StudentId == studentId);
            if (matchingStudent != null)
            {
                matchingStudent.LastScan = scan;

                await UpdateStudentsCacheAsync(_students).ConfigureAwait(false);

                StudentListUpdateCallback(this, new StudentEventArgs(_students));
            }
        }
    }

    public async ValueTask<MyRideStudent?> FindStudentAsync(int studentId)
    {
        MyRideStudent? match = null;

        if (_students?.Any() == true)
        {
            match = _students.FirstOrDefault(s => s.StudentId == studentId);
        }

        if (match != null)
        {
            return match;
        }

        // On a miss this may still return the same fresh memory list, in which case the second
        // search also yields null.
        await GetMyStudentsAsync().ConfigureAwait(false);

        return _students?.FirstOrDefault(s => s.StudentId == studentId);
    }

    public async ValueTask<IList<MyRideStudent>> GetMyStudentsAsync(bool skipCache = false)
    {
        IList<MyRideStudent>? availableStudents = new List<MyRideStudent>();

        bool isDataAvailable = false;

        var span = DateTime.UtcNow - _lastMemoryUpdate;
        // For example, an update 30 seconds ago with two students returns memory without taking
        // the lock; at 61 seconds, with an empty list, or with skipCache, it continues.
        if (span.TotalSeconds < 60 && _students?.Any() == true && !skipCache)
        {
            _logger.LogInformation("Returning students from memory cache.");
            return _students;
        }

        _logger.LogInformation("Fetching students from cache or network. SkipCache: {skipCache}", skipCache);

        var fetchLockAvailable = await _studentFetchLock.WaitAsync(TimeSpan.FromSeconds(15));
        if (!fetchLockAvailable)
        {
            // After 15 seconds of waiting it returns whatever is in memory; the lock was not
            // acquired, so it is not released.
            return _students ?? [];
        }

        _logger.LogInformation("Fetching students from cache or network. SkipCache: {skipCache} - Lock Acquired.", skipCache);

        try
        {
            var existingStudents = await _simpleSettings.GetItem<IList<MyRideStudent>>(CurrentStudentKey).ConfigureAwait(false);
            // True only when a stored entry exists and the extension reports it unexpired, in
            // which case availableStudents receives its list.
            var isCacheAvailable = existingStudents?.TryGetSettingIfNotExpires(out availableStudents) == true;

            // The network is used when skipCache is set, the stored entry is missing or expired,
            // or it holds no students.
            if (skipCache || !isCacheAvailable || availableStudents is not { Count: > 0 })
            {
                _logger.LogInformation(
                    "Fetching students from network. SkipCache: {skipCache}. CacheAvailable: {isDataAvailable} StudentsAvailable: {studentsAvailable}, Students: {studentCount}",
                    skipCache, isCacheAvailable, availableStudents is { Count: > 0 }, availableStudents?.Count ?? 0);

                var response = await _networkService
                    .GetStudentsAsync(_districtInformationService.ProxyLocation,
                        skipCache ? CacheFlags.ForceRefresh : CacheFlags.Default).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    availableStudents = response.Content;

                    isDataAvailable = true;
                }
                else
                {
                    // On a failed request the stored list is used even if expired, so stale
                    // students are preferred over an empty list.
                    if (existingStudents?.Setting?.Any() == true)
                    {
                        availableStudents = existingStudents.Setting;
                    }
                }
            }

            // Memory becomes empty when both network and store give nothing; the timestamp is
            // refreshed either way, restarting the 60-second window.
            _students = availableStudents ?? [];
            _lastMemoryUpdate = DateTime.UtcNow;

            // Only fresh network data gets path colours, ETA re-application, saving and the event;
            // data read from the store is returned as it is.
            if (isDataAvailable)
            {
                _logger.LogInformation("New student data, updating cache.");
                
                // Before returning data, ensure all the runs have a PathColor
                _students.EnsureAllRunsHavePathColors(_districtInformationService?.DistrictConfiguration);
                
                // Re-applies unexpired ETAs saved by UpdateEtaAsync, so locally recorded ETAs
                // survive a network refresh.
                var dataToConsume = _students.SelectMany(s => s.RunInfo!);
                foreach (var run in dataToConsume)
                {
                    var eta = await _simpleSettings.GetItem<EtaCache>($"{RunEtaKey}_{run.RunId}").ConfigureAwait(false);
                    if (eta.TryGetSettingIfNotExpires(out var etaCache))
                    {
                        UpdateRunFromEtaCache(run, etaCache);
                    }
                }

                await _simpleSettings.SaveItem(CurrentStudentKey, _students, TimeSpan.FromMinutes(15))
                    .ConfigureAwait(false);

                _logger.LogInformation("New student data, updating cache. - Done.");

                StudentListUpdateCallback(this, new StudentEventArgs(_students));
            }
        }
        finally
        {
            _logger.LogInformation("Releasing student fetch lock.");
            
            // Releasing in finally means a thrown storage or network error does not make later
            // fetches wait 15 seconds.
            _studentFetchLock.Release();
        }

        return _students ?? [];
    }

    public async ValueTask ClearStudents()
    {
        // Clears in place without touching the timestamp; the empty list alone fails the memory
        // check, so the next call fetches again.
        _students?.Clear();
        
        await _simpleSettings.RemoveItem(CurrentStudentKey).ConfigureAwait(false);
    }

    public async ValueTask UpdateStudentsCacheAsync(IList<MyRideStudent> students)
    {
        // The timestamp is not reset here, so the memory window still counts from the last fetch.
        _students = students;

        await _simpleSettings.SaveItem(CurrentStudentKey, students, TimeSpan.FromMinutes(15))
            .ConfigureAwait(false);

        StudentListUpdateCallback(this, new StudentEventArgs(_students));
    }

    public async ValueTask UpdateEtaAsync(RunInfo runInfo, EtaStatus etaStatus, bool includeFirstStop = false,
        bool includeLastStop = false, int minutes = 0)
    {
        // Reading through the memory tier means the runs found below are usually the same objects
        // the rest of the app holds.
        var students = await GetMyStudentsAsync(false).ConfigureAwait(false);
        // The status is stored as an int and a missing RunId becomes 0.
        var eta = new EtaCache
        {
            RunId = runInfo.RunId.GetValueOrDefault(),
            EtaStatus = (int)etaStatus,
            Minutes = minutes,
            UpdateFirstStop = includeFirstStop,
            UpdateLastStop = includeLastStop
        };

        // update the original run which is owned by another component
        UpdateRunFromEtaCache(runInfo, eta);

        // Find any other runs throughout the students that must be updated
        var runs = students
            .SelectMany(s => s.RunInfo!)
            .Where(r => r.RunId == runInfo.RunId).ToList();
        // When no student run shares this id, only the passed run changes and nothing is saved.
        if (!runs.Any())
        {
            // Nothing to update
            return;
        }

        // Update all runs in memory
        foreach (var run in runs)
        {
            UpdateRunFromEtaCache(run, eta);
        }

        // Save for later use, in case of available network
        var key = $"{RunEtaKey}_{eta.RunId}";
        // Kept an hour, longer than the 15-minute student entry, so a network fetch within that
        // hour still gets this ETA re-applied.
        await _simpleSettings.SaveItem(key, eta, TimeSpan.FromHours(1))
            .ConfigureAwait(false);

        // Saves the patched list and raises the update event for listeners.
        await UpdateStudentsCacheAsync(students).ConfigureAwait(false);
    }

    internal static void UpdateRunFromEtaCache(RunInfo run, EtaCache etaCache)
    {
        // Handle the enum. It may be invalid from improper data
        run.SetVehicleStatus((EtaStatus)etaCache.EtaStatus);

        // The status is always set, but minutes only overwrite the flagged stops; for example,
        // UpdateFirstStop true, UpdateLastStop false and Minutes 5 give the first stop 5 and leave
        // the last stop unchanged.
        if (etaCache.UpdateFirstStop && run.FirstStop != null)
        {
            run.FirstStop.EtaMinutes = etaCache.Minutes;
        }

        if (etaCache.UpdateLastStop && run.LastStop != null)
        {
            run.LastStop.EtaMinutes = etaCache.Minutes;
        }
    }
}
