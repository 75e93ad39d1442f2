/*
 * Exercises the C3mbs container of species, pods, pod members and lone individuals through its
 * public add, delete, count and lookup calls, checking both returned mbsRESULT codes and the
 * counts left afterwards. Two helpers build inputs: Model makes a species model from a
 * shore-following depth and behavior names, and Positions makes a given number of distinct
 * positions. Each test starts from a new C3mbs, adds species first and then pods or individuals
 * against those species indices. Later tests check that bad indices and bad arguments return
 * specific error codes and leave the stored counts unchanged.
 */
using mbs;
using Xunit;

public class ScenarioTests
{
    /// <summary>
    /// Sets behaviorCount to the number of names and sizes the behavior array to match, so the
    /// model is consistent unless a test edits it afterwards; minSeedDepth is always -5.0, which
    /// the first test reads back.
    /// </summary>
    internal static mbsSPECIESMODEL Model(double ShoreFollowDepth, params string[] Names)
    {
        mbsSPECIESMODEL model = new mbsSPECIESMODEL { shoreFollowDepth = ShoreFollowDepth, minSeedDepth = -5.0, behaviorCount = Names.Length, behavior = new mbsNRMLBEHMDL[Names.Length] };
        for (int i = 0; i < Names.Length; i++) model.behavior[i].szName = Names[i];
        return model;
    }

    /// <summary>
    /// Each position differs by index, for example Count 2 gives (30, -120, -10) and (31, -121,
    /// -20).
    /// </summary>
    internal static mbsPosition[] Positions(int Count)
    {
        mbsPosition[] p = new mbsPosition[Count];
        for (int i = 0; i < Count; i++) p[i] = new mbsPosition { latitude = 30 + i, longitude = -120 - i, depth = -10 * (i + 1) };
        return p;
    }

    [Fact]
    public void AddSpeciesTakesTheModel()
    {
        C3mbs c = new C3mbs();
        Assert.Equal(mbsRESULT.OK, c.addSpecies(Model(-2.5, "Travel", "Forage")));
        Assert.Equal(1, c.getSpeciesCount());
        Assert.Equal(2, c.getNumberOfBehaviorsModeledInSpecies(0));
        Assert.Equal("Travel", c.GetBehaviorName(0, 0));
        Assert.Equal("Forage", c.GetBehaviorName(0, 1));
        Assert.Equal(-2.5, c.getShoreFollowingDepth(0));
        Assert.Equal(-5.0, c.getMinimumSeededingDepth(0));
    }

