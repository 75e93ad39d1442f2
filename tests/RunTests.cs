/*
 * Tests whole and stepwise runs of C3mbs by reopening output.bin and checking its header and the
 * per-animat states. The tests also cover per-animat bathymetry and accumulating acoustic
 * exposure, clear during a run, and run parameters written as text through a C runtime FILE. They
 * end with the error codes of runs and of opening the binary file. Each test that reads states
 * opens the output file and closes it again before it ends.
 */
using System.IO;
using System.Runtime.InteropServices;
using mbs;
using Xunit;

// Runs write the one binary output file, so these tests share this class and run one at a time.
public unsafe class RunTests
{
    /// <summary>
    /// This must be the name runs write their output to.
    /// </summary>
    const string Output = "output.bin";

    // One species: a pod of 2 at Positions(2), then an individual at (1, 2, depth 0).
    static C3mbs Populated(int Seconds)
    {
        C3mbs c = new C3mbs();
        c.addSpecies(ScenarioTests.Model(0));
        c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, 2, ScenarioTests.Positions(2));
        c.addIndividuals(0, 1, new[] { new mbsPosition { latitude = 1, longitude = 2 } });
        c.setDuration(Seconds);
        return c;
    }

    /// <summary>
    /// Opens the output and reads the first Count states of the animat at index Animat; the file
    /// stays open, and callers close it.
    /// </summary>
    static mbsANIMAT_STATE[] States(C3mbs C, int Animat, int Count)
    {
        Assert.Equal(mbsRESULT.OK, C.BinFileOpen(Output));
        mbsANIMAT_STATE[] states = new mbsANIMAT_STATE[Count];
        Assert.Equal(mbsRESULT.OK, C.BinFileGetAnimatStates(Animat, states));
        return states;
    }

    [Fact]
    public void RunEntireDurationAndReadTheOutputBack()
    {
        C3mbs c = Populated(4);
        Assert.Equal(4, c.getDurationSeconds());
        // The setter returns the depth it set.
        Assert.Equal(-100.0, c.setBaythyConstantDepth(-100.0));
        Assert.Equal(mbsRESULT.OK, c.RunScenarioEntireDuration());
        Assert.Equal(mbsRESULT.OK, c.getErrorStatus());

        // Animat 1 is the pod's second member, expected at 31, -121, depth -20; states[3] is its
        // fourth second, and bathymetry comes from the constant depth since no per-animat
        // bathymetry was set.
        mbsANIMAT_STATE[] states = States(c, 1, 4);
        Assert.True(c.BinFileIsOpen());
        Assert.Equal(1u, c.BinFileLibraryVersionSuper());
        Assert.Equal(0u, c.BinFileLibraryVersionSub());
        Assert.Equal(1, c.BinFileSpeciesCount());
        // Three animats (two pod members and one individual) and four states, one per second of
        // the four-second duration.
        Assert.Equal(3, c.BinFileAnimatCount());
        Assert.Equal(4, c.BinFileSpeciesStateCount());
        Assert.Equal(0, c.BinFileStartTime());
        Assert.Equal(31.0, states[3].lat);
        Assert.Equal(-121.0, states[3].lon);
        Assert.Equal(-20.0, states[3].depth);
        Assert.Equal(-100.0, states[3].bathymetryDepth);
        c.BinFileClose();
        Assert.False(c.BinFileIsOpen());
        // After closing, the header values read 0 again.
        Assert.Equal(0, c.BinFileAnimatCount());
    }

    [Fact]
    public void StepRunAndAbort()
    {
        // The duration is 0, so only the steps count: 2 then 1 make 3 states, and animat 2 is the
        // individual at latitude 1.
        C3mbs c = Populated(0);
        Assert.Equal(mbsRESULT.OK, c.initializeStepRun());
        Assert.Equal(mbsRESULT.OK, c.stepRun(2));
        Assert.Equal(mbsRESULT.OK, c.stepRun(1));
        Assert.Equal(mbsRESULT.OK, c.finishStepRun());
        Assert.Equal(1.0, States(c, 2, 3)[2].lat);
        c.BinFileClose();

        Assert.Equal(mbsRESULT.OK, c.initializeStepRun());
        Assert.Equal(mbsRESULT.OK, c.stepRun(2));
        // After the abort, stepping fails, yet the file keeps the 2 states already written, and
        // its header says 2.
        c.abortRun();
        Assert.NotEqual(mbsRESULT.OK, c.stepRun(1));
        States(c, 0, 2);
        Assert.Equal(2, c.BinFileSpeciesStateCount());
        c.BinFileClose();
    }

    [Fact]
    public void BathymetryAndAcousticExposureGoIntoTheStates()
    {
        C3mbs c = Populated(1);
        c.setBaythyConstantDepth(-100.0);
        Assert.Equal(1, c.bathymetryLoaded());
        // The per-animat depth of -70 for animat 2 takes the place of the constant -100.
        Assert.Equal(mbsRESULT.OK, c.setAnimatBathymetry(new[] { -50.0, -60.0, -70.0 }));
        Assert.Equal(mbsRESULT.OK, c.setAnimatAcousticExposure(32.0, -117.0, new[] { 1.0, 2.0, 3.0 }));
        // Exposure adds up: the moment is the latest value, 4, and the cumulative value is 3 + 4 =
        // 7.
        Assert.Equal(mbsRESULT.OK, c.setAnimatAcousticExposure(32.0, -117.0, new[] { 4.0, 4.0, 4.0 }));
        c.RunScenarioEntireDuration();
        mbsANIMAT_STATE state = States(c, 2, 1)[0];
        c.BinFileClose();
        Assert.Equal(-70.0, state.bathymetryDepth);
        Assert.Equal(4.0, state.aeMoment);
        Assert.Equal(7.0, state.aeCmltve);

        c.clearBathymetry();
        c.clearTemperature();
        c.clearSalinity();
        Assert.Equal(0, c.bathymetryLoaded());
        // Temperature and salinity were never loaded, so both report 0.
        Assert.Equal(0, c.temperatureLoaded());
        Assert.Equal(0, c.salinityLoaded());
    }

    [Fact]
    public void ClearEmptiesTheScenarioAndEndsTheRun()
    {
        C3mbs c = Populated(1);
        c.setBaythyConstantDepth(-100.0);
        c.initializeStepRun();
        // Clearing during a run also ends the run, so the stepRun below fails.
        c.clear();
        Assert.Equal(0, c.getSpeciesCount());
        Assert.Equal(0, c.getAnimatCount());
        Assert.Equal(0, c.bathymetryLoaded());
        Assert.NotEqual(mbsRESULT.OK, c.stepRun(1));
    }

    [DllImport("msvcrt")]
    static extern _iobuf* fopen(string FileName, string Mode);
    [DllImport("msvcrt")]
    static extern int fclose(_iobuf* File);

    [Fact]
    public void RunParamsToTextFile()
    {
        C3mbs c = Populated(10);
        c.setBaythyConstantDepth(-100.5);
        string name = Path.GetTempFileName();
        // The FILE is closed before the lines are read back, so everything written reaches the
        // file.
        _iobuf* fd = fopen(name, "w");
        Assert.Equal(mbsRESULT.OK, c.runParamsToTextFile(fd));
        fclose(fd);
        string[] lines = File.ReadAllLines(name);
        File.Delete(name);
        // The depth is expected as -100.5 with a dot, whatever the current culture.
        Assert.Equal(new[] { "Duration (seconds): 10", "Species: 1", "Pods: 1", "Individuals: 1", "Animats: 3", "Bathymetry: constant depth -100.5" }, lines);
    }

    [Fact]
    public void RunErrors()
    {
        C3mbs c = new C3mbs();
        // An empty scenario fails the run, and getErrorStatus keeps that same code.
        Assert.Equal(mbsRESULT.NOSPECIESLOADED_ERROR, c.RunScenarioEntireDuration());
        Assert.Equal(mbsRESULT.NOSPECIESLOADED_ERROR, c.getErrorStatus());
        c.addSpecies(ScenarioTests.Model(0));
        Assert.Equal(mbsRESULT.NOANIMATPOPULATION_ERROR, c.initializeStepRun());

        c = Populated(1);
        // Stepping or finishing before initializeStepRun fails, and a second initialize while
        // running gives ALREADYRUNNING.
        Assert.NotEqual(mbsRESULT.OK, c.stepRun(1));
        Assert.NotEqual(mbsRESULT.OK, c.finishStepRun());
        Assert.Equal(mbsRESULT.OK, c.initializeStepRun());
        Assert.Equal(mbsRESULT.ALREADYRUNNING_ERROR, c.initializeStepRun());
        c.abortRun();
        // Three animats need three values, so two are too few for either setter.
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.setAnimatAcousticExposure(0, 0, new double[2]));
        Assert.Equal(mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR, c.setAnimatBathymetry(new double[2]));
    }

    [Fact]
    public void BinaryFileErrors()
    {
        C3mbs c = Populated(2);
        c.RunScenarioEntireDuration();
        string notOutput = Path.GetTempFileName();
        File.WriteAllText(notOutput, "not the output of a run");
        // A null name is rejected, a missing file cannot be opened, and a text file fails the
        // header check; none of these leaves a file open.
        Assert.Equal(mbsRESULT.PARAM_HAD_NULLREF_ERROR, c.BinFileOpen(null));
        Assert.Equal(mbsRESULT.OPENFILEREAD_ERROR, c.BinFileOpen(notOutput + ".missing"));
        Assert.Equal(mbsRESULT.WRONGFILETYPE_ERROR, c.BinFileOpen(notOutput));
        File.Delete(notOutput);
        Assert.False(c.BinFileIsOpen());

        Assert.Equal(mbsRESULT.OK, c.BinFileOpen(Output));
        // The two-second run wrote 2 states per animat, so asking for 3 fails, and index 3 is past
        // the three animats.
        Assert.Equal(mbsRESULT.INVALID_ITERATION_INDEX, c.BinFileGetAnimatStates(0, new mbsANIMAT_STATE[3]));
        Assert.Equal(mbsRESULT.INVALID_ANIMAT_INDEX_ERROR, c.BinFileGetAnimatStates(3, new mbsANIMAT_STATE[1]));
        c.BinFileClose();
    }
}
