/*
 * Holds one release note's version, language and text, each defaulting to empty.
 */
namespace GalroRix.Models
{
    public class ReleaseNote 
    {
        public string Version { get; set; } = string.Empty;
        public string Language { get; set; }= string.Empty;
        public string Description { get; set; }= string.Empty;
    }
}
