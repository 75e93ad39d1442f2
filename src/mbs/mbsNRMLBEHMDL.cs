namespace mbs
{
    /// <summary>
    /// One of a species' behaviours, known by its name.
    /// </summary>
    public struct mbsNRMLBEHMDL
    {
        public string szName;
    }
}
