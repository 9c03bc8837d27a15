using System.DirectoryServices;

namespace ADLibrary
{
    /// <summary>
    /// The result of GetADObjects; searchResult is null when the search failed.
    /// </summary>
    public class ADObjectCollection
    {
        public SearchResultCollection searchResult = null;
    }
}
