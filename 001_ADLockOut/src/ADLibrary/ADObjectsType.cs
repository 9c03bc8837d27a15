namespace ADLibrary
{
    /// <summary>
    /// The kinds of directory objects GetADObjects can look for.
    /// </summary>
    public enum ADObjectsType
    {
        AD_Users
    }
}
