/*
 * Holds a program's identifier, name and short code.
 */
using System.ComponentModel.DataAnnotations;

namespace GalroRix.Models
{
    public class Program
    {
        public int ProgramId { get; set; }
        public string ProgramName { get; set; }
        public string ProgramCode { get; set; }
    }
}
