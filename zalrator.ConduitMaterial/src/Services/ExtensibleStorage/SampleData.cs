namespace zalrator.ConduitMaterial.Services.ExtensibleStorage
{
    // sample of class to be stored
    public class SampleData
    {
        /// <summary>
        /// Sample type, not used by the storage configured here.
        /// </summary>
        public string Id { get; set; }
        public string SomeRandomString { get; set; }
        public double Quantity { get; set; }
    }
}
