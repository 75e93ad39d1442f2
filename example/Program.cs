/*
 * The calls run in a fixed order: species first, since pods and individuals refer to species 0;
 * bathymetry and duration before the run; the run before output.bin is opened; and BinFileOpen
 * before the state count is asked for. With one pod of three and two individuals, the scenario
 * holds five animats. Every result is printed through ResultToCharBuffer, and each call's outcome
 * is shown rather than checked.
 */
using System;
using System.Runtime.InteropServices;
using mbs;

// Puts a species, a pod and two individuals into a scenario, runs it and reads its output back.
unsafe class Program
{
    /// <summary>
    /// fopen and fclose come from the Windows C runtime, so a C FILE pointer can be handed to
    /// runParamsToTextFile.
    /// </summary>
    [DllImport("msvcrt")]
    static extern _iobuf* fopen(string FileName, string Mode);
    [DllImport("msvcrt")]
    static extern int fclose(_iobuf* File);

    static void Main()
    {
        C3mbs c = new C3mbs();

        mbsSPECIESMODEL model = new mbsSPECIESMODEL { shoreFollowDepth = -5.0, minSeedDepth = -10.0, behaviorCount = 2 };
        model.behavior = new[] { new mbsNRMLBEHMDL { szName = "Travel" }, new mbsNRMLBEHMDL { szName = "Forage" } };
        Console.WriteLine("addSpecies: " + c.ResultToCharBuffer(c.addSpecies(model)));

        mbsPosition[] pod = new mbsPosition[3];
        // For i = 0, 1 and 2 this gives latitudes 32.00, 32.01 and 32.02 and depths -20, -40 and
        // -60, all at longitude -117.5.
        for (int i = 0; i < pod.Length; i++) pod[i] = new mbsPosition { latitude = 32.0 + 0.01 * i, longitude = -117.5, depth = -20.0 * (i + 1) };
        Console.WriteLine("addPod: " + c.ResultToCharBuffer(c.addPod(0, mbsPODLEADERTYPE.ANIMAT, 0.0, pod.Length, pod)));
        // Individuals are placed by latitude and longitude only, so no depth is given.
        mbsPosition[] individuals = { new mbsPosition { latitude = 32.5, longitude = -117.9 }, new mbsPosition { latitude = 32.6, longitude = -118.0 } };
        Console.WriteLine("addIndividuals: " + c.ResultToCharBuffer(c.addIndividuals(0, individuals.Length, individuals)));

        c.setBaythyConstantDepth(-500.0);
        c.setDuration(10);
        Console.WriteLine("RunScenarioEntireDuration: " + c.ResultToCharBuffer(c.RunScenarioEntireDuration()));

        Console.WriteLine("species {0}, pods {1}, individuals {2}, animats {3}", c.getSpeciesCount(), c.getPodCount(), c.getIndividualCount(), c.getAnimatCount());
        for (int i = 0; i < c.getNumberOfBehaviorsModeledInSpecies(0); i++) Console.WriteLine("behaviour {0}: {1}", i, c.GetBehaviorName(0, i));
        // The buffer is sized from getAnimatCount (3 + 2 = 5), because GetAnimatCoordinatesx
        // rejects a buffer shorter than the animat count.
        mbsPosition[] all = new mbsPosition[c.getAnimatCount()];
        c.GetAnimatCoordinatesx(all);
        for (int i = 0; i < all.Length; i++) Console.WriteLine("animat {0}: {1}, {2}, depth {3}", i, all[i].latitude, all[i].longitude, all[i].depth);

        _iobuf* fd = fopen("runparams.txt", "w");
        // The FILE stays open until the call returns, and fclose then flushes what it wrote.
        Console.WriteLine("runParamsToTextFile: " + c.ResultToCharBuffer(c.runParamsToTextFile(fd)));
        fclose(fd);

        Console.WriteLine("BinFileOpen: " + c.ResultToCharBuffer(c.BinFileOpen("output.bin")));
        // The count is only known from the header that BinFileOpen reads; here it should be 10,
        // one state per second of the duration.
        mbsANIMAT_STATE[] states = new mbsANIMAT_STATE[c.BinFileSpeciesStateCount()];
        c.BinFileGetAnimatStates(0, states);
        for (int i = 0; i < states.Length; i++) Console.WriteLine("animat 0, second {0}: {1}, {2}, depth {3}, bathymetry {4}", i, states[i].lat, states[i].lon, states[i].depth, states[i].bathymetryDepth);
        c.BinFileClose();

        // Lists every result code as its number beside its text.
        foreach (mbsRESULT r in Enum.GetValues(typeof(mbsRESULT))) Console.WriteLine("{0} {1}", (int)r, c.ResultToCharBuffer(r));
    }
}
