namespace GalroRix.Models
{
    public static class RegexConstants
    {
        /// <summary>
        /// Each dot-separated part after the domain needs two or more word characters.
        /// </summary>
        public static readonly string Email = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";
    }
}
