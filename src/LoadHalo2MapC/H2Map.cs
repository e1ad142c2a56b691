using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace LoadHalo2MapC
{
    class H2Map
    {
        public H2Map()
        {
        }
        /// <summary>
        /// This is a struct, so its methods mutate the instance they are called on. Calling them on
        /// a copy leaves the original's fields unchanged.
        /// </summary>
        public struct Halo2Map
        {
            //Basic Stuff
            public string MapLocation;
            public bool MapLoaded;
            /// <summary>
            /// Entries run from 1 to objectCount, and slot 0 is never filled.
            /// </summary>
            public H2Tag[] H2Tag;

            //Map Header, even more basic stuff
            public long mapMagic;
            public long mapSecondaryMagic;
            public string mapName;

            //Index Table, some more basic stuff
            public long indexOffset;
            public long indexSize, metaSize, fileTableOffset;

            //Index Header
            public long primaryMagicConstantMagic;
            public long objectIndexOffset;
            public long objectCount;

            //Scanning
            public H2Dependancy[] H2Dependancy;
            public int H2DependancyCount;
            public H2LoneID[] H2LoneID;
            public int H2LoneIDCount;
            public H2Reflexive[] H2Reflexive;
            public int H2ReflexiveCount;

            /// <summary>
            /// MapLocation must be set first. MapLoaded becomes true only after every step
            /// succeeds.
            /// </summary>
            public void LoadH2Map()
            {
                //Open the Map for reading, disposed when the method ends even if a read throws
                using BinaryReader H2MapBR = new BinaryReader(
                    new FileStream(MapLocation,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read));

                // The index offset, index size and meta size are three consecutive 32-bit ints.
                H2MapBR.BaseStream.Position = 16;
                indexOffset = H2MapBR.ReadInt32();
                indexSize = H2MapBR.ReadInt32();
                metaSize = H2MapBR.ReadInt32();

                //Get the Filetable Offset
                H2MapBR.BaseStream.Position = 0x2C4;
                fileTableOffset = H2MapBR.ReadInt32();

                //Get the mapName
                H2MapBR.BaseStream.Position = 0x198;
                char mapNamex;
                // This reads chars with the reader's default UTF-8 decoding until a zero char,
                // starting from an empty mapName so that a second load doesn't append to the first.
                mapName = "";
                while ((mapNamex = H2MapBR.ReadChar()) != 0)
                    mapName += mapNamex;

                //Get the Primary Magic, Object Index Offset and Object Count
                H2MapBR.BaseStream.Position = indexOffset;
                // The index header is read through byte 28: magic at +0, object index offset at +8
                // and object count at +24. Tag entries start at indexOffset + 32 +
                // (objectIndexOffset - magic); with indexOffset 1000 and a difference of 200 they
                // start at 1232.
                primaryMagicConstantMagic = H2MapBR.ReadInt32();
                H2MapBR.BaseStream.Position += 4;
                objectIndexOffset = H2MapBR.ReadInt32();
                H2MapBR.BaseStream.Position += 12;
                objectCount = H2MapBR.ReadInt32();

                //Get the starting Offset for the Index 
                long IndexOffset = (indexOffset + 32 + (objectIndexOffset - primaryMagicConstantMagic));

                //Create the TagArray
                this.H2Tag = new H2Tag[objectCount + 1];

                //Move to the start of the Index Table
                H2MapBR.BaseStream.Position = IndexOffset;

                //Read the Index Table and write Row Data to TagArray
                for (int TagCount = 1; TagCount <= objectCount; TagCount++)
                {
                    // Each index entry is 16 bytes: class, ID, meta offset, meta size. The class
                    // chars are reversed here, and the scan reverses the bytes it reads in the
                    // same way so that the two compare equal.
                    this.H2Tag[TagCount].TagClass = strReverse(new string(H2MapBR.ReadChars(4)));
                    this.H2Tag[TagCount].TagID = H2MapBR.ReadInt32();
                    this.H2Tag[TagCount].MetaOffset = H2MapBR.ReadInt32();
                    this.H2Tag[TagCount].MetaSize = H2MapBR.ReadInt32();
                }

                //Work out the magics and turn the meta offsets into file offsets
                mapMagic = H2Tag[1].MetaOffset - (indexOffset + indexSize);
                // mapMagic (set just above) is tag 1's stored meta offset minus the file position
                // right after the index. With index 0x1000, size 0x2000 and stored offset
                // 0x500000, the magic is 0x4FD000 and tag 1 maps to 0x3000. With objectCount 0 the
                // array has only slot 0, so reading H2Tag[1] throws.
                mapSecondaryMagic = primaryMagicConstantMagic - indexOffset - 32;
                for (int TagCount = 1; TagCount <= objectCount; TagCount++)
                {
                    // From here on, MetaOffset is a file offset, and the scan seeks to it
                    // directly.
                    H2Tag[TagCount].MetaOffset -= mapMagic;
                }

                //Move to the start of the FIleName Table
                H2MapBR.BaseStream.Position = fileTableOffset;

                //Read the File Name Table And Write it to the TagArray
                for (int TagCount = 1; TagCount <= objectCount; TagCount++)
                {
                    char tagPathx;
                    // Names are zero-terminated and stored in index order, so the nth name belongs
                    // to tag n. += on a null path starts from the first char.
                    while ((tagPathx = H2MapBR.ReadChar()) != 0)
                    {
                        H2Tag[TagCount].TagPath += tagPathx;
                    }
                }

                //Close that BR
                H2MapBR.Close();
                MapLoaded = true;
            }
            /// <summary>
            /// Only lowercase a to z and space are mapped to their ASCII codes, and any other char
            /// stays 0, so "ab 1" gives 97, 98, 32, 0.
            /// </summary>
            public byte[] stringtobytes(string sstrings)
            {
                //Create the byte array for the string
                byte[] sstringbyte = new byte[sstrings.Length];
                //create the string array for the string
                string[] sstrarray = new string[sstrings.Length];
                //create an array for the ascii values for each character
                for (int i = 0; i < sstrings.Length; i++)
                {
                    //input the string character by character into the string array
                    sstrarray[i] = sstrings.Substring(i, 1);
                    if (sstrarray[i] == "a")
                    {
                        sstringbyte[i] = 97;
                    }
                    if (sstrarray[i] == "b")
                    {
                        sstringbyte[i] = 98;
                    }
                    if (sstrarray[i] == "c")
                    {
                        sstringbyte[i] = 99;
                    }
                    if (sstrarray[i] == "d")
                    {
                        sstringbyte[i] = 100;
                    }
                    if (sstrarray[i] == "e")
                    {
                        sstringbyte[i] = 101;
                    }
                    if (sstrarray[i] == "f")
                    {
                        sstringbyte[i] = 102;
                    }
                    if (sstrarray[i] == "g")
                    {
                        sstringbyte[i] = 103;
                    }
                    if (sstrarray[i] == "h")
                    {
                        sstringbyte[i] = 104;
                    }
                    if (sstrarray[i] == "i")
                    {
                        sstringbyte[i] = 105;
                    }
                    if (sstrarray[i] == "j")
                    {
                        sstringbyte[i] = 106;
                    }
                    if (sstrarray[i] == "k")
                    {
                        sstringbyte[i] = 107;
                    }
                    if (sstrarray[i] == "l")
                    {
                        sstringbyte[i] = 108;
                    }
                    if (sstrarray[i] == "m")
                    {
                        sstringbyte[i] = 109;
                    }
                    if (sstrarray[i] == "n")
                    {
                        sstringbyte[i] = 110;
                    }
                    if (sstrarray[i] == "o")
                    {
                        sstringbyte[i] = 111;
                    }
                    if (sstrarray[i] == "p")
                    {
                        sstringbyte[i] = 112;
                    }
                    if (sstrarray[i] == "q")
                    {
                        sstringbyte[i] = 113;
                    }
                    if (sstrarray[i] == "r")
                    {
                        sstringbyte[i] = 114;
                    }
                    if (sstrarray[i] == "s")
                    {
                        sstringbyte[i] = 115;
                    }
                    if (sstrarray[i] == "t")
                    {
                        sstringbyte[i] = 116;
                    }
                    if (sstrarray[i] == "u")
                    {
                        sstringbyte[i] = 117;
                    }
                    if (sstrarray[i] == "v")
                    {
                        sstringbyte[i] = 118;
                    }
                    if (sstrarray[i] == "w")
                    {
                        sstringbyte[i] = 119;
                    }
                    if (sstrarray[i] == "x")
                    {
                        sstringbyte[i] = 120;
                    }
                    if (sstrarray[i] == "y")
                    {
                        sstringbyte[i] = 121;
                    }
                    if (sstrarray[i] == "z")
                    {
                        sstringbyte[i] = 122;
                    }
                    if (sstrarray[i] == " ")
                    {
                        sstringbyte[i] = 32;
                    }
                }
                return sstringbyte;
            }
            /// <summary>
            /// "abcd" becomes "dcba".
            /// </summary>
            public string strReverse(string strReverse)
            {
                string strReversed = "";

                for (int i = 1; i <= strReverse.Length; i++)
                    strReversed = strReversed +
                        strReverse.Substring(strReverse.Length - i, 1);

                return strReversed;
            }
            /// <summary>
            /// This expects an empty tree, because class nodes are added under Nodes[0]. Sorted
            /// keeps class nodes and paths alphabetical.
            /// </summary>
            public void LoadIntoTreeView(TreeView TreeView1, ProgressBar ProgressBar1)
            {
                //Create the Main MapNode
                TreeView1.Nodes.Add("Map(" + mapName + ")");
                TreeView1.Sorted = true;

                //Set the Range
                ProgressBar1.Maximum = System.Convert.ToInt32(objectCount) + 1;
                ProgressBar1.Minimum = 0;
                ProgressBar1.Value = 0;

                // The ListBox only serves as a set of class names already added, and it is
                // disposed below.
                ListBox LB1 = new ListBox();
                for (int i = 1; i <= objectCount; i++)
                {
                    //If we don't already have a node for the class then add a new one
                    if (!LB1.Items.Contains(H2Tag[i].TagClass))
                    {
                        LB1.Items.Add(H2Tag[i].TagClass);
                        // BuildClassNode scans every tag, so this costs classes times tags.
                        TreeView1.Nodes[0].Nodes.Add(BuildClassNode(H2Tag[i].TagClass));
                        // DoEvents lets the form repaint during a long build, and also lets other
                        // UI events run before it returns.
                        Application.DoEvents();
                    }
                    ProgressBar1.Value += 1;
                }
                LB1.Dispose();

                TreeView1.Nodes[0].Expand();

                ProgressBar1.Value = 0;
            }
            private TreeNode BuildClassNode(string TagClass)
            {
                TreeNode TreeNode = new TreeNode();
                TreeNode.Text = "[" + TagClass + "]";

                //Add if the TagClass is equal
                for (int i = 1; i <= objectCount; i++)
                {
                    if (H2Tag[i].TagClass == TagClass)
                    {
                        TreeNode.Nodes.Add(H2Tag[i].TagPath);
                    }
                }
                return TreeNode;
            }
            /// <summary>
            /// An empty TagClass lists every path. Items are appended to whatever the box already
            /// holds.
            /// </summary>
            public void LoadIntoListBox(ListBox Listbox1, ProgressBar ProgressBar1, string TagClass)
            {
                //Set the Range
                ProgressBar1.Maximum = System.Convert.ToInt32(objectCount) + 1;
                ProgressBar1.Minimum = 0;
                ProgressBar1.Value = 0;

                if (TagClass != "")
                {
                    //Match the TagClass
                    for (int i = 1; i <= objectCount; i++)
                    {
                        if (H2Tag[i].TagClass == TagClass)
                        {
                            Listbox1.Items.Add(H2Tag[i].TagPath);
                        }
                        ProgressBar1.Value += 1;
                    }
                }
                else
                {
                    for (int i = 1; i <= objectCount; i++)
                    {
                        Listbox1.Items.Add(H2Tag[i].TagPath);
                        ProgressBar1.Value += 1;
                    }
                }
                ProgressBar1.Value = 0;
            }
            /// <summary>
            /// Slot 0 is never filled, so 0 means not found. The first tag with that path wins.
            /// </summary>
            public int FindTagIndexByPath(string TagPath)
            {
                //returns 0 if no index found
                int Found = 0;

                for (int i = 1; i <= objectCount; i++)
                {
                    if (H2Tag[i].TagPath == TagPath)
                    {
                        Found = i;
                        break;
                    }
                }

                return Found;
            }
            /// <summary>
            /// This needs LoadH2Map to have run and TagIndex to be between 1 and objectCount.
            /// </summary>
            public void ScanDependancysLoneIDsAndReflexives(int TagIndex, ProgressBar ProgressBar1)
            {
                //Get the Tag Meta Offset
                long TagMetaOffset = H2Tag[TagIndex].MetaOffset;
                long TagMetaSize = H2Tag[TagIndex].MetaSize;

                //Set our Progress Bar1
                ProgressBar1.Maximum = (System.Convert.ToInt32(TagMetaSize) + 4) * 2;
                ProgressBar1.Minimum = 0;
                ProgressBar1.Value = 0;

                //Create New Arrays
                H2Dependancy = new H2Dependancy[1000000];
                // Slot 0 is unused, so each array holds at most 999,999 hits, and a further hit
                // throws. The arrays are reallocated on every scan.
                H2LoneID = new H2LoneID[1000000];
                H2Reflexive = new H2Reflexive[1000000];

                //Start the counts at 1
                H2DependancyCount = 1;
                // Counts start at 1 so that slot 0 stays empty. They are decremented at the end so
                // that each equals both the number of entries and the last used index.
                H2LoneIDCount = 1;
                H2ReflexiveCount = 1;

                //Create our BinaryReader, ASCII so that each byte reads as exactly one char, disposed
                //when the method ends even if a read throws
                using BinaryReader H2MapBR = new BinaryReader(
                    new FileStream(MapLocation,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read), System.Text.Encoding.ASCII);

                ////SCAN FOR DEPENDACYS AND LONE ID's////
                H2MapBR.BaseStream.Position = TagMetaOffset;
                // Each step reads 8 bytes (class and ID) but moves only 4, so the windows overlap
                // and the last step reads the meta's last 8 bytes.
                for (int i = 0; i <= TagMetaSize - 8; i += 4)
                {
                    H2MapBR.BaseStream.Position = TagMetaOffset + i;
                    //Read the Abytes
                    string ABytes = new string(H2MapBR.ReadChars(4));
                    ABytes = strReverse(ABytes);
                    //Now read the ID
                    int ID = H2MapBR.ReadInt32();
                    //Check the Abytes and ID
                    for (int j = 0; j <= objectCount; j++)
                    {
                        //Check to see if its a TagID     
                        if (ID == H2Tag[j].TagID && ABytes == H2Tag[j].TagClass)
                        {
                            // Position - 8 is the file offset of the class word.
                            this.H2Dependancy[H2DependancyCount].OffsetFound = H2MapBR.BaseStream.Position - 8;
                            this.H2Dependancy[H2DependancyCount].TagClass = ABytes;
                            this.H2Dependancy[H2DependancyCount].TagID = ID;
                            this.H2Dependancy[H2DependancyCount].TagPath = H2Tag[j].TagPath;

                            //add to the count
                            H2DependancyCount += 1;

                            //Break out of the loop
                            break;
                        }
                        //Check for NULL Tag ID
                        else if (ID == -1 && ABytes == H2Tag[j].TagClass)
                        {
                            this.H2Dependancy[H2DependancyCount].OffsetFound = H2MapBR.BaseStream.Position - 8;
                            this.H2Dependancy[H2DependancyCount].TagClass = ABytes;
                            this.H2Dependancy[H2DependancyCount].TagID = -1;
                            this.H2Dependancy[H2DependancyCount].TagPath = "Null";

                            //add to the count
                            H2DependancyCount += 1;

                            //Break out of the loop
                            break;
                        }
                        //Check for LoneID
                        else if (ID == H2Tag[j].TagID &&
                            ABytes != H2Tag[j].TagClass &&
                            H2Tag[j].TagPath != null)
                        {
                            // Position - 4 is the file offset of the ID itself, because the reader
                            // sits just past the ID.
                            this.H2LoneID[H2LoneIDCount].OffsetFound = H2MapBR.BaseStream.Position - 4;
                            this.H2LoneID[H2LoneIDCount].TagID = ID;
                            this.H2LoneID[H2LoneIDCount].TagClass = H2Tag[j].TagClass;
                            this.H2LoneID[H2LoneIDCount].TagPath = H2Tag[j].TagPath;

                            //add to the count
                            H2LoneIDCount += 1;

                            //Break out of the loop
                            break;
                        }

                    }
                    ProgressBar1.Value += 4;
                }

                ////SCAN FOR REFLEXIVES////
                H2MapBR.BaseStream.Position = TagMetaOffset;
                // In this pass every word is treated as a possible pointer: after removing
                // mapMagic, any value inside [TagMetaOffset, TagMetaOffset + TagMetaSize] counts.
                // With magic 0x4FD000 and meta at 0x3000 of size 0x200, the word 0x500100 gives
                // 0x3100 and is a hit.
                for (int i = 4; i <= TagMetaSize - 4; i += 4)
                {
                    H2MapBR.BaseStream.Position = TagMetaOffset + i;
                    //Read the Pointer
                    long Pointer = H2MapBR.ReadInt32() - mapMagic;
                    //Check if the Pointer lands inside the tag's meta
                    if (Pointer >= TagMetaOffset && Pointer <= (TagMetaOffset + TagMetaSize))
                    {
                        //Locate the reflexive chunk count
                        H2MapBR.BaseStream.Position = TagMetaOffset + i - 4;
                        // The chunk count is the word before the pointer, so the pass starts at
                        // i = 4 and the count is always read from inside this tag's meta.
                        int ReflexiveCount = H2MapBR.ReadInt32();
                        //Now Output to this.H2Reflexive
                        this.H2Reflexive[H2ReflexiveCount].Location = TagMetaOffset + i - 4;
                        this.H2Reflexive[H2ReflexiveCount].ChunkCount = ReflexiveCount;
                        this.H2Reflexive[H2ReflexiveCount].Translation = Pointer;

                        //Add to the count
                        H2ReflexiveCount += 1;
                    }
                    ProgressBar1.Value += 4;
                }

                H2DependancyCount -= 1;
                H2LoneIDCount -= 1;
                H2ReflexiveCount -= 1;

                //Close our BinaryReader
                H2MapBR.Close();

                ProgressBar1.Value = 0;
            }
            /// <summary>
            /// ListType 1 lists dependencies, 2 lists lone IDs and 3 lists reflexives. Any other
            /// value leaves the view cleared. Clear also removes columns.
            /// </summary>
            public void LoadDepLoneIDAndReflexIntoListView(ListView ListView1,
                ProgressBar ProgressBar1, int ListType)
            {
                //Clear our ListView
                ListView1.Clear();

                //Set our Progress Bar1
                ProgressBar1.Minimum = 0;
                ProgressBar1.Value = 0;
                
                //Write Dependancy to Listview
                if (ListType == 1)
                {          
                    ProgressBar1.Maximum = H2DependancyCount + 1;
                    for (int i = 1; i <= H2DependancyCount; i++)
                    {
                        ListViewItem TempItem = new ListViewItem();
                        TempItem.Text = H2Dependancy[i].TagClass + "  -  " + H2Dependancy[i].TagPath;
                        // Tag holds the array index so that a selection maps back to its entry.
                        TempItem.Tag = i;
                        ListView1.Items.Add(TempItem);
                        ProgressBar1.Value += 1;
                    }
                }

                //Write LoneID's to Listview
                if (ListType == 2)
                {
                    ProgressBar1.Maximum = H2LoneIDCount + 1;
                    for (int i = 1; i <= H2LoneIDCount; i++)
                    {
                        ListViewItem TempItem = new ListViewItem();
                        TempItem.Text = H2LoneID[i].TagClass + "  -  " + H2LoneID[i].TagPath;
                        TempItem.Tag = i;
                        ListView1.Items.Add(TempItem);
                        ProgressBar1.Value += 1;
                    }
                }
                //Write Reflexives to Listview
                if (ListType == 3)
                {
                    ProgressBar1.Maximum = H2ReflexiveCount + 1;
                    for (int i = 1; i <= H2ReflexiveCount; i++)
                    {
                        ListViewItem TempItem = new ListViewItem();
                        TempItem.Text = "Location: 0x" + H2Reflexive[i].Location.ToString("X") +
                            " Count: " + H2Reflexive[i].ChunkCount + 
                            " Translation: 0x" + H2Reflexive[i].Translation.ToString("X");
                        TempItem.Tag = i;
                        ListView1.Items.Add(TempItem);
                        ProgressBar1.Value += 1;
                    }
                }

                ProgressBar1.Value = 0;
            }
        }
        public struct H2Tag
        {
            //Root Data
            public long TagID;
            public string TagClass;
            public long MetaOffset;
            public long MetaSize;

            //Extra Data
            public string TagPath;
        }
        public struct H2Dependancy
        {
            public long OffsetFound;
            public long TagID;
            public string TagClass;
            public string TagPath;
        }
        public struct H2LoneID
        {
            public long OffsetFound;
            public long TagID;
            public string TagClass;
            public string TagPath;
        }
        public struct H2Reflexive
{
            /// <summary>
            /// Location is the file offset of the count word, and the pointer follows at +4.
            /// </summary>
            public long Location;
            public int ChunkCount;
            public long Translation;
        }
    }
}
