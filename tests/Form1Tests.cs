/*
 * Drives the form through its controls against the map TestMap writes. Each test checks what the
 * tree, list box and list view show after opening, filtering by class and selecting tags. Setting
 * SelectedIndex or SelectedNode in code raises the selection events, so each step runs the form's
 * handlers.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using LoadHalo2MapC;

namespace Tests
{
    public class Form1Tests
    {
        static Form1 Open()
        {
            Form1 Form = new Form1();
            Form.OpenMap(TestMap.Write());
            return Form;
        }

        static T Find<T>(Form1 Form, string Name) where T : Control
        {
            // Searches child controls recursively by Name and takes the first match, throwing if
            // none has that name.
            return (T)Form.Controls.Find(Name, true)[0];
        }

        static string[] Texts(ListBox ListBox1)
        {
            return ListBox1.Items.Cast<object>().Select(Item => Item.ToString()).ToArray();
        }

        static string[] Texts(ListView ListView1)
        {
            return ListView1.Items.Cast<ListViewItem>().Select(Item => Item.Text).ToArray();
        }

        [Fact]
        public void OpenMapFillsTreeAndList()
        {
            using (Form1 Form = Open())
            {
                TreeView TreeView1 = Find<TreeView>(Form, "TreeView1");
                TreeNode Root = TreeView1.Nodes[0];
                Assert.Equal("Map(test)", Root.Text);
                // Each class appears once, in sorted order, although the map stores bitm twice and
                // scnr before matg.
                Assert.Equal(new[] { "[bitm]", "[matg]", "[scnr]" }, Root.Nodes.Cast<TreeNode>().Select(Node => Node.Text));
                Assert.Equal(new[] { "bitmaps\\one", "bitmaps\\two" }, Root.Nodes[0].Nodes.Cast<TreeNode>().Select(Node => Node.Text));
                Assert.Equal(new[] { "globals\\globals" }, Root.Nodes[1].Nodes.Cast<TreeNode>().Select(Node => Node.Text));
                Assert.Equal(TestMap.Paths, Texts(Find<ListBox>(Form, "ListBox1")));
            }
        }

        [Fact]
        public void SelectingClassListsItsTagsAndRootListsAll()
        {
            using (Form1 Form = Open())
            {
                TreeView TreeView1 = Find<TreeView>(Form, "TreeView1");
                ListBox ListBox1 = Find<ListBox>(Form, "ListBox1");
                TreeView1.SelectedNode = TreeView1.Nodes[0].Nodes[0];
                Assert.Equal(new[] { "bitmaps\\one", "bitmaps\\two" }, Texts(ListBox1));
                TreeView1.SelectedNode = TreeView1.Nodes[0];
                Assert.Equal(TestMap.Paths, Texts(ListBox1));
            }
        }

        [Fact]
        public void SelectingTagShowsItsScanByType()
        {
            using (Form1 Form = Open())
            {
                ListView ListView1 = Find<ListView>(Form, "ListView1");
                ComboBox ComboBox1 = Find<ComboBox>(Form, "ComboBox1");
                // Index 1 is scenarios\\main, because the list box keeps the order of
                // TestMap.Paths. Its -1 dependency shows as Null.
                Find<ListBox>(Form, "ListBox1").SelectedIndex = 1;
                Assert.Equal(new[] { "bitm  -  bitmaps\\two", "bitm  -  Null" }, Texts(ListView1));
                ComboBox1.SelectedIndex = 1;
                Assert.Equal(new[] { "matg  -  globals\\globals" }, Texts(ListView1));
                ComboBox1.SelectedIndex = 2;
                // With scnr's meta at 0x468, the count sits at 0x484 and the translated pointer at
                // 0x490.
                Assert.Equal(new[] { "Location: 0x" + (TestMap.MetaOffset(2) + 28).ToString("X") + " Count: 2 Translation: 0x" +
                    (TestMap.MetaOffset(2) + 40).ToString("X") }, Texts(ListView1));

                //A tag selected in the tree is scanned too
                TreeView TreeView1 = Find<TreeView>(Form, "TreeView1");
                // Set back to Dependencies first so the tag scanned below is shown by its
                // dependencies.
                ComboBox1.SelectedIndex = 0;
                // After sorting, Nodes[1] is [matg], and its only tag globals\\globals depends on
                // scenarios\\main.
                TreeView1.SelectedNode = TreeView1.Nodes[0].Nodes[1].Nodes[0];
                Assert.Equal(new[] { "scnr  -  scenarios\\main" }, Texts(ListView1));
            }
        }
    }
}
