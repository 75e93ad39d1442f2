/*
 * Wraps a native scenario object and a native binary-output reader behind a managed API that
 * reports mbsRESULT codes. The constructor builds both native objects, and most other methods
 * forward to them through m_sce or m_binOutReader. Before forwarding, many methods check species,
 * pod, individual or animat indices against the scenario's current counts. Data moves between
 * managed arrays and temporary native buffers from CBase.operator_new, which are released with
 * CBase.operator_delete before the method returns. Native RESLT codes are cast to mbsRESULT, with
 * r_OK_EOFREACHED and r_OK_FILESNOTMATCH folded into OK.
 */
using System;
using System.Linq;

namespace mbs
{
    public partial class C3mbs
    {
        /// <summary>
        /// Native reader built by the constructor; BinFileOpen and every other BinFile* method work
        /// through it.
        /// </summary>
        unsafe COutputReader* m_binOutReader;
        
        /// <summary>
        /// Native scenario built by the constructor; the species, pod, individual, environment and
        /// run methods all work through this pointer.
        /// </summary>
        unsafe CScenario* m_sce;

        public unsafe C3mbs()
        {
            // Raw memory is taken first and Construct runs on it afterwards; if operator_new gives
            // null, m_sce is left null.
            CScenario* scenario = (CScenario*)CBase.operator_new(6072u);
            // Set only after Construct returns, so the finally block can tell a completed
            // construction from one that threw.
            bool scenarioConstructed = false;
            try
            {
                m_sce = (null != scenario) ? scenario->Construct() : null;
                scenarioConstructed = true;
            }
            finally
            {
                // Reached with the flag still false only when Construct threw; the raw block is
                // freed so it is not leaked, and the exception still propagates.
                if (!scenarioConstructed)
                {
                    CBase.operator_delete(scenario);
                }
            }

            // Same allocate-then-construct pattern as the scenario, with its own flag so a failure
            // here frees only the reader's block.
            COutputReader* reader = (COutputReader*)CBase.operator_new(2056u);
            bool readerConstructed = false;
            try
            {
                m_binOutReader = (null != reader) ? reader->Construct() : null;
                readerConstructed = true;
            }
            finally
            {
                if (!readerConstructed)
                {
                    CBase.operator_delete(reader);
                }
            }
        }
        /// <summary>
        /// Valid range is 0 to getSpeciesCount() - 1; with 3 species, indices 0, 1 and 2 give OK
        /// and 3 gives INVALID_SPECIES_INDEX_ERROR.
        /// </summary>
        unsafe private mbsRESULT ValidSpeciesIndex(int Index)
        {
            if ((Index >= 0) && (Index < m_sce->getSpeciesCount()))
                return mbsRESULT.OK;
            return mbsRESULT.INVALID_SPECIES_INDEX_ERROR;
        }

        /// <summary>
        /// The species is checked first, so a bad species index is reported as a species error even
        /// when the pod index is also out of range.
        /// </summary>
        unsafe private mbsRESULT ValidPodIndex(int SpeciesIndex, int Index)
        {
            if ((SpeciesIndex < 0) || (SpeciesIndex >= m_sce->getSpeciesCount()))
                return mbsRESULT.INVALID_SPECIES_INDEX_ERROR;

            // The species index has already passed the check, so the count comes from getPodCount
            // for that species.
            int count = SpeciesIndex < m_sce->getSpeciesCount() ? m_sce->getPodCount(SpeciesIndex) : 0;  
            if ((Index >= 0) && (Index < count))
                return mbsRESULT.OK;
            return mbsRESULT.INVALID_POD_INDEX_ERROR;
        }

        /// <summary>
        /// Species and pod are checked first and their own error codes returned; only then is Index
        /// compared with the pod's member count.
        /// </summary>
        unsafe private mbsRESULT ValidPodAnimatIndex(int SpeciesIndex, int PodIndex, int Index)
        {
            mbsRESULT res;
            res = ValidPodIndex(SpeciesIndex, PodIndex);
            if (mbsRESULT.OK != res) return res;

            // A negative member index skips the count lookup and falls through to
            // INVALID_ANIMAT_INDEX_ERROR.
            if (Index >= 0)
            {
                int count = ((mbsRESULT.OK != ValidPodIndex(SpeciesIndex, PodIndex)) ? 0 :
                                                        m_sce->getPodMemberCount(SpeciesIndex, PodIndex));
                if (Index < count)
                    return mbsRESULT.OK;
            }
            return mbsRESULT.INVALID_ANIMAT_INDEX_ERROR;
        }

        /// <summary>
        /// Same pattern as ValidPodIndex, but the upper bound is the species' count of individuals.
        /// </summary>
        unsafe private mbsRESULT ValidIndividualIndex(int SpeciesIndex, int Index)
        {
            if ((SpeciesIndex < 0) || (SpeciesIndex >= m_sce->getSpeciesCount()))
                return mbsRESULT.INVALID_SPECIES_INDEX_ERROR;
            
            if (Index >= 0) 
            {
                // Reached only with a valid species index, so count is that species' individual
                // count.
                int count = SpeciesIndex < m_sce->getSpeciesCount() ? m_sce->getIndividualCount(SpeciesIndex) : 0;
                if (Index < count)
                    return mbsRESULT.OK;
            }
            return mbsRESULT.INVALID_INDIVIDUAL_INDEX_ERROR;
        }

        /// <summary>
        /// Compares against the scenario-wide animat count, not the count of any one species.
        /// </summary>
        unsafe private mbsRESULT ValidAnimatIndex(int Index)
        {
            if ((Index >= 0) && (Index < m_sce->getAnimatCount()))
                return mbsRESULT.OK;
            return mbsRESULT.INVALID_ANIMAT_INDEX_ERROR;
        }


        /// <summary>
        /// Copies the first NumAnimats native coordinates into P and zero-fills the rest, so P
        /// holds no stale values; with NumAnimats 2 and P.Length 5, P[0] and P[1] are copied and
        /// P[2] to P[4] become 0.0.
        /// </summary>
        unsafe private mbsRESULT CoordStructToPositionArray(LATLONDEPTH * C,  int NumAnimats,  mbsPosition[] P)
        {
            if (null == P) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
            if (P.Length < NumAnimats) return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;

            int i = 0;
            // With NumAnimats zero or negative the copy loop is skipped and the fill below zeroes
            // all of P.
            if (i < NumAnimats)
            {
                LATLONDEPTH * l = C;
                do
                {
                    P[i].latitude = l->lat; P[i].longitude = l->lon;  P[i].depth =  l->depth;
                    i++;
                    l += 1;
                }
                while (i < NumAnimats);
            }
            // i carries on from where the copy stopped, so only entries past the copied ones are
            // cleared.
            for (/**/; i < P.Length; i++)
            {
                P[i].depth = P[i].longitude = P[i].latitude = 0.0;
            }
            return mbsRESULT.OK;
        }

        /// <summary>
        /// Lets GetCoordinates take any native getter that writes coordinates into a buffer it is
        /// handed.
        /// </summary>
        unsafe private delegate void CoordFiller(LATLONDEPTH* C);

