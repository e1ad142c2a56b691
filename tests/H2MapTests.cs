/*
 * Checks the map loader directly, without a form, on the map TestMap writes. The tests cover
 * scanning one tag's meta, looking up an unknown path and converting a string to bytes.
 */
using System.Windows.Forms;
using Xunit;
using LoadHalo2MapC;

namespace Tests
{
    public class H2MapTests
    {
        static H2Map.Halo2Map Load()
        {
            H2Map.Halo2Map Map = new H2Map.Halo2Map();
            Map.MapLocation = TestMap.Write();
            Map.LoadH2Map();
            return Map;
        }

        [Fact]
        public void ScanFindsDependenciesLoneIDsAndReflexives()
        {
            H2Map.Halo2Map Map = Load();
            // scnr is tag 2, so its meta starts at 0x468: the 0x400 index offset, plus the 96-byte
            // index, plus bitm's 8-byte meta.
            int Meta = TestMap.MetaOffset(2);
            using (ProgressBar ProgressBar1 = new ProgressBar())
            {
                Map.ScanDependancysLoneIDsAndReflexives(Map.FindTagIndexByPath("scenarios\\main"), ProgressBar1);
            }

            Assert.Equal(2, Map.H2DependancyCount);
            // Result arrays start at index 1, and each entry records the file offset where its
            // class and ID pair begins.
            Assert.Equal(Meta, Map.H2Dependancy[1].OffsetFound);
            Assert.Equal("bitm", Map.H2Dependancy[1].TagClass);
            Assert.Equal("bitmaps\\two", Map.H2Dependancy[1].TagPath);
            Assert.Equal(Meta + 8, Map.H2Dependancy[2].OffsetFound);
            Assert.Equal(-1, Map.H2Dependancy[2].TagID);
            Assert.Equal("Null", Map.H2Dependancy[2].TagPath);

            Assert.Equal(1, Map.H2LoneIDCount);
            // The lone ID sits at meta + 24, after the "abcd" bytes at meta + 20.
            Assert.Equal(Meta + 24, Map.H2LoneID[1].OffsetFound);
            Assert.Equal("matg", Map.H2LoneID[1].TagClass);
            Assert.Equal("globals\\globals", Map.H2LoneID[1].TagPath);

            Assert.Equal(1, Map.H2ReflexiveCount);
            Assert.Equal(Meta + 28, Map.H2Reflexive[1].Location);
            Assert.Equal(2, Map.H2Reflexive[1].ChunkCount);
            // Location is the offset of the count, and Translation is the stored pointer minus
            // Magic, here meta + 40.
            Assert.Equal(Meta + 40, Map.H2Reflexive[1].Translation);
        }

        [Fact]
        public void ScanOfLastTagFindsDependencyInItsLastBytes()
        {
            H2Map.Halo2Map Map = Load();
            using (ProgressBar ProgressBar1 = new ProgressBar())
            {
                // Tag 4 is matg, whose meta ends the file with a dependency in its last 8 bytes,
                // so the scan must reach the final word.
                Map.ScanDependancysLoneIDsAndReflexives(4, ProgressBar1);
            }

            Assert.Equal(1, Map.H2DependancyCount);
            Assert.Equal(TestMap.MetaOffset(4) + 8, Map.H2Dependancy[1].OffsetFound);
            Assert.Equal("scenarios\\main", Map.H2Dependancy[1].TagPath);
        }

        [Fact]
        public void FindTagIndexByPathGivesZeroForUnknownPath()
        {
            Assert.Equal(0, Load().FindTagIndexByPath("no\\such\\tag"));
        }

        [Fact]
        public void StringToBytesMapsOnlyLowercaseAndSpace()
        {
            // The digit becomes 0, while a, b and the space keep their ASCII codes.
            Assert.Equal(new byte[] { 97, 98, 32, 0 }, new H2Map.Halo2Map().stringtobytes("ab 1"));
        }
    }
}
