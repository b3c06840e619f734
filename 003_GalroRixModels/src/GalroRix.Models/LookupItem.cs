namespace GalroRix.Models
{
	/// <summary>
	/// This class is used to populate dropdown like items, If id,guid,or whatever is used is greater than a byte or string use this class instead of KeyValue
	/// </summary>
	public struct LookupItem
	{
        private int? _lookupID;
        private short? _code;
        private string? _text;
        private string? _value;
        private string? _groupText;
        private string? _groupValue;

        /// <summary>
        /// Runs only for new LookupItem(); default values and array elements skip it, so GroupText
        /// and GroupValue are null there, not empty.
        /// </summary>
        public LookupItem()
        {
            _lookupID = null;
            _code = null;
            _value = null;
            _text = null;
            _groupText = string.Empty;
            _groupValue = string.Empty;
        }

        /// <summary>
        /// Readonly getters let readonly or in instances be read without a defensive copy.
        /// </summary>
        public int? Id { readonly get => _lookupID; set => _lookupID = value; }
        public short? Code { readonly get => _code; set => _code = value; }
        public string? Value { readonly get => _value; set => _value = value; }
        public string? Text { readonly get => _text; set => _text = value; }
        public string? GroupText { readonly get => _groupText; set => _groupText = value; }
        public string? GroupValue { readonly get => _groupValue; set => _groupValue = value; }
    }
}
