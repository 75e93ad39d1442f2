namespace mbs
{
    /// <summary>
    /// What leads a pod: one of its animats, or a focal point.
    /// </summary>
    public enum mbsPODLEADERTYPE
    {
        ANIMAT,
        FOCALPOINT
    }
}
