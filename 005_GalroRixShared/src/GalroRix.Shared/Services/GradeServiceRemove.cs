/*
 * Returns a success code with a new, empty grade list every time, without any network or storage
 * access and without awaiting anything.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalroRix.Shared.Services
{
    /// <summary>
    /// Grade service for the v2 API.
    /// </summary>
    public class GradeServiceRemove : Interfaces.IGradeServiceRemove
    {
        /// <inheritdoc/>
        public async ValueTask<(ErrorCodes ErrorCode, List<GalroRix.Models.Grade>? Data)> GetGradesAsync()
        {
            var gradeList = new List<GalroRix.Models.Grade>();
            return (ErrorCodes.Success, gradeList);
        }
    }
}
