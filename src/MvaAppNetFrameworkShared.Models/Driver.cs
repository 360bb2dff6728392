namespace MvaAppNetFrameworkShared.Models
{
    /// <summary>
    /// An installed driver package: its INF's original name and the oemNN.inf name it was
    /// published under.
    /// </summary>
    public class Driver
    {
        public string OriginalName { get; set; }

        public string PublishedName { get; set; }
    }
}