        /// <summary>
        /// Gets a native buffer of NumAnimats coordinates, has Fill fill it, copies it into P as
        /// CoordStructToPositionArray does and frees it.
        /// </summary>
        unsafe private mbsRESULT GetCoordinates(int NumAnimats, CoordFiller Fill, mbsPosition[] P)
        {
            uint CoordBufferSize;
            // The byte count is computed in uint and clamped to UInt32.MaxValue when NumAnimats
            // times the element size would overflow; a negative NumAnimats cast to uint is huge,
            // so it also asks for UInt32.MaxValue bytes.
            if (UInt32.MaxValue / (uint)sizeof(LATLONDEPTH) >= (uint)NumAnimats) CoordBufferSize = (uint)NumAnimats * (uint)sizeof(LATLONDEPTH);
            else CoordBufferSize = UInt32.MaxValue;

            LATLONDEPTH* Coord = (LATLONDEPTH*)CBase.operator_new(CoordBufferSize);
            if (null == Coord) return mbsRESULT.MEMALLOC_ERROR;
            // Fill runs synchronously inside this call, so the lambdas' captured indices are still
            // the ones the caller validated.
            Fill(Coord);
            // The copy result is kept and returned after the native buffer is freed, so the buffer
            // is released whether or not the copy succeeded.
            mbsRESULT res = CoordStructToPositionArray(Coord, NumAnimats, P);
            CBase.operator_delete(Coord);
            return res;
        }

        /// <summary>
        /// Builds a native LATLONDEPTH array from the first NumAnimats positions and hands it back
        /// through IC; the caller owns that buffer and must release it with CBase.operator_delete,
        /// as addPod does.
        /// </summary>
        unsafe private mbsRESULT PositionArrayToInitialConditionStruct(LATLONDEPTH** IC,  int NumAnimats,  mbsPosition[] P)
        {
            int i;

            if (NumAnimats < 0) return mbsRESULT.PARAM_INVALID_ERROR;
            
            // No positions means no allocation: IC gets null and P is not checked, so P may itself
            // be null here.
            if (NumAnimats == 0)
            {
                *IC = null;
                return mbsRESULT.OK;
            }

            if (NumAnimats > 0)
            {
                if (null == P) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
                if (P.Length < NumAnimats) return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;
            }

            uint InitialCondBufferSize;
            // Same overflow clamp as GetCoordinates, so the byte count cannot wrap to a small
            // size.
            if (UInt32.MaxValue / (uint)sizeof(LATLONDEPTH) >= (uint)NumAnimats) InitialCondBufferSize = (uint)NumAnimats * (uint)sizeof(LATLONDEPTH);
            else InitialCondBufferSize = UInt32.MaxValue; 

            LATLONDEPTH* ICtmp = (LATLONDEPTH*)CBase.operator_new(InitialCondBufferSize);
            if (null == ICtmp)
            {
                return mbsRESULT.MEMALLOC_ERROR;
            }

            // Copies latitude, longitude and depth entry by entry, walking the native pointer in
            // step with i.
            i = 0;
            if (i < NumAnimats)
            {
                LATLONDEPTH * L = ICtmp;
                do
                {
                    L->lat = P[i].latitude; L->lon = P[i].longitude; L->depth = P[i].depth;
                    i++;
                    L += 1;
                }
                while (i < NumAnimats);
            }
            *IC = ICtmp;
            return mbsRESULT.OK;
        }

        /// <summary>
        /// Same as the LATLONDEPTH overload, but the target holds only latitude and longitude, so
        /// each position's depth is dropped.
        /// </summary>
        unsafe private mbsRESULT PositionArrayToInitialConditionStruct(LATLON * * LatLon, int NumAnimats, mbsPosition[] P)
        {
            int i;

            if (NumAnimats < 0) return mbsRESULT.PARAM_INVALID_ERROR;

            if (NumAnimats == 0)
            {
                *LatLon = null;
                return mbsRESULT.OK;
            }

            if (NumAnimats > 0)
            {
                if (null == P) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
                if (P.Length < NumAnimats) return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;
            }

            uint InitialCondBufferSize;
            if (UInt32.MaxValue / (uint)sizeof(LATLON) >= (uint)NumAnimats) InitialCondBufferSize = (uint)NumAnimats * (uint)sizeof(LATLON);
            else InitialCondBufferSize = UInt32.MaxValue;

            LATLON* ICtmp = (LATLON*)CBase.operator_new(InitialCondBufferSize);
            if (null == ICtmp)
            {
                return mbsRESULT.MEMALLOC_ERROR;
            }

            i = 0;
            if (i < NumAnimats)
            {
                LATLON * L = ICtmp;
                do
                {
                    L->lat = P[i].latitude; L->lon = P[i].longitude;
                    i++;
                    L += 1;
                }
                while (i < NumAnimats);
            }
            *LatLon = ICtmp;
            return mbsRESULT.OK;
        }



        /// <summary>
        /// Treats the two informational success codes as plain OK; every other RESLT, r_OK
        /// included, keeps its numeric value through the cast.
        /// </summary>
        public mbsRESULT SimpleMbsResult(RESLT Res)
        {
            switch (Res)
            {
                case RESLT.r_OK_EOFREACHED:
                case RESLT.r_OK_FILESNOTMATCH:
                    return mbsRESULT.OK;
                default:
                    return (mbsRESULT)Res;
            }
        
        }

        /// <summary>
        /// Reads bytes from szBuffer up to the first zero byte and builds a managed string from
        /// them.
        /// </summary>
        unsafe public String  CharBufferToString(sbyte* szBuffer)
        {
              return new String(szBuffer);
        }

        /// <summary>
        /// Copies S into Buffer as a null-terminated byte string, cut to BufferLength - 1 bytes.
        /// </summary>
        unsafe private void StringToCharBuffer(String S, sbyte* Buffer, int BufferLength)
        {
            byte[] Bytes = System.Text.Encoding.Default.GetBytes(S);
            // Leaves room for the terminator; "abcdef" with BufferLength 4 copies "abc" and writes
            // the zero at Buffer[3].
            int Length = Math.Min(Bytes.Length, BufferLength - 1);
            System.Runtime.InteropServices.Marshal.Copy(Bytes, 0, (IntPtr)Buffer, Length);
            // Length is at most BufferLength - 1, so the terminator stays inside the buffer
            // whenever BufferLength is at least 1.
            Buffer[Length] = 0;
        }

        /// <summary>
        /// Returns a native copy of D that the caller owns; setAnimatAcousticExposure and
        /// setAnimatBathymetry both free it with CBase.operator_delete after the native call.
        /// </summary>
        unsafe public double * DoubleArrayToDoubleBuffer(double[] D)
        {
            int i;
            unsafe {
                uint DoubleBufferSize;
                // 1000 doubles need 8000 bytes; any length above 536870911 (UInt32.MaxValue / 8)
                // is clamped to a request for UInt32.MaxValue bytes.
                if (UInt32.MaxValue / (uint)sizeof(double) >= (uint)D.Length) DoubleBufferSize = (uint)D.Length * (uint)sizeof(double);
                else DoubleBufferSize = UInt32.MaxValue;

                double * BufferPtr = (double *)CBase.operator_new(DoubleBufferSize);
                for (i = 0; i < D.Length; ++i)
                {
                    BufferPtr[i] = D[i];
                }
                return BufferPtr;
            };
        }

