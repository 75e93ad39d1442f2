// Stand-in for the native library's scenario: it keeps the species, their pods and individuals, the
// bathymetry, the acoustic exposure and the duration, and a run writes where the animats are, one
// state per animat a second, to the binary output file. Animats don't move. The struct lies in the
// native memory the wrapper allocates; its state lives in a managed object it holds a handle to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

internal unsafe struct CScenario
{
    /// <summary>
    /// The binary output file, in the working directory.
    /// </summary>
    public const string OUTPUT_FILE = "output.bin";
    public const uint VERSION_SUPER = 1;
    public const uint VERSION_SUB = 0;
    /// <summary>
    /// The output header: version super and sub, species count, animat count, states per animat
    /// and start time, 4 bytes each; the states per animat lie at STATECOUNT_OFFSET.
    /// </summary>
    public const int HEADER_SIZE = 24;
    public const int STATECOUNT_OFFSET = 16;

    class Animat
    {
        public double lat, lon, depth, aeMoment, aeCmltve;
        public double? bathymetry;
    }

    class Pod
    {
        public PODTYPE leaderType;
        public double focalDistance;
        public List<Animat> members = new List<Animat>();
    }

    class Species
    {
        public BEHAVIOR_NAME[] behaviorNames;
        public double shoreFollowDepth, minSeedDepth;
        public List<Pod> pods = new List<Pod>();
        public List<Animat> individuals = new List<Animat>();

        // The scenario's animat order within a species: pod members pod by pod, then individuals.
        public IEnumerable<Animat> Animats
        {
            get { return pods.SelectMany(p => p.members).Concat(individuals); }
        }
    }

    class State
    {
        public List<Species> species = new List<Species>();
        public int duration;
        public bool bathymetryLoaded;
        public double bathymetryConstant;
        public double sourceLat, sourceLon;
        public RESLT errorStatus;
        public BinaryWriter output;
        public int statesWritten;
    }

    IntPtr m_state;

    State S
    {
        get { return (State)GCHandle.FromIntPtr(m_state).Target; }
    }

    List<Species> Sp
    {
        get { return S.species; }
    }

    IEnumerable<Animat> Animats
    {
        get { return Sp.SelectMany(s => s.Animats); }
    }

    public CScenario* Construct()
    {
        m_state = GCHandle.ToIntPtr(GCHandle.Alloc(new State()));
        fixed (CScenario* self = &this) return self;
    }

    // Species

    public void addSpecies(BEHAVIOR_NAME* Names, int Count, double ShoreFollowDepth, double MinSeedDepth)
    {
        Species s = new Species { behaviorNames = new BEHAVIOR_NAME[Count], shoreFollowDepth = ShoreFollowDepth, minSeedDepth = MinSeedDepth };
        for (int i = 0; i < Count; i++) s.behaviorNames[i] = Names[i];
        Sp.Add(s);
    }

    public int getSpeciesCount() { return Sp.Count; }
    public void deleteSpecies(int Index) { Sp.RemoveAt(Index); }
    public void deleteSpecies() { Sp.Clear(); }
    public uint getNumberOfBehaviorsModeledInSpecies(int Index) { return (uint)Sp[Index].behaviorNames.Length; }
    public double getShoreFollowingDepth(int Index) { return Sp[Index].shoreFollowDepth; }
    public double getShoreFollowingMinimumSeedingDepthTS(int Index) { return Sp[Index].minSeedDepth; }

    public void getBehaviorNames(int Index, BEHAVIOR_NAME* Names, uint Count)
    {
        BEHAVIOR_NAME[] names = Sp[Index].behaviorNames;
        for (int i = 0; i < Count && i < names.Length; i++) Names[i] = names[i];
    }

    // Pods and individuals

    public void addPod(int SpeciesIndex, PODTYPE LeaderType, double FocalDistance, int NumAnimats, LATLONDEPTH* Position)
    {
        Pod p = new Pod { leaderType = LeaderType, focalDistance = FocalDistance };
        for (int i = 0; i < NumAnimats; i++)
            p.members.Add(new Animat { lat = Position[i].lat, lon = Position[i].lon, depth = Position[i].depth });
        Sp[SpeciesIndex].pods.Add(p);
    }

    public void addIndividuals(int SpeciesIndex, int NumAnimats, LATLON* Position)
    {
        for (int i = 0; i < NumAnimats; i++)
            Sp[SpeciesIndex].individuals.Add(new Animat { lat = Position[i].lat, lon = Position[i].lon });
    }

