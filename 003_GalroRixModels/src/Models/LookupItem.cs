namespace GalroRix.Models
{
    /// <summary>
    /// Id and Text are both strings, so numeric keys are carried as text.
    /// </summary>
    public class LookupItem
    {
        /// <summary>
        /// Set it up to initialize this lookup item
        /// </summary>
        public LookupItem() {}
        /// <summary>
        /// Takes text first and id second, the reverse of the property order.
        /// </summary>
        public LookupItem(string text,string id)
        {
            this.Text = text;
            this.Id = id;
        }
        public string Id { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Returns null when Text is unset.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
