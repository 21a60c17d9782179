namespace BrariVan.Core.BOM.Metadata
{
    /// <summary>
    /// One metadata object: a row of the Metadata table.
    /// </summary>
    public class Metadata
    {
        #region Attributes
        public int Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
        #endregion
    }
}