        unsafe public double setBaythyConstantDepth(double Depth)
        {
            // Returns whatever value the native setBathyConstant gives back.
            return m_sce->setBathyConstant(Depth);
        }

        public mbsRESULT SetSpeciesDef()
        {      
            return mbsRESULT.OK;
        }

        /// <summary>
        /// Opens a binary output file for the BinFile* methods.
        /// </summary>
        unsafe public mbsRESULT BinFileOpen(String FileName)
        {
            if (null == FileName) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;

            // One byte beyond the encoded length for the terminator, so StringToCharBuffer never
            // has to cut the name.
            uint FileNameBufferSize = (uint)System.Text.Encoding.Default.GetByteCount(FileName) + 1;
            sbyte* szFileName = (sbyte*)CBase.operator_new(FileNameBufferSize);
            if (null == szFileName) return mbsRESULT.MEMALLOC_ERROR;
            StringToCharBuffer(FileName, szFileName, (int)FileNameBufferSize);

            // The native open gets a zero-terminated copy of the name; the copy is freed straight
            // after, whatever the result.
            RESLT ret_val = m_binOutReader->BinFileOpen(szFileName);
            CBase.operator_delete(szFileName);
            // The two informational OK codes from the reader become OK; other codes are cast
            // through unchanged.
            return SimpleMbsResult(ret_val);
        }

        unsafe public void BinFileClose()
        {
            m_binOutReader->BinFileClose();
        }

        unsafe public  bool BinFileIsOpen()
        {
            // The native call returns an int; only 1 counts as open, so any other value gives
            // false.
            return m_binOutReader->BinFileIsOpen() == 1;
        }

        /// <summary>
        /// Version numbers come from the native reader, unlike the static LibraryVersionSuper and
        /// LibraryVersionSub at the end of this class.
        /// </summary>
        unsafe public uint BinFileLibraryVersionSuper()
        {
            return m_binOutReader->BinFileLibraryVersionSuper();
        }

        unsafe public uint BinFileLibraryVersionSub()
        {
            return m_binOutReader->BinFileLibraryVersionSub();
        }
        unsafe public int BinFileSpeciesCount()
        {
            // Counts come from the opened binary file through the reader, not from the in-memory
            // scenario.
            return m_binOutReader->getSpeciesCount();
        }
        unsafe public int BinFileAnimatCount()
        {
            return m_binOutReader->getAnimatCount();
        }
        unsafe public int BinFileSpeciesStateCount()
        {
            return m_binOutReader->getSpeciesStateCount();
        }
        unsafe public int BinFileStartTime()
        {
            return m_binOutReader->getBinaryOutputStartTime();
        }
        unsafe public mbsRESULT BinFileGetAnimatStates(int AnimatIndex, mbsANIMAT_STATE[] pAnimatStateBuffer)
        {
            if (null == pAnimatStateBuffer) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
            // The index is checked against the reader's animat count, not the scenario's.
            if ((AnimatIndex >= m_binOutReader->getAnimatCount()) || (AnimatIndex < 0))
            {  
                return mbsRESULT.INVALID_ANIMAT_INDEX_ERROR;
            }

            //its is unfortunate that we have to allocate this weird structure but its the only
            //way to properly get the data from unmanaged to managed memory (this memory will have to be
            //copied every time this method is called)
            //this is not a Multiple case because by construction we know the size of ANIMAT_STATEFILEOUT is 88 
            uint AnimatStateBufferSize;
            // Same overflow clamp as the other buffer sizes, using the managed array's length as
            // the count.
            if (UInt32.MaxValue / (uint)sizeof(ANIMATSTATE_FILEOUT) >= (uint)pAnimatStateBuffer.Length) AnimatStateBufferSize = (uint)pAnimatStateBuffer.Length * (uint)sizeof(ANIMATSTATE_FILEOUT);
            else AnimatStateBufferSize = UInt32.MaxValue;

            ANIMATSTATE_FILEOUT * TempAnimatStateBuffer = (ANIMATSTATE_FILEOUT *)CBase.operator_new(AnimatStateBufferSize);
            if (null == TempAnimatStateBuffer) return mbsRESULT.MEMALLOC_ERROR;

            RESLT tmp_result;
            // Asks the reader for exactly as many states as the managed array can hold.
            tmp_result = m_binOutReader->getAnimatStates(AnimatIndex, TempAnimatStateBuffer, pAnimatStateBuffer.Length);
            // Any result other than r_OK, r_OK_EOFREACHED included, frees the buffer and is cast
            // directly rather than folded into OK.
            if (RESLT.r_OK != tmp_result)
            {
                CBase.operator_delete(TempAnimatStateBuffer);
                return (mbsRESULT)tmp_result;
            }
            // Converts each native state into its managed form one entry at a time.
            for (int i = 0; i < pAnimatStateBuffer.Length; ++i)
            {
                pAnimatStateBuffer[i] = AnimatStateToMbsAnimatState(TempAnimatStateBuffer + i);
            }
            CBase.operator_delete(TempAnimatStateBuffer);
            return mbsRESULT.OK;
        }


        /// <summary>
        /// Copies min(sLength, m.Length) states from s into m; with sLength 5 and m.Length 3 it
        /// copies three, and nothing is copied when either length is zero.
        /// </summary>
        unsafe private void AnimatStateToMbsAnimatState(ANIMATSTATE_FILEOUT* s, int sLength, mbsANIMAT_STATE[] m)
        {
            int i = 0;
	        if (i < m.Length)
	        {
		        // j starts one past s and each pass reads j[-1], so pass i reads s[i].
		        ANIMATSTATE_FILEOUT * j = s+1;
                while (i < sLength)
                {
		            mbsANIMAT_STATE t = new mbsANIMAT_STATE();

                    t.lat = j[-1].lat;
                    t.lon = j[-1].lon;
                    t.depth = j[-1].depth;
                    t.bearing = j[-1].bearing;
                    t.diveRate = j[-1].diveRate;
                    t.travelRate = j[-1].travelRate;
                    t.aeCmltve = j[-1].aeCmltve;
                    t.aeMoment = j[-1].aeMoment;
                    t.aeRelAngle = j[-1].aeRelAngle;
                    t.aeTimeAvrt = j[-1].aeTimeAvrt;
                    t.bathymetryDepth = j[-1].bathymetryDepth;
                    t.salinity = j[-1].salinity;
                    t.temperature = j[-1].temperature;
                    // The native packedData value is cast to uint for the managed field.
                    t.packedData = (uint)j[-1].packedData;
                    t.targetDepth = j[-1].targetDepth;
                    t.calcDepth = j[-1].calcDepth;
                    t.xDistance = j[-1].xDistance;
                    t.yDistance = j[-1].yDistance;
                    
                    m[i] = t;

                    i++;
                    j++;
                    // Stops once m is full even if sLength has more entries.
                    if (i >= m.Length) break;
                };
	        };
        }