    public int getPodCount(int SpeciesIndex) { return Sp[SpeciesIndex].pods.Count; }
    public int getPodCount() { return Sp.Sum(s => s.pods.Count); }
    public int getPodMemberCount(int SpeciesIndex, int PodIndex) { return Sp[SpeciesIndex].pods[PodIndex].members.Count; }
    public void deletePods(int SpeciesIndex) { Sp[SpeciesIndex].pods.Clear(); }
    public void deletePod(int SpeciesIndex, int PodIndex) { Sp[SpeciesIndex].pods.RemoveAt(PodIndex); }
    public void deletePodMember(int SpeciesIndex, int PodIndex, int Index) { Sp[SpeciesIndex].pods[PodIndex].members.RemoveAt(Index); }
    public void setPodLeaderType(int SpeciesIndex, int PodIndex, PODTYPE Type) { Sp[SpeciesIndex].pods[PodIndex].leaderType = Type; }
    public PODTYPE getPodLeaderType(int SpeciesIndex, int PodIndex) { return Sp[SpeciesIndex].pods[PodIndex].leaderType; }
    public void setPodLeaderFocalDistance(int SpeciesIndex, int PodIndex, double Distance) { Sp[SpeciesIndex].pods[PodIndex].focalDistance = Distance; }
    public double getPodLeaderFocalDistance(int SpeciesIndex, int PodIndex) { return Sp[SpeciesIndex].pods[PodIndex].focalDistance; }
    public int getIndividualCount(int SpeciesIndex) { return Sp[SpeciesIndex].individuals.Count; }
    public int getIndividualCount() { return Sp.Sum(s => s.individuals.Count); }
    public void deleteIndividuals(int SpeciesIndex) { Sp[SpeciesIndex].individuals.Clear(); }
    public void deleteIndividual(int SpeciesIndex, int Index) { Sp[SpeciesIndex].individuals.RemoveAt(Index); }

    // Animats, in the scenario's animat order: species by species.

    public int getAnimatCount() { return Animats.Count(); }
    public int getAnimatCount(int SpeciesIndex) { return Sp[SpeciesIndex].Animats.Count(); }

    public RESLT getCurrentAnimatCoordinates(int Count, LATLON* Coord)
    {
        foreach (Animat a in Animats.Take(Count))
        {
            Coord->lat = a.lat;
            Coord->lon = a.lon;
            Coord++;
        }
        return RESLT.r_OK;
    }

    public RESLT getCurrentAnimatDepths(int Count, double* Depth)
    {
        foreach (Animat a in Animats.Take(Count)) *Depth++ = a.depth;
        return RESLT.r_OK;
    }

    static void Fill(IEnumerable<Animat> Animats, LATLONDEPTH* Coord)
    {
        foreach (Animat a in Animats) *Coord++ = new LATLONDEPTH { lat = a.lat, lon = a.lon, depth = a.depth };
    }

    public void getAnimatCoordinates(int SpeciesIndex, LATLONDEPTH* Coord) { Fill(Sp[SpeciesIndex].Animats, Coord); }
    public void getPodCoordinates(int SpeciesIndex, int PodIndex, LATLONDEPTH* Coord) { Fill(Sp[SpeciesIndex].pods[PodIndex].members, Coord); }
    public void getIndividualCoordinates(int SpeciesIndex, LATLONDEPTH* Coord) { Fill(Sp[SpeciesIndex].individuals, Coord); }

    public void getPodMemberCoordinate(int SpeciesIndex, int PodIndex, int Index, LATLONDEPTH* Coord)
    {
        Fill(new[] { Sp[SpeciesIndex].pods[PodIndex].members[Index] }, Coord);
    }

    // Environment

    public double setBathyConstant(double Depth)
    {
        S.bathymetryLoaded = true;
        return S.bathymetryConstant = Depth;
    }

    public void clearBathymetry() { S.bathymetryLoaded = false; }
    public int isBathymetryLoaded() { return S.bathymetryLoaded ? 1 : 0; }
    public void clearTemperature() { }
    public int isTemperatureLoaded() { return 0; }
    public void clearSalinity() { }
    public int isSalinityLoaded() { return 0; }

    public void setBathymetryEx(double* Depth)
    {
        foreach (Animat a in Animats) a.bathymetry = *Depth++;
    }

    public void setAcousticExposure(double SourceLat, double SourceLon, double* Exposure)
    {
        S.sourceLat = SourceLat;
        S.sourceLon = SourceLon;
        foreach (Animat a in Animats)
        {
            a.aeMoment = *Exposure++;
            a.aeCmltve += a.aeMoment;
        }
    }

