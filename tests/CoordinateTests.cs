/*
 * Tests the coordinate getters of C3mbs against one fixed population of two species. The tests
 * check the animat order (pod members, then individuals, species by species) and that buffer slots
 * past the last animat are zeroed. They also check that a pod member and a leader type are written
 * into a box the caller passes in. Last, they check the error codes for bad species, pod or member
 * indices, for null arguments and for short buffers.
 */
using System;
using mbs;
using Xunit;

public class CoordinateTests
{
    // Species 0: a pod of 3 (positions 0..2 of Positions(3)), then 2 individuals at depth 0;
    // species 1: one individual.
    static C3mbs Populated()
    {
        C3mbs c = new C3mbs();
        c.addSpecies(ScenarioTests.Model(0));
        c.addSpecies(ScenarioTests.Model(0));
        c.addPod(0, mbsPODLEADERTYPE.FOCALPOINT, 10.0, 3, ScenarioTests.Positions(3));
        c.addIndividuals(0, 2, new[] { new mbsPosition { latitude = 1, longitude = 2, depth = -9 }, new mbsPosition { latitude = 3, longitude = 4 } });
        c.addIndividuals(1, 1, new[] { new mbsPosition { latitude = 5, longitude = 6 } });
        return c;
    }

    static void AssertAt(mbsPosition P, double Latitude, double Longitude, double Depth)
    {
        Assert.Equal(Latitude, P.latitude);
        Assert.Equal(Longitude, P.longitude);
        Assert.Equal(Depth, P.depth);
    }

    [Fact]
    public void SpeciesCoordinatesInAnimatOrderWithZeroedTail()
    {
        // Seven slots hold species 0's five animats, and slot 6 is set to 99 first, so the last
        // assert shows the call zeroes the slots past the animats.
        mbsPosition[] p = new mbsPosition[7];
        p[6].latitude = 99;
        Assert.Equal(mbsRESULT.OK, Populated().GetAnimatCoordinates(0, p));
        AssertAt(p[0], 30, -120, -10);
        AssertAt(p[2], 32, -122, -30);
        // The individual given depth -9 reads back at depth 0, since individuals are stored by
        // latitude and longitude only.
        AssertAt(p[3], 1, 2, 0);
        AssertAt(p[4], 3, 4, 0);
        AssertAt(p[6], 0, 0, 0);
    }

    [Fact]
    public void PodAndIndividualCoordinates()
    {
        C3mbs c = Populated();
        mbsPosition[] pod = new mbsPosition[3], individuals = new mbsPosition[2];
        Assert.Equal(mbsRESULT.OK, c.getPodCurrentCoordinates(0, 0, pod));
        AssertAt(pod[1], 31, -121, -20);
        Assert.Equal(mbsRESULT.OK, c.getIndividualCoordinates(0, individuals));
        AssertAt(individuals[1], 3, 4, 0);
    }

    [Fact]
    public void AllCoordinatesInAnimatOrder()
    {
        mbsPosition[] p = new mbsPosition[6];
        // Species 0's five animats fill indices 0 to 4, and species 1's single individual follows
        // at index 5.
        Assert.Equal(mbsRESULT.OK, Populated().GetAnimatCoordinatesx(p));
        AssertAt(p[2], 32, -122, -30);
        AssertAt(p[3], 1, 2, 0);
        AssertAt(p[5], 5, 6, 0);
    }

    [Fact]
    public void PodMemberCoordinateAndLeaderTypeGoIntoTheCallersBox()
    {
        C3mbs c = Populated();
        // The position is boxed as ValueType so the call can write into that very box; the unboxed
        // copy afterwards shows the pod's second member.
        ValueType p = new mbsPosition();
        Assert.Equal(mbsRESULT.OK, c.getPodMemberCoordinate(0, 0, 1, p));
        AssertAt((mbsPosition)p, 31, -121, -20);

        // t starts as ANIMAT and must read back FOCALPOINT, the leader type Populated gave the
        // pod.
        Enum t = mbsPODLEADERTYPE.ANIMAT;
        Assert.Equal(mbsRESULT.OK, c.getPodLeaderType(0, 0, t));
        Assert.Equal(mbsPODLEADERTYPE.FOCALPOINT, (mbsPODLEADERTYPE)t);
        Assert.Equal(mbsRESULT.OK, c.setPodLeaderType(0, 0, mbsPODLEADERTYPE.ANIMAT));
        c.getPodLeaderType(0, 0, t);
        Assert.Equal(mbsPODLEADERTYPE.ANIMAT, (mbsPODLEADERTYPE)t);
    }

    [Fact]
    public void BadIndicesAndPositions()
    {
        C3mbs c = Populated();
        // Only species 0 and 1 exist, so index 2 is invalid, as is -1 below.
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INDEX_ERROR, c.GetAnimatCoordinates(2, new mbsPosition[9]));
        Assert.Equal(mbsRESULT.INVALID_SPECIES_INDEX_ERROR, c.getIndividualCoordinates(-1, new mbsPosition[9]));
        // Species 0 has one pod, so pod index 1 is invalid, and member 3 of a three-member pod is
        // invalid too.
        Assert.Equal(mbsRESULT.INVALID_POD_INDEX_ERROR, c.getPodCurrentCoordinates(0, 1, new mbsPosition[9]));
        Assert.Equal(mbsRESULT.INVALID_ANIMAT_INDEX_ERROR, c.getPodMemberCoordinate(0, 0, 3, new mbsPosition()));
        // Species 1 has only an individual and no pods, so even pod 0 is invalid there.
        Assert.Equal(mbsRESULT.INVALID_POD_INDEX_ERROR, c.getPodLeaderType(1, 0, mbsPODLEADERTYPE.ANIMAT));
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.getPodMemberCoordinate(0, 0, 0, null));
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.getPodLeaderType(0, 0, null));
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.GetAnimatCoordinates(0, null));
        // A three-member pod needs three slots, and all animats need six, so two and five are too
        // few.
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.getPodCurrentCoordinates(0, 0, new mbsPosition[2]));
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.GetAnimatCoordinatesx(null));
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.GetAnimatCoordinatesx(new mbsPosition[5]));
    }
}
