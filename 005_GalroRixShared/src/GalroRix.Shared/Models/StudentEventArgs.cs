using System;
using System.Collections.Generic;
using GalroRix.Models;

namespace GalroRix.Shared.Models;
/// <summary>
/// EventArgs pertaining to changes in selected students.
/// </summary>
public class StudentEventArgs : EventArgs
{
    public StudentEventArgs(IList<MyRideStudent> students)
    {
        // Stores the list reference as given, so later changes show in handlers.
        Students = students;
    }

    public IList<MyRideStudent> Students { get; set; }
}
