/*
 * Extends TreeNode so each node in a Windows Forms tree carries its own type, database keys and
 * text fields, set once through either constructor.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data.SqlClient;

namespace OilLabData
{
    public class treeNodeTag : TreeNode
    {
        public TreeNodeType NodeType;
        public int dbKey;
        public int OwnerKey;
        public string ID;
        public string Desc;
        public int RefId;

        /// <summary>
        /// Neither constructor sets the inherited Text, so the node shows no label until it is
        /// assigned.
        /// </summary>
        public treeNodeTag(TreeNodeType xNodeType, int xdbKey, int xOwnerKey, string xID, string xDesc)
        {
            NodeType = xNodeType;
            dbKey = xdbKey;
            OwnerKey = xOwnerKey;
            ID = xID;
            Desc = xDesc;
            // Without a reference id, RefId falls back to -1.
            RefId = -1;
        }

        public treeNodeTag(TreeNodeType xNodeType, int xdbKey, int xOwnerKey, string xID, string xDesc, int xRefId)
        {
            NodeType = xNodeType;
            dbKey = xdbKey;
            OwnerKey = xOwnerKey;
            ID = xID;
            Desc = xDesc;
            RefId = xRefId;
        }

    }
}