    [Fact]
    public void DeleteSpeciesOneAndAll()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(Model(-1.0));
        c.addSpecies(Model(-2.0));
        c.addSpecies(Model(-3.0));
        // Removing species 0 shifts the rest down, so the species added with -2.0 is now at index
        // 0.
        Assert.Equal(mbsRESULT.OK, c.deleteSpecies(0));
        Assert.Equal(2, c.getSpeciesCount());
        Assert.Equal(-2.0, c.getShoreFollowingDepth(0));
        // With no argument every species is removed.
        c.deleteSpecies();
        Assert.Equal(0, c.getSpeciesCount());
    }

    [Fact]
    public void Pods()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(Model(0));
        c.addSpecies(Model(0));
        // The one-argument form adds a pod with no members, as the member count of 0 below shows.
        Assert.Equal(mbsRESULT.OK, c.addPod(0));
        Assert.Equal(mbsRESULT.OK, c.addPod(0, mbsPODLEADERTYPE.FOCALPOINT, 250.0, 3, Positions(3)));
        Assert.Equal(mbsRESULT.OK, c.addPod(1, mbsPODLEADERTYPE.ANIMAT, 0.0, 2, Positions(2)));
        Assert.Equal(2, c.getPodCount(0));
        // With no species index the pod count is summed over all species: 2 in species 0 plus 1 in
        // species 1.
        Assert.Equal(3, c.getPodCount());
        Assert.Equal(0, c.getPodMemberCount(0, 0));
        Assert.Equal(3, c.getPodMemberCount(0, 1));
        Assert.Equal(250.0, c.getPodLeaderFocalDistance(0, 1));
        Assert.Equal(mbsRESULT.OK, c.setPodLeaderFocalDistance(0, 1, 75.0));
        Assert.Equal(75.0, c.getPodLeaderFocalDistance(0, 1));

        Assert.Equal(mbsRESULT.OK, c.deletePodMember(0, 1, 0));
        Assert.Equal(2, c.getPodMemberCount(0, 1));
        // Pod 1, left with 2 members after the member delete, moves to index 0 once pod 0 is
        // removed.
        Assert.Equal(mbsRESULT.OK, c.deletePod(0, 0));
        Assert.Equal(1, c.getPodCount(0));
        Assert.Equal(2, c.getPodMemberCount(0, 0));
        // Only the pods of species 1 go; species 0 keeps its single pod, so the total falls to 1.
        Assert.Equal(mbsRESULT.OK, c.deletePods(1));
        Assert.Equal(0, c.getPodCount(1));
        Assert.Equal(1, c.getPodCount());
    }

    [Fact]
    public void Individuals()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(Model(0));
        c.addSpecies(Model(0));
        Assert.Equal(mbsRESULT.OK, c.addIndividuals(0, 3, Positions(3)));
        Assert.Equal(mbsRESULT.OK, c.addIndividuals(1, 1, Positions(1)));
        Assert.Equal(3, c.getIndividualCount(0));
        Assert.Equal(4, c.getIndividualCount());
        Assert.Equal(mbsRESULT.OK, c.deleteIndividual(0, 1));
        Assert.Equal(2, c.getIndividualCount(0));
        Assert.Equal(mbsRESULT.OK, c.deleteIndividuals(0));
        Assert.Equal(0, c.getIndividualCount(0));
        Assert.Equal(1, c.getIndividualCount());
    }

    [Fact]
    public void AnimatCountsTakePodMembersAndIndividuals()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(Model(0));
        c.addSpecies(Model(0));
        c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, 3, Positions(3));
        c.addIndividuals(0, 2, Positions(2));
        c.addIndividuals(1, 1, Positions(1));
        // A species' animat count is its pod members plus its individuals: 3 + 2 = 5 for species
        // 0, and 5 + 1 = 6 overall; an out-of-range species index yields 0, not an error code.
        Assert.Equal(5, c.getAnimatCount(0));
        Assert.Equal(1, c.getAnimatCount(1));
        Assert.Equal(6, c.getAnimatCount());
        Assert.Equal(0, c.getAnimatCount(2));
    }

    [Fact]
    public void ResultCodes()
    {
        C3mbs c = new C3mbs();
        Assert.Equal("OK", c.ResultToCharBuffer(mbsRESULT.OK));
        Assert.Equal("WRONG FILE TYPE", c.ResultToCharBuffer(mbsRESULT.WRONGFILETYPE_ERROR));
        Assert.Equal("INVALID_SPECIES_INFORMATION_FILE_FORMAT", c.ResultToCharBuffer(mbsRESULT.INVALID_SPECIES_INFORMATION_FILE_FORMAT));
        // A value outside the known codes maps to a fallback text.
        Assert.Equal("unlisted error....", c.ResultToCharBuffer((mbsRESULT)1000));
        // SimpleMbsResult folds the OK variants of RESLT into plain OK and passes the file-format
        // error through under the same name.
        Assert.Equal(mbsRESULT.OK, c.SimpleMbsResult(RESLT.r_OK_EOFREACHED));
        Assert.Equal(mbsRESULT.OK, c.SimpleMbsResult(RESLT.r_OK_FILESNOTMATCH));
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INFORMATION_FILE_FORMAT, c.SimpleMbsResult(RESLT.r_INVALID_SPECIES_INFORMATION_FILE_FORMAT));
    }

    [Fact]
    public void IndexErrorsGoFromSpeciesToPodToMember()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(Model(0));
        c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, 1, Positions(1));
        c.addIndividuals(0, 1, Positions(1));
        // Species is checked before pod and pod before member: with every index wrong only the
        // species error is reported, and a negative member index fails like an index past the end.
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INDEX_ERROR, c.deletePodMember(1, 5, 5));
        Assert.Equal(mbsRESULT.INVALID_POD_INDEX_ERROR, c.deletePodMember(0, 1, 5));
        Assert.Equal(mbsRESULT.INVALID_ANIMAT_INDEX_ERROR, c.deletePodMember(0, 0, 1));
        Assert.Equal(mbsRESULT.INVALID_ANIMAT_INDEX_ERROR, c.deletePodMember(0, 0, -1));
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INDEX_ERROR, c.deleteIndividual(-1, 0));
        Assert.Equal(mbsRESULT.INVALID_INDIVIDUAL_INDEX_ERROR, c.deleteIndividual(0, 1));
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INDEX_ERROR, c.addPod(1));
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INDEX_ERROR, c.deleteSpecies(1));
        // The rejected calls above leave the pod member and the individual in place.
        Assert.Equal(1, c.getPodMemberCount(0, 0));
        Assert.Equal(1, c.getIndividualCount(0));
    }

    [Fact]
    public void BadAnimatCountsAndPositions()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(Model(0));
        // A negative count, a null position array and an array shorter than the count each get
        // their own code, for pods and individuals alike.
        Assert.Equal(mbsRESULT.PARAM_INVALID_ERROR, c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, -1, Positions(1)));
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, 2, null));
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, 2, Positions(1)));
        Assert.Equal(mbsRESULT.PARAM_INVALID_ERROR, c.addIndividuals(0, -1, Positions(1)));
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.addIndividuals(0, 2, null));
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.addIndividuals(0, 2, Positions(1)));
        Assert.Equal(0, c.getPodCount(0));
        Assert.Equal(0, c.getAnimatCount());
    }

    [Fact]
    public void BadSpeciesModels()
    {
        C3mbs c = new C3mbs();
        mbsSPECIESMODEL shortBehaviors = Model(0, "Travel");
        // behaviorCount now claims 2 while the array holds 1, so addSpecies rejects the model.
        shortBehaviors.behaviorCount = 2;
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.addSpecies(null));
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.addSpecies(shortBehaviors));
        Assert.Equal(0, c.getSpeciesCount());

        c.addSpecies(Model(0, "Travel"));
        // Out-of-range behavior or species indices give an empty name rather than an error, while
        // the behavior count of a missing species is -1.
        Assert.Equal("", c.GetBehaviorName(0, 1));
        Assert.Equal("", c.GetBehaviorName(0, -1));
        Assert.Equal("", c.GetBehaviorName(1, 0));
        Assert.Equal(-1, c.getNumberOfBehaviorsModeledInSpecies(1));
    }
}
