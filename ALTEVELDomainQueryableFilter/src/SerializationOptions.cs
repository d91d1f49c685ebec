namespace ALTEVEL.Domain.QueryableFilter
{
    public class SerializationOptions
    {
        /// <summary>
        /// Initializes a new instance of the SerializationOptions class.
        /// </summary>
        public SerializationOptions()
        {
            // By default, properties that are null are still written out.
            IncludeNulls = true;
        }

        public string[] IncludeProperties { get; set; }

        /// <summary>
        /// Default value is true.
        /// </summary>
        public bool IncludeNulls { get; set; }
    }
}
