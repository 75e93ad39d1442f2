// Stand-in for the native library's reader of the binary output file that the stand-in scenario
// writes (see CScenario). The struct lies in the native memory the wrapper allocates; its state
// lives in a managed object it holds a handle to.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe struct COutputReader
{
    class State
    {
        public FileStream file;
        public uint versionSuper, versionSub;
        public int speciesCount, animatCount, stateCount, startTime;
    }

    IntPtr m_state;

    State S
    {
        get { return (State)GCHandle.FromIntPtr(m_state).Target; }
    }

    public COutputReader* Construct()
    {
        m_state = GCHandle.ToIntPtr(GCHandle.Alloc(new State()));
        fixed (COutputReader* self = &this) return self;
    }

    /// <summary>
    /// Opens FileName, closing any file opened before, and reads its header.
    /// </summary>
    public RESLT BinFileOpen(sbyte* FileName)
    {
        BinFileClose();
        State s = S;
        try
        {
            s.file = new FileStream(new string(FileName), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
        {
            return RESLT.r_OPENFILEREAD_ERROR;
        }
        BinaryReader header = new BinaryReader(s.file);
        if (s.file.Length >= CScenario.HEADER_SIZE)
        {
            s.versionSuper = header.ReadUInt32();
            s.versionSub = header.ReadUInt32();
            s.speciesCount = header.ReadInt32();
            s.animatCount = header.ReadInt32();
            s.stateCount = header.ReadInt32();
            s.startTime = header.ReadInt32();
            if (CScenario.VERSION_SUPER == s.versionSuper && CScenario.VERSION_SUB == s.versionSub &&
                s.animatCount >= 0 && s.stateCount >= 0 &&
                s.file.Length == CScenario.HEADER_SIZE + (long)s.animatCount * s.stateCount * sizeof(ANIMATSTATE_FILEOUT))
                return RESLT.r_OK;
        }
        BinFileClose();
        return RESLT.r_WRONGFILETYPE_ERROR;
    }

    public void BinFileClose()
    {
        if (null != S.file) S.file.Close();
        GCHandle state = GCHandle.FromIntPtr(m_state);
        state.Target = new State();
    }

    public int BinFileIsOpen() { return null != S.file ? 1 : 0; }
    public uint BinFileLibraryVersionSuper() { return S.versionSuper; }
    public uint BinFileLibraryVersionSub() { return S.versionSub; }
    public int getSpeciesCount() { return S.speciesCount; }
    public int getAnimatCount() { return S.animatCount; }
    public int getSpeciesStateCount() { return S.stateCount; }
    public int getBinaryOutputStartTime() { return S.startTime; }

    /// <summary>
    /// Reads the first NumStates states of animat AnimatIndex into Buffer.
    /// </summary>
    public RESLT getAnimatStates(int AnimatIndex, ANIMATSTATE_FILEOUT* Buffer, int NumStates)
    {
        State s = S;
        if (null == s.file) return RESLT.r_FILE_NOT_OPEN_ERROR;
        if (NumStates > s.stateCount) return RESLT.r_INVALID_ITERATION_INDEX;
        byte[] record = new byte[sizeof(ANIMATSTATE_FILEOUT)];
        for (int i = 0; i < NumStates; i++)
        {
            s.file.Seek(CScenario.HEADER_SIZE + ((long)i * s.animatCount + AnimatIndex) * record.Length, SeekOrigin.Begin);
            if (s.file.Read(record, 0, record.Length) != record.Length) return RESLT.r_FILEREAD_ERROR;
            Marshal.Copy(record, 0, (IntPtr)(Buffer + i), record.Length);
        }
        return RESLT.r_OK;
    }
}