    // Runs

    public void setSimulationDuration(int Seconds) { S.duration = Seconds; }
    public int getSimulationDuration() { return S.duration; }
    public RESLT getErrorStatus() { return S.errorStatus; }

    public void resetSimulation()
    {
        abortRun();
        S.errorStatus = RESLT.r_OK;
    }

    public RESLT run()
    {
        RESLT res = setupSimRun();
        if (RESLT.r_OK == res) res = stepSimulation(S.duration);
        if (RESLT.r_OK == res) res = cleanup();
        abortRun();
        return res;
    }

    public RESLT setupSimRun()
    {
        if (null != S.output) return S.errorStatus = RESLT.r_ALREADYRUNNING_ERROR;
        if (0 == Sp.Count) return S.errorStatus = RESLT.r_NOSPECIESLOADED_ERROR;
        if (0 == getAnimatCount()) return S.errorStatus = RESLT.r_NOANIMATPOPULATION_ERROR;
        try
        {
            S.output = new BinaryWriter(new FileStream(OUTPUT_FILE, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            S.statesWritten = 0;
            foreach (int field in new[] { (int)VERSION_SUPER, (int)VERSION_SUB, Sp.Count, getAnimatCount(), 0, 0 })
                S.output.Write(field);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            abortRun();
            return S.errorStatus = RESLT.r_OPENFILEWRITE_ERROR;
        }
        return S.errorStatus = RESLT.r_OK;
    }

    /// <summary>
    /// Writes NumIterations more states for each animat: second by second, animat by animat.
    /// </summary>
    public RESLT stepSimulation(int NumIterations)
    {
        BinaryWriter output = S.output;
        if (null == output) return S.errorStatus = RESLT.r_FILE_NOT_OPEN_ERROR;
        byte[] record = new byte[sizeof(ANIMATSTATE_FILEOUT)];
        try
        {
            for (int n = 0; n < NumIterations; n++, S.statesWritten++)
            {
                int id = 0;
                foreach (Animat a in Animats)
                {
                    fixed (byte* r = record)
                    {
                        *(ANIMATSTATE_FILEOUT*)r = new ANIMATSTATE_FILEOUT
                        {
                            animatID = id++, clock = S.statesWritten, lat = a.lat, lon = a.lon, depth = (float)a.depth,
                            bathymetryDepth = (float)(a.bathymetry ?? (S.bathymetryLoaded ? S.bathymetryConstant : 0.0)),
                            aeMoment = (float)a.aeMoment, aeCmltve = (float)a.aeCmltve
                        };
                    }
                    output.Write(record);
                }
            }
            output.Seek(STATECOUNT_OFFSET, SeekOrigin.Begin);
            output.Write(S.statesWritten);
            output.Seek(0, SeekOrigin.End);
            output.Flush();
        }
        catch (IOException)
        {
            return S.errorStatus = RESLT.r_FILEWRITE_ERROR;
        }
        return S.errorStatus = RESLT.r_OK;
    }

    public RESLT cleanup()
    {
        if (null == S.output) return S.errorStatus = RESLT.r_FILE_NOT_OPEN_ERROR;
        abortRun();
        return RESLT.r_OK;
    }

    /// <summary>
    /// Ends the run under way; the output keeps the states written so far.
    /// </summary>
    public void abortRun()
    {
        if (null != S.output) S.output.Close();
        S.output = null;
    }

    public void clear()
    {
        abortRun();
        Sp.Clear();
        S.bathymetryLoaded = false;
        S.errorStatus = RESLT.r_OK;
    }

    [DllImport("msvcrt")]
    static extern int fputs(string Text, _iobuf* File);

    /// <summary>
    /// Writes the run attributes to a C runtime FILE as text lines.
    /// </summary>
    public RESLT outputRunAttributes(_iobuf* fd)
    {
        string[] lines =
        {
            "Duration (seconds): " + S.duration,
            "Species: " + Sp.Count,
            "Pods: " + getPodCount(),
            "Individuals: " + getIndividualCount(),
            "Animats: " + getAnimatCount(),
            "Bathymetry: " + (S.bathymetryLoaded ? "constant depth " + S.bathymetryConstant.ToString(CultureInfo.InvariantCulture) : "not loaded"),
        };
        foreach (string line in lines)
        {
            if (fputs(line + "\n", fd) < 0) return RESLT.r_FILEWRITE_ERROR;
        }
        return RESLT.r_OK;
    }
}
