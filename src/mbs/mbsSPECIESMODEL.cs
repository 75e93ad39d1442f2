namespace mbs
{
    /// <summary>
    /// Structure that contains all the parameters values for a species.
    /// </summary>
    public class mbsSPECIESMODEL
    {
        /// <summary>
        /// Currently running libary's super version.
        /// </summary>
        public uint mbsLibVerSuper;
        /// <summary>
        /// Currently running libary's sub version.
        /// </summary>
        public uint mbsLibVerSub;
        /// <summary>
        /// This model's super version.
        /// </summary>
        public uint speVerSuper;
        /// <summary>
        /// This model's sub version.
        /// </summary>
        public uint speVerSub;
        /// <summary>
        /// Short description of the model.
        /// </summary>
        public string szSpeciesShrtDscrptn;
        /// <summary>
        /// Long comment to be attached with the model.
        /// </summary>
        public string szSpeciesLongComment;
        /// <summary>
        /// Matches an integer constant defined in the wrapper library.
        /// </summary>
        public int speciesGroup;
        /// <summary>
        /// Matches an integer constant defined in the wrapper library.
        /// </summary>
        public int speciesName;
        /// <summary>
        /// Year portion of the date/time stamp showing when the model was created.
        /// </summary>
        public int year;
        /// <summary>
        /// Month portion of the date/time stamp showing when the model was created.
        /// </summary>
        public int month;
        /// <summary>
        /// Day portion of the date/time stamp showing when the model was created.
        /// </summary>
        public int day;
        /// <summary>
        /// Hour portion of the date/time stamp showing when the model was created.
        /// </summary>
        public int hour;
        /// <summary>
        /// Minute portion of the date/time stamp showing when the model was created.
        /// </summary>
        public int min;
        /// <summary>
        /// Second portion of the date/time stamp showing when the model was created.
        /// </summary>
        public int sec;
        /// <summary>
        /// This model's unique Identification number.
        /// </summary>
        public int id;
        /// <summary>
        /// Count of entries meant for initialBehavior. Nothing in this class keeps the two in step,
        /// so whoever fills or resizes the array must update this count as well.
        /// </summary>
        public int initBehSpanCnt;
        /// <summary>
        /// Array of behavior transitions used at the start. It may be null until assigned, so
        /// readers should not assume it has initBehSpanCnt entries.
        /// </summary>
        public mbsBEHTRAN[] initialBehavior;
        public mbsACSTCAVRSNMDL acousticAversion;
        public double shoreFollowDepth;
        public double minSeedDepth;
        public double deepWaterSeedingDepth;
        /// <summary>
        /// Stored as an int rather than a bool, so it can sit alongside deepWaterSeedingDepth as a
        /// separate setting.
        /// </summary>
        public int deepWaterSeedingDepthEnabled;
        /// <summary>
        /// Count of entries meant for the behavior array. No code here ties it to behavior.Length,
        /// so the two must be changed together.
        /// </summary>
        public int behaviorCount;
        public mbsNRMLBEHMDL[] behavior;        

    }
}
