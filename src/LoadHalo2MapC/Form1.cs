/*
 * Browses one loaded map. Opening a file loads it into the shared Halo2Map field, fills the tree
 * with classes and tags, and fills the list box with tag paths. Picking the root or a class in the
 * tree refilters the list box. A tag picked in either control is scanned, and the combo box
 * chooses which scan result the list view shows.
 */
using System;
using System.Windows.Forms;

namespace LoadHalo2MapC
{
    public partial class Form1 : Form
    {
        //The map is a struct, so its methods are only ever called on this field
        H2Map.Halo2Map Halo2Map;

        public Form1()
        {
            InitializeComponent();
            // Starts on Dependencies, so the SelectedIndex + 1 passed to the list view is 1 from
            // the first refresh.
            ComboBox1.SelectedIndex = 0;
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
            OpenFileDialog1.Filter = "Map Files (*.map)|*.map|All Files (*.*)|*.*";
            if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                OpenMap(OpenFileDialog1.FileName);
            }
        }

        public void OpenMap(string MapLocation)
        {
            //Load the Map
            Halo2Map = new H2Map.Halo2Map();
            Halo2Map.MapLocation = MapLocation;
            Halo2Map.LoadH2Map();

            //Show every class and every tag
            TreeView1.Nodes.Clear();
            // Both views are cleared first so that entries of a previously opened map are removed
            // before the new ones are added.
            Halo2Map.LoadIntoTreeView(TreeView1, ProgressBar1);
            ListBox1.Items.Clear();
            // The empty class is the same filter the root node uses, and it lists the tags of all
            // classes.
            Halo2Map.LoadIntoListBox(ListBox1, ProgressBar1, "");
        }

        private void TreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!Halo2Map.MapLoaded)
            {
                return;
            }
            //Level 0 is the Map, level 1 a class and level 2 a tag
            if (e.Node.Level == 2)
            {
                ScanTag(e.Node.Text);
                return;
            }
            string TagClass = "";
            // A class node's text is its class in brackets, so "[bitm]" becomes "bitm". The root
            // keeps the empty class and lists every tag.
            if (e.Node.Level == 1)
            {
                //Drop the brackets around the class
                TagClass = e.Node.Text.Substring(1, e.Node.Text.Length - 2);
            }
            ListBox1.Items.Clear();
            Halo2Map.LoadIntoListBox(ListBox1, ProgressBar1, TagClass);
        }

        private void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListBox1.SelectedItem != null)
            {
                ScanTag(ListBox1.SelectedItem.ToString());
            }
        }

        private void ScanTag(string TagPath)
        {
            int TagIndex = Halo2Map.FindTagIndexByPath(TagPath);
            // FindTagIndexByPath gives 0 for a path it does not know, so 0 means there is no tag
            // to scan.
            if (!Halo2Map.MapLoaded || TagIndex == 0)
            {
                return;
            }
            Halo2Map.ScanDependancysLoneIDsAndReflexives(TagIndex, ProgressBar1);
            // Called directly so the list view shows the new scan under the type already chosen in
            // the combo box.
            ComboBox1_SelectedIndexChanged(ComboBox1, EventArgs.Empty);
        }

        private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            //ListType 1 is Dependencies, 2 Lone IDs and 3 Reflexives
            Halo2Map.LoadDepLoneIDAndReflexIntoListView(ListView1, ProgressBar1, ComboBox1.SelectedIndex + 1);
        }
    }
}