        /// <summary>
        /// Field-by-field copy of one native state into a new managed mbsANIMAT_STATE.
        /// </summary>
        unsafe private mbsANIMAT_STATE AnimatStateToMbsAnimatState(ANIMATSTATE_FILEOUT* s)
        {
            mbsANIMAT_STATE m = new mbsANIMAT_STATE();

            m.lat = s->lat;
            m.lon = s->lon;
            m.depth = s->depth;
            m.bearing = s->bearing;
            m.diveRate = s->diveRate;
            m.travelRate = s->travelRate;
            m.aeCmltve = s->aeCmltve;
            m.aeMoment = s->aeMoment;
            m.aeRelAngle = s->aeRelAngle;
            m.aeTimeAvrt = s->aeTimeAvrt;
            m.bathymetryDepth = s->bathymetryDepth;
            m.salinity = s->salinity;
            m.temperature = s->temperature;
            // packedData is the only field that is cast; the rest are assigned as they are.
            m.packedData = (uint)s->packedData;
            m.targetDepth = s->targetDepth;
            m.calcDepth = s->calcDepth;
            m.xDistance = s->xDistance;
            m.yDistance = s->yDistance;
            
            return m;
        }



        /// <summary>
        /// Takes the source position and one acoustic exposure per animat. AcousticExposureArray
        /// may be longer than the animat count but never shorter.
        /// </summary>
        unsafe public mbsRESULT setAnimatAcousticExposure(double SourceLat, double SourceLon, double[] AcousticExposureArray)
        {
            // The native call receives only a pointer, so the array must hold at least one
            // exposure per animat in the scenario.
            if (AcousticExposureArray.Length < m_sce->getAnimatCount())
            {
                return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;
            }

            double * ExposurePtr = this.DoubleArrayToDoubleBuffer(AcousticExposureArray);
            if (null == ExposurePtr)
            {
                return mbsRESULT.MEMALLOC_ERROR;
            }

            m_sce->setAcousticExposure(SourceLat, SourceLon, ExposurePtr);
            // The native copy is freed right after the call returns.
            CBase.operator_delete(ExposurePtr);

            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT setAnimatBathymetry(double[] BathyArray)
        {
            // As with exposures, the native call gets no length, so the array must cover every
            // animat in the scenario.
            if (BathyArray.Length < m_sce->getAnimatCount())
            {
                return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;
            }

            //convert array to double buffer for use in unsafe section
            double * BathyArrayPtr = this.DoubleArrayToDoubleBuffer(BathyArray);
            if (null == BathyArrayPtr)
            {
                return mbsRESULT.MEMALLOC_ERROR;
            }

            m_sce->setBathymetryEx(BathyArrayPtr);

            //free the buffer
            CBase.operator_delete(BathyArrayPtr);

            return mbsRESULT.OK;
        }

        /// <summary>
        /// Puts a species into the scenario from its model: the names of its first behaviorCount
        /// behaviours, its shore-following depth and its minimum seeding depth.
        /// </summary>
        unsafe public mbsRESULT addSpecies(mbsSPECIESMODEL SpeciesModel)
        {
            if (null == SpeciesModel) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
            int count = SpeciesModel.behaviorCount;
            // A negative behaviour count is rejected before any size is computed from it.
            if (count < 0) return mbsRESULT.PARAM_INVALID_ERROR;
            if (count > 0)
            {
                if (null == SpeciesModel.behavior) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
                if (SpeciesModel.behavior.Length < count) return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;
            }

            uint BehaviorNameBufferSize;
            // Same overflow clamp, sized in whole BEHAVIOR_NAME slots.
            if (UInt32.MaxValue / (uint)sizeof(BEHAVIOR_NAME) >= (uint)count) BehaviorNameBufferSize = (uint)count * (uint)sizeof(BEHAVIOR_NAME);
            else BehaviorNameBufferSize = UInt32.MaxValue;

            BEHAVIOR_NAME* BehaviorNames = (BEHAVIOR_NAME*)CBase.operator_new(BehaviorNameBufferSize);
            if (null == BehaviorNames) return mbsRESULT.MEMALLOC_ERROR;
            for (int i = 0; i < count; i++)
            {
                // Each name fills one fixed-size slot, cut to BEHAVIOR_NAME.SIZE - 1 bytes plus a
                // terminator; a null name becomes an empty string.
                StringToCharBuffer(SpeciesModel.behavior[i].szName ?? "", (sbyte*)(BehaviorNames + i), BEHAVIOR_NAME.SIZE);
            }
            m_sce->addSpecies(BehaviorNames, count, SpeciesModel.shoreFollowDepth, SpeciesModel.minSeedDepth);
            // The names buffer is freed after the native addSpecies call returns.
            CBase.operator_delete(BehaviorNames);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT deleteSpecies(int Index)
        {
            // Checks the index itself rather than calling ValidSpeciesIndex, returning the same
            // error code.
            if (Index < 0 || Index >= m_sce->getSpeciesCount()) return mbsRESULT.INVALID_SPECIES_INDEX_ERROR;
            m_sce->deleteSpecies(Index);
            return mbsRESULT.OK;            
        }

        unsafe public  void deleteSpecies()
        {
            m_sce->deleteSpecies();
        }

        unsafe public int getSpeciesCount()
        {
            return m_sce->getSpeciesCount();
        }

        unsafe public mbsRESULT GetAnimatCoordinates(int SpeciesIndex, mbsPosition[] Position)
        {
            mbsRESULT res = ValidSpeciesIndex(SpeciesIndex);
            if (mbsRESULT.OK != res) return res;
            // The buffer is sized from this species' animat count; entries of Position past that
            // count are zeroed by CoordStructToPositionArray.
            return GetCoordinates(m_sce->getAnimatCount(SpeciesIndex), C => m_sce->getAnimatCoordinates(SpeciesIndex, C), Position);
        }

        unsafe public int getAnimatCount(int SpeciesIndex)
        {
            // An invalid species index gives 0, the same as a species with no animats.
            if ((SpeciesIndex < 0) || (SpeciesIndex >= m_sce->getSpeciesCount())) return 0;
            return m_sce->getAnimatCount(SpeciesIndex);
        }

        unsafe public int getAnimatCount()
        {
            return m_sce->getAnimatCount();
        }

        unsafe public mbsRESULT GetAnimatCoordinatesx(mbsPosition[] Position)
        {
            mbsRESULT res;
            // Uses the scenario-wide animat count, across all species.
            int Count = m_sce->getAnimatCount();
            if (null == Position) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
            if (Position.Length < Count) return mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR;
            uint LLBufferSize;
            if (UInt32.MaxValue / (uint)sizeof(LATLON) >= (uint)Count) LLBufferSize = (uint)Count * (uint)sizeof(LATLON);
            else LLBufferSize = UInt32.MaxValue;
            // Latitude/longitude and depth come from two separate native calls, so two buffers are
            // needed.
            LATLON* LLArray = (LATLON*)CBase.operator_new(LLBufferSize);
            if (null == LLArray) return mbsRESULT.MEMALLOC_ERROR;

            uint DepthBufferSize;
            if (UInt32.MaxValue / (uint)sizeof(double) >= (uint)Count) DepthBufferSize = (uint)Count * (uint)sizeof(double);
            else DepthBufferSize = UInt32.MaxValue;
            double* Depth = (double*)CBase.operator_new(DepthBufferSize);

            // If the depth buffer cannot be had, the lat/lon buffer is still freed below before
            // returning.
            if (null == Depth)
            {
                res = mbsRESULT.MEMALLOC_ERROR;
            }
            else
            {
                res = (mbsRESULT)m_sce->getCurrentAnimatCoordinates(Count, LLArray);
                if (mbsRESULT.OK == res)
                    res = (mbsRESULT)m_sce->getCurrentAnimatDepths(Count, Depth);
                // Position is written only when both native calls returned OK; entries past Count
                // are left untouched, unlike the zero-fill in GetCoordinates.
                for (int i = 0; mbsRESULT.OK == res && i < Count; i++)
                {
                    Position[i].latitude = LLArray[i].lat; Position[i].longitude = LLArray[i].lon; Position[i].depth = Depth[i];
                }
                CBase.operator_delete(Depth);
            }
            CBase.operator_delete(LLArray);

            return res;
        }
        unsafe public double getShoreFollowingDepth(int SpeciesIndex)
        {
            return m_sce->getShoreFollowingDepth(SpeciesIndex);
        }
        unsafe public double getMinimumSeededingDepth(int SpeciesIndex)
        {
            return m_sce->getShoreFollowingMinimumSeedingDepthTS(SpeciesIndex);
        }
        unsafe public int getPodCount(int SpeciesIndex)
        {
            // Invalid species indices give 0, indistinguishable from a species with no pods.
            if (SpeciesIndex < 0) return 0;
            if (SpeciesIndex >= m_sce->getSpeciesCount()) return 0;
            return m_sce->getPodCount(SpeciesIndex);
        }

        unsafe public int getPodCount()
        {
            return m_sce->getPodCount();
        }

        unsafe public int getPodMemberCount(int SpeciesIndex, int PodIndex)
        {
            // Any invalid species or pod index gives a member count of 0.
            if (mbsRESULT.OK != ValidPodIndex(SpeciesIndex, PodIndex)) return 0;
            return m_sce->getPodMemberCount(SpeciesIndex, PodIndex);
        }

        /// <summary>
        /// Adds a pod of NumAnimats members, at the first NumAnimats entries of Position, to the
        /// species.
        /// </summary>
        unsafe public mbsRESULT addPod(int SpeciesIndex, mbsPODLEADERTYPE LeaderType, double FocalDistance, int NumAnimats, mbsPosition[] Position)
        {
            LATLONDEPTH* InitialCond;
            mbsRESULT res = ValidSpeciesIndex(SpeciesIndex);
            if (mbsRESULT.OK != res) return res;
            // InitialCond is set by the conversion, and is null when NumAnimats is 0.
            res = PositionArrayToInitialConditionStruct(&InitialCond, NumAnimats, Position);
            if (mbsRESULT.OK != res) return res;

            // Any leader type other than ANIMAT maps to a focal-point leader.
            PODTYPE PType = LeaderType == mbsPODLEADERTYPE.ANIMAT ? PODTYPE.pt_ANIMAT : PODTYPE.pt_FOCALPOINT;
            m_sce->addPod(SpeciesIndex, PType, FocalDistance, NumAnimats, InitialCond);
            // The native copy of the start positions is freed once addPod returns.
            CBase.operator_delete(InitialCond);
            return mbsRESULT.OK;
        }

        public mbsRESULT addPod(int SpeciesIndex)
        {
	        // Adds an empty pod with an animat leader and focal distance 0; with no animats the
	        // positions array may be null.
	        return addPod(SpeciesIndex, mbsPODLEADERTYPE.ANIMAT, 0.0, 0, null);
        }

        unsafe public mbsRESULT deletePods(int SpeciesIndex)
        {
            if (SpeciesIndex < 0 || SpeciesIndex >= m_sce->getSpeciesCount()) return mbsRESULT.INVALID_SPECIES_INDEX_ERROR;
            m_sce->deletePods(SpeciesIndex);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT deletePod(int SpeciesIndex, int PodIndex)
        {
            // Species errors take precedence over pod errors, as ValidPodIndex checks the species
            // first.
            mbsRESULT res = ValidPodIndex(SpeciesIndex, PodIndex);
            if (mbsRESULT.OK != res) return res;
            m_sce->deletePod(SpeciesIndex, PodIndex);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT deletePodMember(int SpeciesIndex, int PodIndex, int AnimatIndex)
        {
            // Errors come back in order species, pod, then member index.
            mbsRESULT res = ValidPodAnimatIndex(SpeciesIndex, PodIndex, AnimatIndex);
            if (mbsRESULT.OK != res) return res;
            m_sce->deletePodMember(SpeciesIndex, PodIndex, AnimatIndex);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT getPodCurrentCoordinates(int SpeciesIndex, int PodIndex, mbsPosition[] Position)
         {
            mbsRESULT res = ValidPodIndex(SpeciesIndex, PodIndex);
            if (mbsRESULT.OK != res) return res;
            // The buffer holds exactly the pod's member count; extra entries in Position are
            // zeroed.
            return GetCoordinates(m_sce->getPodMemberCount(SpeciesIndex, PodIndex), C => m_sce->getPodCoordinates(SpeciesIndex, PodIndex, C), Position);
        }

        /// <summary>
        /// Position is the caller's boxed mbsPosition, and the member's position is written into
        /// that box.
        /// </summary>
        unsafe public mbsRESULT getPodMemberCoordinate(int SpeciesIndex, int PodIndex, int PodMemberIndex, System.ValueType Position)
        {
            // Index checks come before the null check, so an invalid index is reported even when
            // Position is null.
            mbsRESULT res = ValidPodAnimatIndex(SpeciesIndex, PodIndex, PodMemberIndex);
            if (mbsRESULT.OK != res) return res;
            if (null == Position) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;

            // A one-element array lets the shared GetCoordinates path fetch the single member's
            // position.
            mbsPosition[] P = new mbsPosition[1];
            res = GetCoordinates(1, C => m_sce->getPodMemberCoordinate(SpeciesIndex, PodIndex, PodMemberIndex, C), P);
            if (mbsRESULT.OK != res) return res;
            // Copies each public field of mbsPosition into the caller's box through reflection;
            // SetValue needs the box to hold an mbsPosition.
            foreach (System.Reflection.FieldInfo Field in typeof(mbsPosition).GetFields())
            {
                Field.SetValue(Position, Field.GetValue(P[0]));
            }
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT setPodLeaderType(int SpeciesIndex, int PodIndex, mbsPODLEADERTYPE Type)
        {
            PODTYPE PType;
            mbsRESULT res = ValidPodIndex(SpeciesIndex, PodIndex);
            if (mbsRESULT.OK != res) return res;
            // Same mapping as addPod: anything other than ANIMAT becomes a focal-point leader.
            PType = Type == mbsPODLEADERTYPE.ANIMAT ? PODTYPE.pt_ANIMAT : PODTYPE.pt_FOCALPOINT;
            m_sce->setPodLeaderType(SpeciesIndex, PodIndex, PType);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT getPodLeaderType(int SpeciesIndex, int PodIndex, System.Enum Type)
        {
            mbsRESULT res = ValidPodIndex(SpeciesIndex, PodIndex);
            if (mbsRESULT.OK != res) return res;
            if (null == Type) return mbsRESULT.PARAM_HAD_NULLREF_ERROR;
            // Type is the caller's boxed mbsPODLEADERTYPE, and the answer is written into that box.
            mbsPODLEADERTYPE LeaderType = m_sce->getPodLeaderType(SpeciesIndex, PodIndex) == PODTYPE.pt_ANIMAT ? mbsPODLEADERTYPE.ANIMAT : mbsPODLEADERTYPE.FOCALPOINT;
            // value__ is the instance field holding an enum's underlying value; writing it changes
            // the caller's boxed enum in place.
            typeof(mbsPODLEADERTYPE).GetField("value__").SetValue(Type, (int)LeaderType);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT setPodLeaderFocalDistance(int SpeciesIndex, int PodIndex, double FocalDistance)
        {
            mbsRESULT res = ValidPodIndex(SpeciesIndex, PodIndex);
            if (mbsRESULT.OK != res) return res;
            m_sce->setPodLeaderFocalDistance(SpeciesIndex, PodIndex, FocalDistance);
            return mbsRESULT.OK;
        }

        unsafe public double getPodLeaderFocalDistance(int SpeciesIndex, int PodIndex)
        {
            // An invalid species or pod index gives -1.0 rather than an error code.
            if (mbsRESULT.OK != ValidPodIndex(SpeciesIndex, PodIndex)) return -1.0;
            return m_sce->getPodLeaderFocalDistance(SpeciesIndex, PodIndex);
        }

        unsafe public int getIndividualCount(int SpeciesIndex)
        {
            // Invalid species indices give 0, the same as a species with no individuals.
            if (SpeciesIndex < 0) return 0;
            if (SpeciesIndex >= m_sce->getSpeciesCount()) return 0;
            return m_sce->getIndividualCount(SpeciesIndex);
        }

        unsafe public int getIndividualCount()
        {
            return m_sce->getIndividualCount();
        }

        unsafe public mbsRESULT deleteIndividuals(int SpeciesIndex)
        {
            if (SpeciesIndex < 0 || SpeciesIndex >= m_sce->getSpeciesCount()) return mbsRESULT.INVALID_SPECIES_INDEX_ERROR;
            m_sce->deleteIndividuals(SpeciesIndex);
            return mbsRESULT.OK;
        }

        /// <summary>
        /// Adds NumAnimats individuals to the species at the latitudes and longitudes of the first
        /// NumAnimats entries of Position. Individuals start at depth 0.
        /// </summary>
        unsafe public mbsRESULT addIndividuals(int SpeciesIndex, int NumAnimats, mbsPosition[] Position)
        {
            LATLON* InitialCond;
            mbsRESULT res = ValidSpeciesIndex(SpeciesIndex);
            if (mbsRESULT.OK != res) return res;
            // The LATLON overload is chosen because InitialCond is a LATLON pointer, which drops
            // depth from each position.
            res = PositionArrayToInitialConditionStruct(&InitialCond, NumAnimats, Position);
            if (mbsRESULT.OK != res) return res;

            m_sce->addIndividuals(SpeciesIndex, NumAnimats, InitialCond);
            // The native copy of the positions is freed after addIndividuals returns.
            CBase.operator_delete(InitialCond);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT deleteIndividual(int SpeciesIndex, int IndividualIndex)
        {
            // Species errors are reported before individual-index errors.
            mbsRESULT res = ValidIndividualIndex(SpeciesIndex, IndividualIndex);
            if (mbsRESULT.OK != res) return res;
            m_sce->deleteIndividual(SpeciesIndex, IndividualIndex);
            return mbsRESULT.OK;
        }

        unsafe public mbsRESULT getIndividualCoordinates(int SpeciesIndex, mbsPosition[] Position)
        {
            mbsRESULT res = ValidSpeciesIndex(SpeciesIndex);
            if (mbsRESULT.OK != res) return res;
            // Sized from the species' individual count; Position entries past it are zeroed.
            return GetCoordinates(m_sce->getIndividualCount(SpeciesIndex), C => m_sce->getIndividualCoordinates(SpeciesIndex, C), Position);
        }

        unsafe public string GetBehaviorName(int SpeciesIndex, int Index)
        {
            // Every failure in this method returns an empty string, so a caller cannot tell an
            // error from an empty name.
            if ((SpeciesIndex < 0) || (SpeciesIndex >= m_sce->getSpeciesCount()))
            {
                return "";
            }

            // Reached only with a valid species, so count is that species' behaviour count.
            int count = (SpeciesIndex >= m_sce->getSpeciesCount()) ? -1 : 
                                        (int)m_sce->getNumberOfBehaviorsModeledInSpecies(SpeciesIndex);
            if ((Index < 0) || (Index >= count))
            {
                return "";
            }

            uint BehaviorNameBufferSize;
            if (UInt32.MaxValue / (uint)sizeof(BEHAVIOR_NAME) >= (uint)count) BehaviorNameBufferSize = (uint)count * (uint)sizeof(BEHAVIOR_NAME);
            else BehaviorNameBufferSize = UInt32.MaxValue;

            BEHAVIOR_NAME* TempBehaviorNameBuffer = (BEHAVIOR_NAME*)CBase.operator_new(BehaviorNameBufferSize);
            if (null == TempBehaviorNameBuffer)
            {
                return "";
            }
            // All of the species' names are fetched, and only the one at Index is kept.
            m_sce->getBehaviorNames(SpeciesIndex, TempBehaviorNameBuffer, (uint)count);

            // With count 3 and Index 1, the name is read from the second BEHAVIOR_NAME slot up to
            // its first zero byte.
            string name = new String((sbyte*)(TempBehaviorNameBuffer + Index));
            CBase.operator_delete(TempBehaviorNameBuffer);
            return name;
        }

        unsafe public int getNumberOfBehaviorsModeledInSpecies(int SpeciesIndex)
        {
            if ((SpeciesIndex < 0) || (SpeciesIndex >= m_sce->getSpeciesCount()))
            {
                return -1; //An error occurred check the specieIndex
            }
            return (int)m_sce->getNumberOfBehaviorsModeledInSpecies(SpeciesIndex);
        }

        unsafe public mbsRESULT RunScenarioEntireDuration()
        {
            // The simulation is reset before each full run, so repeated calls start from the same
            // point.
            m_sce->resetSimulation();
            RESLT ret_val = m_sce->run();

            if (RESLT.r_OK == ret_val)
            {
                // A run that returned r_OK can still have an error recorded in the scenario, so
                // that status becomes the result.
                ret_val = m_sce->getErrorStatus();
            }

            // Same folding as SimpleMbsResult: the two informational OK codes become OK and the
            // rest are cast.
            switch (ret_val)
            {
                case RESLT.r_OK_EOFREACHED:
                case RESLT.r_OK_FILESNOTMATCH:
                    return mbsRESULT.OK;
                default:
                    return ((mbsRESULT)ret_val);
            }
        
        }

        unsafe public mbsRESULT initializeStepRun()
        {
            // Wraps the native setupSimRun; stepRun and finishStepRun wrap stepSimulation and
            // cleanup in the same way.
            RESLT ret_val = m_sce->setupSimRun();

            switch (ret_val)
            {
                case RESLT.r_OK_EOFREACHED:
                case RESLT.r_OK_FILESNOTMATCH:
                    return mbsRESULT.OK;
                default:
                    return ((mbsRESULT)ret_val);
            }
        }

        unsafe public mbsRESULT stepRun(uint NumIterations)
        {
            // NumIterations is cast to int in an unchecked context, so 3000000000 would reach the
            // native call as -1294967296.
            RESLT ret_val = m_sce->stepSimulation((int)NumIterations);
	        switch (ret_val)
            {
                case RESLT.r_OK_EOFREACHED:
                case RESLT.r_OK_FILESNOTMATCH:
                        return mbsRESULT.OK;
	        	default:
                        return ((mbsRESULT)ret_val);
            }
        }

        unsafe public mbsRESULT finishStepRun()
        {
            // Results are folded the same way as in the other run methods.
            RESLT ret_val = m_sce->cleanup();

    	    switch (ret_val)
            {
                case RESLT.r_OK_EOFREACHED:
                case RESLT.r_OK_FILESNOTMATCH:
                    return mbsRESULT.OK;
                default:
        		    return ((mbsRESULT)ret_val);
            }
        }
        
        unsafe public void clear()
        {
            m_sce->clear();
        }

        unsafe public void abortRun()
        {
            m_sce->abortRun();
        }

        unsafe public void setDuration(int Seconds)
        {
            m_sce->setSimulationDuration(Seconds);
        }

        unsafe public int getDurationSeconds()
        {
            return m_sce->getSimulationDuration();
        }

        unsafe public void clearBathymetry()
        {
            m_sce->clearBathymetry();
        }

        /// <summary>
        /// Returns the native int flag as it is, with no conversion to bool.
        /// </summary>
        unsafe public int bathymetryLoaded()
        {
            return m_sce->isBathymetryLoaded();
        }

        unsafe public void clearTemperature()
        {
            m_sce->clearTemperature();
        }

        unsafe public int temperatureLoaded()
        {
            return m_sce->isTemperatureLoaded();
        }

        unsafe public void clearSalinity()
        {
            m_sce->clearSalinity();
        }

        unsafe public int salinityLoaded()
        {
            return m_sce->isSalinityLoaded();
        }

        unsafe public mbsRESULT runParamsToTextFile(_iobuf * fd)
        {
            RESLT ret_val;
            // fd is a C runtime FILE pointer handed straight to the native writer.
            ret_val = m_sce->outputRunAttributes(fd);
            return ((ret_val == RESLT.r_OK_EOFREACHED) || (ret_val == RESLT.r_OK_FILESNOTMATCH)) ? mbsRESULT.OK : (mbsRESULT)ret_val;
        }

        unsafe public mbsRESULT getErrorStatus()
        {
            RESLT ret_val;
            ret_val = m_sce->getErrorStatus();
            // Same folding of the informational OK codes as SimpleMbsResult.
            return ((ret_val == RESLT.r_OK_EOFREACHED) || (ret_val == RESLT.r_OK_FILESNOTMATCH)) ? mbsRESULT.OK : (mbsRESULT)ret_val;
        }

        /// <summary>
        /// Maps each code to display text; most match the enum name, but some are spelled out with
        /// spaces or differ slightly from their names.
        /// </summary>
        public string ResultToCharBuffer(mbsRESULT Result)
        {
            switch (Result)
            {
                case mbsRESULT.OK: return "OK"; 
                case mbsRESULT.OK_EOFREACHED: return "OK_EOFREACHED"; 
                case mbsRESULT.OK_FILESNOTMATCH: return "OK_FILESNOTMATCH"; 
                case mbsRESULT.ALREADYRUNNING_ERROR: return "ALREADYRUNNING_ERROR";
                case mbsRESULT.MEMALLOC_ERROR: return "MEMALLOC_ERROR"; 
                case mbsRESULT.MEM_ALREADY_ALLOC_ERROR: return "MEM_ALREADY_ALLOC_ERROR";  
                case mbsRESULT.FILEFORMAT_ERROR: return "FILEFORMAT_ERROR";  
                case mbsRESULT.FILENAME_ERROR: return "FILENAME_ERROR"; 
                case mbsRESULT.OPENFILEREAD_ERROR: return "OPENFILEREAD_ERROR"; 
                case mbsRESULT.OPENFILEWRITE_ERROR: return "OPENFILEWRITE_ERROR";
                case mbsRESULT.OPENTEXTOUTPUTFILE_ERROR: return "OPENTEXTOUTPUTFILE_ERROR"; 
                case mbsRESULT.CREATEBINARYOUTPUT_ERROR: return "CREATEBINARYOUTPUT_ERROR"; 
                case mbsRESULT.OPEN_ESME_EXCHANGE_ERROR: return "OPEN_ESME_EXCHANGE_ERROR";  
                case mbsRESULT.SETFILEPOINTER_ERROR: return "SETFILEPOINTER_ERROR"; 
                case mbsRESULT.FILEREAD_ERROR: return "FILEREAD_ERROR"; 
                case mbsRESULT.FILEWRITE_ERROR: return "FILEWRITE_ERROR";
                case mbsRESULT.WRONGFILETYPE_ERROR: return "WRONG FILE TYPE";
                case mbsRESULT.WRONGENVDATATYPE_ERROR: return "WRONG ENVIRONMENT DATA TYPE";
                case mbsRESULT.INVALIDHANDLE_ERROR: return "INVALID HANDLE";    
                case mbsRESULT.USERMODELLINELENGTHEXCEEDED_ERROR: return "User Model Line Length Exceeded";
                case mbsRESULT.UNRECOGNIZED_SPECIES_MATRIX_PARAM_ERROR: return "UNRECOGNIZED_SPECIES_MATRIX_PARAM_ERROR";  
                case mbsRESULT.NOSPECIESLOADED_ERROR: return "NOSPECIESLOADED_ERROR";
                case mbsRESULT.NOANIMATPOPULATION_ERROR: return "NOANIMATPOPULATION_ERROR";
                case mbsRESULT.UNPOPULATEDSPECIES_ERROR: return "UNPOPULATEDSPECIES_ERROR";
                case mbsRESULT.POPLIMITEXCEEDED_ERROR: return "POPLIMITEXCEEDED_ERROR"; 
                case mbsRESULT.BUFFERLENGTH_INADEQUATE_ERROR: return "BUFFERLENGTH_INADEQUATE_ERROR";
                case mbsRESULT.INVALID_GENERAL_INDEX_ERROR: return "INVALID_GENERAL_INDEX_ERROR";
                case mbsRESULT.INVALID_SPECIES_INDEX_ERROR: return "INVALID_SPECIES_INDEX_ERROR";
                case mbsRESULT.INVALID_POD_INDEX_ERROR: return "INVALID_POD_INDEX_ERROR";  
                case mbsRESULT.INVALID_INDIVIDUAL_INDEX_ERROR: return "INVALID_INDIVIDUAL_INDEX_ERROR"; 
                case mbsRESULT.INVALID_ANIMAT_INDEX_ERROR: return "INVALID_ANIMAT_INDEX_ERROR"; 
                case mbsRESULT.PARAM_HAD_NULLREF_ERROR: return "PARAM_HAD_NULLREF_ERROR";
                case mbsRESULT.PARAM_INVALID_ERROR: return "PARAM_INVALID_ERROR";
                case mbsRESULT.UNPOPULATED_POD_ERROR: return "UNPOPULATED_POD_ERROR"; 
                case mbsRESULT.FILE_NOT_OPEN_ERROR: return "FILE_NOT_OPEN_ERROR"; 
                case mbsRESULT.INVALID_ITERATION_INDEX: return "INVALID_ITERATION_INDEX"; 
                case mbsRESULT.INVALID_DIRECTORY: return "INVALID_DIRECTORY";
                case mbsRESULT.SET_DIRECTORY_ERROR: return "SET_DIRECTORY_ERROR"; 
                case mbsRESULT.DELETE_FILE_ERROR: return "DELETE_FILE_ERROR";
                case mbsRESULT.DIRECTORY_NOT_EMPTY_TO_DELETE: return "DIRECTORY_NOT_EMPTY_TO_DELETE"; 
                case mbsRESULT.DELETE_DIRECTORY_ERROR: return "DELETE_DIRECTORY_ERROR"; 
                case mbsRESULT.OBSOLETE_SPECIES_VERSION: return "Obsolete Species Version";
                case mbsRESULT.OBSOLETE_3MBS_VERSION: return "Obsolete 3MB and/or Species Builder Version"; 
                case mbsRESULT.FILEMANAGER_SPECIESLIST_UNSET: return "FILEMANAGER_SPECIESLIST_UNSET";  
                case mbsRESULT.SCEPARAMS_NOT_MATCH_FILEMANAGER_PARAMS: return "SCENARIO_PARAMS_NOT_MATCH_FILEMANAGER_PARAMS";
                case mbsRESULT.FILE_NOT_OPEN: return "FILE_NOT_OPEN"; 
                case mbsRESULT.FILE_EXTENSION_TOO_LARGE: return "FILE_EXTENSION_TOO_LARGE"; 
                case mbsRESULT.FILE_FILTER_TOO_LARGE: return "FILE_FILTER_TOO_LARGE";
                case mbsRESULT.FILE_PATH_TOO_LONG: return "FILE_PATH_TOO_LONG";
                case mbsRESULT.FILESIZE_TOO_LARGE: return "FILESIZE_TOO_LARGE";
                case mbsRESULT.MAX_NUM_PLAYBACK_STATES_EXCEEDED: return "MAX_NUM_PLAYBACK_STATES_EXCEEDED";
                case mbsRESULT.INVALID_SEEEDING_DEPTH: return "INVALID_SEEEDING_DEPTH ";
                case mbsRESULT.INVALID_SPECIES_SEEEDING_DEPTH: return "INVALID_SPECIES_SEEEDING_DEPTH";
                case mbsRESULT.COORDINATE_OFF_MAP: return "COORDINATE_OFF_MAP";
                case mbsRESULT.NULL_POINTER_RETUNRED_ERROR: return "NULL_POINTER_RETURNED_ERROR";
                case mbsRESULT.SOUND_SOURCE_ALREADY_PRESENT: return "SOUND_SOURCE_ALREADY_PRESENT";
                case mbsRESULT.SOUND_SOURCE_MAINTANENCE_ERRO: return "SOUND_SOURCE_MAINTANENCE_ERROR";
                case mbsRESULT.MUTEX_REQUEST_ERROR: return "MUTEX_REQUEST_ERROR";
                case mbsRESULT.BATHYMETRY_NOT_LOADED_ERROR: return "BATHYMETRY_NOT_LOADED_ERROR";
                case mbsRESULT.BATHYMETRY_ALREADY_LOADED_SET_CONST_ERROR: return "BATHYMETRY_ALREADY_LOADED_SET_CONST_ERROR";
                case mbsRESULT.SHAPEFILE_INCORRECT_TYPE: return "SHAPEFILE_INCORRECT_TYPE";
                case mbsRESULT.SHAPEFILE_BAD_ENTRY_COUNT: return "SHAPEFILE_BAD_ENTRY_COUNT";
                case mbsRESULT.SHAPEFILE_BAD_FIELD_COUNT: return "SHAPEFILE_BAD_FIELD_COUNT";
                case mbsRESULT.SHAPEFILE_INCORRECT_FIELD: return "SHAPEFILE_INCORRECT_FIELD";
                case mbsRESULT.SHAPEFILE_BUFFERSIZE_ANIMALCNT_MISMATCH: return "SHAPEFILE_BUFFERSIZE_ANIMALCNT_MISMATCH";
                case mbsRESULT.SHAPEFILE_UKNOWN_ERROR_1: return "SHAPEFILE_UKNOWN_ERROR_1";
                case mbsRESULT.INVALID_INI_FILE_LOADED: return "INVALID_INI_FILE_LOADED";
                case mbsRESULT.INI_FILE_FORMAT_ERROR: return "INI_FILE_FORMAT_ERROR";
                case mbsRESULT.INVALID_GROUP_SIZE_FILE_FORMAT: return "INVALID_GROUP_SIZE_FILE_FORMAT";
                case mbsRESULT.INVALID_SPECIES_INFORMATION_FILE_FORMAT: return "INVALID_SPECIES_INFORMATION_FILE_FORMAT";
                // Codes not listed above, including any RESLT value cast in that has no case here,
                // give this text.
                default: return "unlisted error....";
            }
        }
        
        /// <summary>
        /// Fixed numbers for this wrapper, separate from the values the native reader reports
        /// through BinFileLibraryVersionSuper and BinFileLibraryVersionSub.
        /// </summary>
        static public  uint LibraryVersionSuper()
        {
            return 10;
        }
        static public uint LibraryVersionSub()
        {
            return 14;
        }
    }
}
