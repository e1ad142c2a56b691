using System.IO;
using System.Text;

namespace Tests
{
    //Writes a small map in the layout that H2Map.LoadH2Map reads, with four tags whose metas follow the index
    static class TestMap
    {
        public const int Magic = 0x4FD000;
        public const int IndexOffset = 0x400;
        public const int IndexSize = 32 + 4 * 16;
        public static readonly string[] Classes = { "bitm", "scnr", "bitm", "matg" };
        public static readonly string[] Paths = { "bitmaps\\one", "scenarios\\main", "bitmaps\\two", "globals\\globals" };
        public static readonly int[] MetaSizes = { 8, 48, 8, 16 };

        //Tag n (1 to 4) has the ID 0xE1000001 + (n - 1) * 0x10001
        public static int ID(int Tag)
        {
            return unchecked((int)0xE1000001 + (Tag - 1) * 0x10001);
        }

        public static int MetaOffset(int Tag)
        {
            int Offset = IndexOffset + IndexSize;
            for (int i = 1; i < Tag; i++)
            {
                Offset += MetaSizes[i - 1];
            }
            return Offset;
        }

        public static string Write()
        {
            string MapLocation = Path.GetTempFileName();
            using (BinaryWriter BW = new BinaryWriter(File.Create(MapLocation), Encoding.ASCII))
            {
                //Header: index offset, index size, meta size, map name and file table offset
                BW.Seek(16, SeekOrigin.Begin);
                BW.Write(IndexOffset);
                BW.Write(IndexSize);
                BW.Write(MetaOffset(5) - MetaOffset(1));
                BW.Seek(0x198, SeekOrigin.Begin);
                BW.Write("test\0".ToCharArray());
                BW.Seek(0x2C4, SeekOrigin.Begin);
                BW.Write(0x300);

                //File name table
                BW.Seek(0x300, SeekOrigin.Begin);
                foreach (string TagPath in Paths)
                {
                    BW.Write((TagPath + "\0").ToCharArray());
                }

                //Index header (magic, object index offset, object count), then one entry per tag
                BW.Seek(IndexOffset, SeekOrigin.Begin);
                BW.Write(Magic);
                BW.Write(0);
                BW.Write(Magic);
                BW.Write(new byte[12]);
                BW.Write(Classes.Length);
                BW.Write(0);
                for (int Tag = 1; Tag <= Classes.Length; Tag++)
                {
                    BW.Write(ClassWord(Classes[Tag - 1]));
                    BW.Write(ID(Tag));
                    BW.Write(MetaOffset(Tag) + Magic);
                    BW.Write(MetaSizes[Tag - 1]);
                }

                //bitm: nothing in it
                BW.Write(new byte[8]);
                //scnr: a dependency on tag 3, a null dependency, a lone ID of tag 4 after "abcd",
                //and a reflexive of 2 chunks at meta + 40
                BW.Write(ClassWord("bitm"));
                BW.Write(ID(3));
                BW.Write(ClassWord("bitm"));
                BW.Write(-1);
                BW.Write(0);
                BW.Write("abcd".ToCharArray());
                BW.Write(ID(4));
                BW.Write(2);
                BW.Write(MetaOffset(2) + 40 + Magic);
                BW.Write(new byte[12]);
                //bitm: nothing in it
                BW.Write(new byte[8]);
                //matg: a dependency on tag 2 in its last 8 bytes, which end the file
                BW.Write(new byte[8]);
                BW.Write(ClassWord("scnr"));
                BW.Write(ID(2));
            }
            return MapLocation;
        }

        //Classes are stored with their chars reversed
        static char[] ClassWord(string TagClass)
        {
            char[] Word = TagClass.ToCharArray();
            System.Array.Reverse(Word);
            return Word;
        }
    }
}
