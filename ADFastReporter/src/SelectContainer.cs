/*
 * Lets the user pick an LDAP container from a tree that is filled lazily. Setup binds the root
 * entry, keeps the server part of its path and adds the root node; each node keeps its DN in Tag
 * and starts with a placeholder child. On the first expand the placeholder is swapped for a
 * one-level search under that DN, using the connection's credentials unless it runs as the current
 * user. OK hands back the selected node's DN and text.
 */
using System;
using System.DirectoryServices;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Browses the domain's containers and organizational units over LDAP; a level is read when
    /// its node is first expanded. After OK, SelectedContainer holds the chosen DN and CommonName
    /// its name.
    /// </summary>
    public partial class SelectContainer : Form
    {
        public string SelectedContainer { get; private set; }
        public string CommonName { get; private set; }

        private Connection connection;
        // The root entry's path less its DN, e.g. "LDAP://server/"
        private string serverPath;

        public SelectContainer()
        {
            InitializeComponent();
        }

        public void Setup(Connection connection)
        {
            this.connection = connection;
            using (DirectoryEntry root = connection.GetRootEntry())
            {
                string dn = Convert.ToString(root.Properties["distinguishedName"].Value);
                serverPath = root.Path.Substring(0, root.Path.Length - dn.Length);
                containerTreeView.Nodes.Add(NewNode(dn, dn));
            }
        }

        private static TreeNode NewNode(string name, string dn)
        {
            TreeNode node = new TreeNode(name) { Tag = dn };
            // The untagged child gives the expand glyph until the level is read.
            node.Nodes.Add("Loading...");
            return node;
        }

        private void containerTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Only a node whose sole child is the untagged placeholder is read; a level already
            // read, even one that returned no children, is never searched again.
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
                return;
            try
            {
                // The placeholder goes before the search, so if the search fails the node stays
                // empty and will not be retried.
                e.Node.Nodes.Clear();
                // Null user and password make the DirectoryEntry bind as the account running the
                // program.
                string user = connection.UseCurrentUser ? null : connection.Username;
                string pass = connection.UseCurrentUser ? null : connection.Password;
                using (DirectoryEntry entry = new DirectoryEntry(serverPath + e.Node.Tag, user, pass))
                using (DirectorySearcher searcher = new DirectorySearcher(entry, "(|(objectClass=container)(objectClass=organizationalUnit)(objectClass=builtinDomain))",
                    new string[] { "name", "distinguishedName" }, SearchScope.OneLevel))
                using (SearchResultCollection results = searcher.FindAll())
                {
                    foreach (SearchResult result in results)
                    {
                        // Only "name" and "distinguishedName" are loaded by the searcher, and each
                        // child takes its first value.
                        e.Node.Nodes.Add(NewNode(Convert.ToString(result.Properties["name"][0]), Convert.ToString(result.Properties["distinguishedName"][0])));
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown; children added before the failure stay in the
                // tree.
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Select container - read level."), false);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Placeholder nodes have no Tag, so picking "Loading..." is refused like picking
            // nothing.
            if (containerTreeView.SelectedNode == null || containerTreeView.SelectedNode.Tag == null)
            {
                MessageBox.Show("Please select a container.", "No container", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SelectedContainer = (string)containerTreeView.SelectedNode.Tag;
            CommonName = containerTreeView.SelectedNode.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
