/*
 * Builds and edits a TreeView of lab data stored in the OLE DB database held in gblInfo.gDB. Each
 * TreeAdd method clears a parent node, reads the key in the parent's treeNodeTag, queries the rows
 * owned by that key, and adds one child per row with a new tag and image index. Children that can
 * have children of their own also get a placeholder child. Databases, areas, equipment, points and
 * samples are linked through OwnerKey. Batch nodes carry their type, year, month, day and number
 * down the tree as a comma-joined string in each tag's Desc. The add, edit, delete and drag-drop
 * methods change the database through dialogs and commands, then collapse and re-expand the
 * affected node or remove the moved one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Collections;
using System.Text.RegularExpressions;

namespace OilLabData
{
    /// <summary>
    /// Holds only static members; every method works on TreeNode objects whose Tag is a treeNodeTag
    /// and runs commands on gblInfo.gDB, which must already be open for ExecuteReader and
    /// ExecuteNonQuery to succeed.
    /// </summary>
    class treeUtils
    {
        /// <summary>
        /// Month captions indexed by month number minus one, so a month value of 1 gives "Jan" and
        /// 12 gives "Dec".
        /// </summary>
        private static string[] MonthStr = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        /// <summary>
        /// Adds one DUMMY child with key -1 and caption "EMPTY", so the TreeView draws an expand
        /// marker before the real children are loaded; each TreeAdd method clears the parent's
        /// nodes first, so the placeholder is dropped when real children replace it.
        /// </summary>
        public static void AddDummy( TreeNode treeParent )
        {
            treeNodeTag TheTag = new treeNodeTag( TreeNodeType.DUMMY, -1, -1, "", "EMPTY" );
            TreeNode TheNode = treeParent.Nodes.Add( TheTag.Desc );
            TheNode.Tag = TheTag;
        }

        /// <summary>
        /// Fills the given node with one DBROOT child per Databases row, sorted by description;
        /// each tag carries the row's RecKey, no owner (-1) and an empty ID, and each child gets a
        /// placeholder for later loading.
        /// </summary>
        public static void TreeAddDB( TreeNode treeParent )
        {
            // Clearing first removes the placeholder and any children from an earlier load, so a
            // reload never duplicates nodes.
            treeParent.Nodes.Clear();

            string sSQL = @"SELECT * FROM Databases ORDER BY Databases.Description";
            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            OleDbDataReader dr;

            // A failing query is shown in a message box and leaves the node with no children,
            // because the Clear above has already run.
            try
            {
                dr = cmd.ExecuteReader();
            }
            catch ( Exception err )
            {
                MessageBox.Show( err.Message );
                return;
            }

            // Ordinals are looked up once before the loop so each row is read by index.
            int DescOrd = dr.GetOrdinal( "Description" );
            int KeyOrd = dr.GetOrdinal( "RecKey" );
            int RecKey;
            string Desc;
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            while ( dr.Read() )
            {
                // Description is trimmed because values from fixed-width character columns can
                // come back padded with spaces; the trimmed text is used both as the caption and
                // as the tag's Desc.
                Desc = dr.GetString( DescOrd ).Trim();
                RecKey = dr.GetInt32( KeyOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.DBROOT, RecKey, -1, "", Desc );
                TreeNode TheNode = treeParent.Nodes.Add( Desc );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.DB;
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Loads the areas owned by the selected database. The parent's dbKey is bound as OwnerKey
        /// and rows come back in ID order. Each child tag records its own RecKey and that parent
        /// key, and TreeLevelEdit later reads the parent key back as OwnerKey.
        /// </summary>
        public static void TreeAddArea( TreeNode treeParent )
        {
            treeParent.Nodes.Clear();
            string sSQL;
            OleDbDataReader dr;

            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;

            sSQL = @"SELECT * FROM Area WHERE ((Area.OwnerKey)=?) ORDER BY Area.ID";
            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            // The single ? placeholder is bound by position, so the parameter name has no effect
            // on matching.
            cmd.Parameters.Add( "@InputParm", OleDbType.Integer, 4 ).Value = CurrDBkey;
            try
            {
                dr = cmd.ExecuteReader();
            }
            catch ( Exception err )
            {
                MessageBox.Show( err.Message );
                return;
            }

            // GetString, GetInt32 and GetInt16 do not convert types, so ID and Description must be
            // text, RecKey a 32-bit integer and Alarm a 16-bit integer column; a NULL in any of
            // them throws.
            int AlarmOrd = dr.GetOrdinal( "Alarm" );
            int IdOrd = dr.GetOrdinal( "ID" );
            int DescOrd = dr.GetOrdinal( "Description" );
            int KeyOrd = dr.GetOrdinal( "RecKey" );
            int RecKey;
            string ID;
            string Desc;
            while ( dr.Read() )
            {
                ID = dr.GetString( IdOrd ).Trim();
                Desc = dr.GetString( DescOrd ).Trim();
                RecKey = dr.GetInt32( KeyOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.AREA, RecKey, CurrDBkey, ID, Desc );
                TreeNode TheNode = treeParent.Nodes.Add( ID + " - " + Desc );
                TheNode.Tag = TheTag;
                // The image index is the base AREA index plus whatever offset
                // Util.Utilities.GetLevel returns for the row's Alarm value, so the image shown is
                // that many entries past the base image in the image list.
                TheNode.ImageIndex = ( int )bmap.AREA + Util.Utilities.GetLevel( dr.GetInt16( AlarmOrd ) );
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Follows the same pattern as TreeAddArea one level down: equipment rows owned by the
        /// area's key, ordered by ID, captioned "ID - Description". Here ExecuteReader is not
        /// wrapped in try, so a query error propagates to the caller instead of showing a message
        /// box.
        /// </summary>
        public static void TreeAddEquipment( TreeNode treeParent )
        {
            treeParent.Nodes.Clear();
            string sSQL;

            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;

            sSQL = @"SELECT * FROM Equipment WHERE ((Equipment.OwnerKey)=?) ORDER BY Equipment.ID";
            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@InputParm", OleDbType.Integer, 4 ).Value = CurrDBkey;
            OleDbDataReader dr = cmd.ExecuteReader();
            int AlarmOrd = dr.GetOrdinal( "Alarm" );
            int IdOrd = dr.GetOrdinal( "ID" );
            int DescOrd = dr.GetOrdinal( "Description" );
            int KeyOrd = dr.GetOrdinal( "RecKey" );
            int RecKey;
            string ID;
            string Desc;
            while ( dr.Read() )
            {
                ID = dr.GetString( IdOrd ).Trim();
                Desc = dr.GetString( DescOrd ).Trim();
                RecKey = dr.GetInt32( KeyOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.EQUIPMENT, RecKey, CurrDBkey, ID, Desc );
                TreeNode TheNode = treeParent.Nodes.Add( ID + " - " + Desc );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.EQUIPMENT + Util.Utilities.GetLevel( dr.GetInt16( AlarmOrd ) );
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Loads the points owned by an equipment key. Besides the usual columns it reads RefId and
        /// passes it as the sixth constructor argument, so point tags also carry the reference oil
        /// key.
        /// </summary>
        public static void TreeAddPoint( TreeNode treeParent )
        {
            treeParent.Nodes.Clear();
            string sSQL;

            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;

            sSQL = @"SELECT * FROM Point WHERE ((Point.OwnerKey)=?) ORDER BY Point.ID";
            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@InputParm", OleDbType.Integer, 4 ).Value = CurrDBkey;
            OleDbDataReader dr = cmd.ExecuteReader();
            int AlarmOrd = dr.GetOrdinal( "Alarm" );
            int IdOrd = dr.GetOrdinal( "ID" );
            int DescOrd = dr.GetOrdinal( "Description" );
            int KeyOrd = dr.GetOrdinal( "RecKey" );
            int RefOrd = dr.GetOrdinal( "RefId" );
            int RecKey;
            int RefKey;
            string ID;
            string Desc;
            while ( dr.Read() )
            {
                ID = dr.GetString( IdOrd ).Trim();
                Desc = dr.GetString( DescOrd ).Trim();
                RecKey = dr.GetInt32( KeyOrd );
                RefKey = dr.GetInt32( RefOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.POINT, RecKey, CurrDBkey, ID, Desc, RefKey );
                TreeNode TheNode = treeParent.Nodes.Add( ID + " - " + Desc );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.POINT + Util.Utilities.GetLevel( dr.GetInt16( AlarmOrd ) );
                TheNode.SelectedImageIndex = TheNode.ImageIndex;
                // Every loaded point starts checked in the tree.
                TheNode.Checked = true;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Loads the samples of a point, newest SampleDate first. The tag's ID is the date
        /// formatted by ToShortDateString, which follows the current culture, and Desc is the
        /// trimmed SampleNum. Sample nodes get no placeholder, so they stay leaves.
        /// </summary>
        public static void TreeAddSample( TreeNode treeParent )
        {
            treeParent.Nodes.Clear();
            string sSQL;

            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;

            sSQL = @"SELECT * FROM Sample WHERE (Sample.OwnerKey=?) ORDER BY Sample.SampleDate DESC";
            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@InputParm", OleDbType.Integer, 4 ).Value = CurrDBkey;
            OleDbDataReader dr = cmd.ExecuteReader();
            int AlarmOrd = dr.GetOrdinal( "Alarm" );
            int IdOrd = dr.GetOrdinal( "SampleDate" );
            int DescOrd = dr.GetOrdinal( "SampleNum" );
            int KeyOrd = dr.GetOrdinal( "RecKey" );
            int RecKey;
            string ID;
            string Desc;
            while ( dr.Read() )
            {
                ID = dr.GetDateTime( IdOrd ).ToShortDateString();
                Desc = dr.GetString( DescOrd ).Trim();
                RecKey = dr.GetInt32( KeyOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.SAMPLE, RecKey, CurrDBkey, ID, Desc );
                TreeNode TheNode = treeParent.Nodes.Add( ID + " - " + Desc );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.SAMPLE + Util.Utilities.GetLevel( dr.GetInt16( AlarmOrd ) );
                TheNode.SelectedImageIndex = TheNode.ImageIndex;
            }
            dr.Close();
        }

        /// <summary>
        /// Lists the distinct years in BatchInfo for one batch type. The parent's Desc holds the
        /// batch type as its first comma-separated part. Each year child gets BATCHYEAR with the
        /// year as its key and a Desc of the type and year joined by a comma; for example, type 5
        /// gives "5," followed by the year.
        /// </summary>
        public static void TreeAddYear( TreeNode treeParent )
        {
            string sSQL;
            int iYear;
            string[] sParts = null;
            string sSep = ",";
            char[] sSepArray = sSep.ToCharArray();

            treeParent.Nodes.Clear();
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            sParts = myTag.Desc.Split( sSepArray );
            sSQL = @"SELECT BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear FROM BatchInfo " +
                "GROUP BY BatchInfo.BatchType, Year(BatchInfo.BatchDate) HAVING BatchInfo.BatchType = ?" +
                " ORDER BY Year(BatchInfo.BatchDate);";

            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            // Convert.ToInt32 throws FormatException if the first part of Desc is not a whole
            // number, and nothing in this method catches it.
            cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
            OleDbDataReader dr = cmd.ExecuteReader();
            int YearOrd = dr.GetOrdinal( "xYear" );
            while ( dr.Read() )
            {
                // The computed Year column is read as Int32 when gblInfo.cbSQLServer is set and as
                // Int16 otherwise; the typed getters do not convert, so this branch must match the
                // type each provider returns.
                if ( gblInfo.cbSQLServer )
                {
                    iYear = dr.GetInt32( YearOrd );
                }
                else
                {
                    iYear = Convert.ToInt32( dr.GetInt16( YearOrd ) );
                }
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.BATCHYEAR, iYear, CurrDBkey, "", sParts[0] + "," + iYear.ToString() );
                TreeNode TheNode = treeParent.Nodes.Add( iYear.ToString() );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.YEAR;
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Lists the distinct months for the type and year held in parts 0 and 1 of the parent's
        /// Desc. Each child's Desc appends the month to the parent's whole Desc, for example adding
        /// ",3" for March, so deeper levels can split the path back into its parts.
        /// </summary>
        public static void TreeAddMonth( TreeNode treeParent )
        {
            string sSQL;
            int iMonth;
            string[] sParts = null;
            string sSep = ",";
            char[] sSepArray = sSep.ToCharArray();

            treeParent.Nodes.Clear();
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            sParts = myTag.Desc.Split( sSepArray );
            sSQL = @"SELECT BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear, " +
                "Month(BatchInfo.BatchDate) AS xMonth " +
                "FROM BatchInfo GROUP BY BatchInfo.BatchType, Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate) " +
                "HAVING BatchInfo.BatchType = ? AND Year(BatchInfo.BatchDate)=?" +
                " ORDER BY Month(BatchInfo.BatchDate);";

            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
            cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[1] );
            OleDbDataReader dr = cmd.ExecuteReader();
            int MonthOrd = dr.GetOrdinal( "xMonth" );
            while ( dr.Read() )
            {
                if ( gblInfo.cbSQLServer )
                {
                    iMonth = dr.GetInt32( MonthOrd );
                }
                else
                {
                    iMonth = Convert.ToInt32( dr.GetInt16( MonthOrd ) );
                }
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.BATCHMONTH, iMonth, CurrDBkey, "", myTag.Desc + "," + iMonth.ToString() );
                // The caption is MonthStr[iMonth - 1], so month 3 shows "Mar"; a value outside 1
                // to 12 would throw IndexOutOfRangeException.
                TreeNode TheNode = treeParent.Nodes.Add( MonthStr[iMonth - 1] );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.MONTH;
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Lists the distinct days for the type, year and month carried in the parent's Desc. The
        /// three values are bound in the same order as the ? marks in the HAVING clause, because
        /// OLE DB binds by position. Each child's Desc gains the day as a fourth part, for example
        /// ",14".
        /// </summary>
        public static void TreeAddDay( TreeNode treeParent )
        {
            string sSQL;
            int iDay;
            string[] sParts = null;
            string sSep = ",";
            char[] sSepArray = sSep.ToCharArray();

            treeParent.Nodes.Clear();
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            sParts = myTag.Desc.Split( sSepArray );
            sSQL = @"SELECT BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear, " +
                "Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay " +
                "FROM BatchInfo GROUP BY BatchInfo.BatchType, Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate), " +
                "Day(BatchInfo.BatchDate) HAVING BatchInfo.BatchType = ? AND Year(BatchInfo.BatchDate)=? AND Month(BatchInfo.BatchDate)=?" +
                " ORDER BY Day(BatchInfo.BatchDate);";

            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
            cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[1] );
            cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[2] );
            OleDbDataReader dr = cmd.ExecuteReader();
            int DayOrd = dr.GetOrdinal( "xDay" );
            while ( dr.Read() )
            {
                if ( gblInfo.cbSQLServer )
                {
                    iDay = dr.GetInt32( DayOrd );
                }
                else
                {
                    iDay = Convert.ToInt32( dr.GetInt16( DayOrd ) );
                }
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.BATCHDAY, iDay, CurrDBkey, "", myTag.Desc + "," + iDay.ToString() );
                TreeNode TheNode = treeParent.Nodes.Add( iDay.ToString() );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.DAY;
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Lists the distinct batch numbers for the type and date in the parent's Desc, sorted by
        /// number. BatchNumber is a stored column rather than a Year, Month or Day result, so it is
        /// read as Int32 without the cbSQLServer branch. Each child's Desc appends the batch number
        /// as a fifth part.
        /// </summary>
        public static void TreeAddBatch( TreeNode treeParent )
        {
            string sSQL;
            int iBatch;
            string[] sParts = null;
            string sSep = ",";
            char[] sSepArray = sSep.ToCharArray();

            treeParent.Nodes.Clear();
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            sParts = myTag.Desc.Split( sSepArray );
            sSQL = @"SELECT BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear, " +
                "Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay, BatchInfo.BatchNumber " +
                "FROM BatchInfo GROUP BY BatchInfo.BatchType, Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate), " +
                "Day(BatchInfo.BatchDate), BatchInfo.BatchNumber HAVING BatchInfo.BatchType = ? AND Year(BatchInfo.BatchDate)=? AND Month(BatchInfo.BatchDate)=?" +
                " AND Day(BatchInfo.BatchDate)=?" +
                " ORDER BY BatchInfo.BatchNumber;";

            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
            cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[1] );
            cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[2] );
            cmd.Parameters.Add( "@TheDay", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[3] );
            OleDbDataReader dr = cmd.ExecuteReader();
            int BatchOrd = dr.GetOrdinal( "BatchNumber" );
            while ( dr.Read() )
            {
                iBatch = dr.GetInt32( BatchOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.BATCH, iBatch, CurrDBkey, "", myTag.Desc + "," + iBatch.ToString() );
                TreeNode TheNode = treeParent.Nodes.Add( iBatch.ToString() );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.BATCH;
                TheNode.SelectedImageIndex = TheNode.ImageIndex;

                AddDummy( TheNode );
            }
            dr.Close();
        }

        /// <summary>
        /// Lists the samples in one batch in two passes. The first query collects each positive
        /// SampleKey and its LabNumber from BatchInfo. After that reader is closed, the same
        /// command runs one Sample query per key to get SampleNum and Alarm. The reader must be
        /// closed first because an OLE DB connection allows only one open data reader at a time.
        /// </summary>
        public static void TreeAddBatchSample( TreeNode treeParent )
        {
            string sSQL;
            int iSampleKey;
            // These are parallel lists: aLabNum[i] is the lab number of the sample whose key is
            // aSampleKeys[i].
            ArrayList aSampleKeys = new ArrayList();
            ArrayList aLabNum = new ArrayList();
            string[] sParts = null;
            string sSep = ",";
            char[] sSepArray = sSep.ToCharArray();

            treeParent.Nodes.Clear();
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            sParts = myTag.Desc.Split( sSepArray );
            sSQL = @"SELECT Year(BatchInfo.BatchDate) AS xYear, Month(BatchInfo.BatchDate) AS xMonth, " +
                "Day(BatchInfo.BatchDate) AS xDay, BatchInfo.BatchNumber, BatchInfo.SampleKey, BatchInfo.LabNumber " +
                "FROM BatchInfo GROUP BY Year(BatchInfo.BatchDate), Month(BatchInfo.BatchDate), Day(BatchInfo.BatchDate), " +
                "BatchInfo.BatchNumber, BatchInfo.SampleKey, BatchInfo.LabNumber HAVING Year(BatchInfo.BatchDate)=?" +
                " AND Month(BatchInfo.BatchDate)=? AND Day(BatchInfo.BatchDate)=?" +
                " AND BatchInfo.BatchNumber=?" +
                " ORDER BY BatchInfo.LabNumber;";

            // Only parts 1 to 4 of Desc (year, month, day and batch) are bound; this query has no
            // batch type condition.
            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[1] );
            cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[2] );
            cmd.Parameters.Add( "@TheDay", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[3] );
            cmd.Parameters.Add( "@TheBatch", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[4] );
            OleDbDataReader dr = cmd.ExecuteReader();
            int SampleOrd = dr.GetOrdinal( "SampleKey" );
            int LabNumOrd = dr.GetOrdinal( "LabNumber" );
            while ( dr.Read() )
            {
                iSampleKey = dr.GetInt32( SampleOrd );
                // Rows with a SampleKey of zero or less are skipped and get no node.
                if ( iSampleKey > 0 )
                {
                    aSampleKeys.Add( iSampleKey );
                    aLabNum.Add( dr.GetInt32( LabNumOrd ) );
                }
            }
            dr.Close();
            // The parameters are cleared because the per-sample query below puts the key into its
            // text and has no ? marks.
            cmd.Parameters.Clear();

            int AlarmOrd = 0;
            int SampleNumOrd = 0;
            string SampleNum;
            int iLabNum = 0;
            // Runs one Sample query per collected key, in the LabNumber order of the first query,
            // so children appear in lab number order.
            for ( int i = 0; i < aSampleKeys.Count; i++ )
            {
                iSampleKey = ( int )aSampleKeys[i];
                // The integer key is concatenated into the command text as digits rather than
                // bound as a parameter.
                sSQL = "SELECT * FROM Sample WHERE Sample.RecKey=" + iSampleKey.ToString();
                cmd.CommandText = sSQL;
                dr = cmd.ExecuteReader();
                dr.Read();
                // Read is called before the HasRows check; when a key has no Sample row, no node
                // is added and the reader is simply closed.
                if ( dr.HasRows )
                {
                    // Ordinals are looked up once, on the first sample found. AlarmOrd still being
                    // 0 marks them as not yet looked up, so if Alarm were column 0 the lookup
                    // would just repeat for each sample.
                    if ( AlarmOrd == 0 )
                    {
                        AlarmOrd = dr.GetOrdinal( "Alarm" );
                        SampleNumOrd = dr.GetOrdinal( "SampleNum" );
                    }
                    SampleNum = dr.GetString( SampleNumOrd ).Trim();
                    iLabNum = ( int )aLabNum[i];
                    // The tag key is 0, and Desc extends the batch path to seven parts: type,
                    // year, month, day, batch, sample key and lab number. For example, sample key
                    // 817 with lab number 40 appends ",817,40". TreeLevelDelete reads part 5 as
                    // the sample key.
                    treeNodeTag TheTag = new treeNodeTag( TreeNodeType.BATCHSAMPLE, 0, CurrDBkey, "", myTag.Desc + "," + iSampleKey.ToString() + "," + iLabNum.ToString() );
                    TreeNode TheNode = treeParent.Nodes.Add( iLabNum.ToString() + " - " + SampleNum );
                    TheNode.Tag = TheTag;
                    TheNode.ImageIndex = ( int )bmap.SAMPLE + Util.Utilities.GetLevel( dr.GetInt16( AlarmOrd ) );
                    TheNode.SelectedImageIndex = TheNode.ImageIndex;
                }
                dr.Close();
            }
        }

        /// <summary>
        /// Lists every sample whose Marked value is 2, regardless of owner, as ACTIONSAMPLE leaves
        /// captioned by date and sample number. Deleting one of these nodes in TreeLevelDelete sets
        /// Marked to 1, which drops it from this list on the next load.
        /// </summary>
        public static void TreeAddAction( TreeNode treeParent )
        {
            treeParent.Nodes.Clear();
            string sSQL = @"SELECT * FROM Sample WHERE Marked=2";

            OleDbCommand cmd = new OleDbCommand( sSQL, gblInfo.gDB );
            OleDbDataReader dr = cmd.ExecuteReader();
            int AlarmOrd = dr.GetOrdinal( "Alarm" );
            int IdOrd = dr.GetOrdinal( "SampleDate" );
            int DescOrd = dr.GetOrdinal( "SampleNum" );
            int KeyOrd = dr.GetOrdinal( "RecKey" );
            int RecKey;
            string ID;
            string Desc;
            treeNodeTag myTag = ( treeNodeTag )treeParent.Tag;
            int CurrDBkey = myTag.dbKey;
            while ( dr.Read() )
            {
                ID = dr.GetDateTime( IdOrd ).ToShortDateString();
                Desc = dr.GetString( DescOrd ).Trim();
                RecKey = dr.GetInt32( KeyOrd );
                treeNodeTag TheTag = new treeNodeTag( TreeNodeType.ACTIONSAMPLE, RecKey, CurrDBkey, ID, Desc );
                TreeNode TheNode = treeParent.Nodes.Add( ID + " - " + Desc );
                TheNode.Tag = TheTag;
                TheNode.ImageIndex = ( int )bmap.SAMPLE + Util.Utilities.GetLevel( dr.GetInt16( AlarmOrd ) );
                TheNode.SelectedImageIndex = TheNode.ImageIndex;
            }
            dr.Close();
        }

        /// <summary>
        /// Adds a child record under the selected node: an area under a database, equipment under
        /// an area, or a point under equipment. Each case shows frmGenInput with field widths
        /// matching the parameter sizes, rejects an ID already used by a sibling under the same
        /// owner, inserts the row and refreshes the node. Other node types match no case and only
        /// refresh.
        /// </summary>
        public static void TreeLevelAdd( TreeNode SelectedNode )
        {
            string sID, sDesc, sUnitID;
            int RecCount, RefKey;
            OleDbCommand cmd = new OleDbCommand();
            string sSQL;
            frmGenInput frm = new frmGenInput();

            treeNodeTag myTag = ( treeNodeTag )SelectedNode.Tag;
            // The new record's OwnerKey is the selected node's dbKey, so it becomes a child of
            // that node when the node reloads.
            switch ( myTag.NodeType )
            {
                case TreeNodeType.DBROOT:
                    frm.Text = "Add Area";
                    frm.IDWidth = 4;
                    frm.DescWidth = 32;
                    frm.ShowDialog();
                    // On cancel, break skips the database work but still reaches the dispose and
                    // refresh below.
                    if ( frm.DialogResult != DialogResult.OK )
                        break;
                    sID = frm.ID;
                    sDesc = frm.Desc;

                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT COUNT(*) FROM Area WHERE (Area.OwnerKey = ? AND Area.ID = ?)";
                    cmd.CommandText = sSQL;
                    // The area is checked and inserted under the selected database's key (-1 for
                    // the root without a database level).
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.dbKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 4 ).Value = sID;
                    // COUNT(*) is cast directly to int; any match under this owner aborts the add
                    // with a message and no insert.
                    RecCount = ( int )cmd.ExecuteScalar();
                    if ( RecCount > 0 )
                    {
                        MessageBox.Show( "Failed to Add: " + sID + " - " + sDesc + "\r\nDuplicate ID." );
                        return;
                    }
                    // Parameters are cleared before the command is reused, because OLE DB binds
                    // them by position and leftover values would shift into the INSERT's ? marks.
                    cmd.Parameters.Clear();
                    sSQL = "INSERT INTO Area (OwnerKey, ID,Description) VALUES (?,?,?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.dbKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 4 ).Value = sID;
                    cmd.Parameters.Add( "@Description", OleDbType.Char, 32 ).Value = sDesc;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( Exception err )
                    {
                        MessageBox.Show( "Failed to Add: " + sID + " - " + sDesc + "\r\n" + err.Message );
                        return;
                    }
                    break;

                case TreeNodeType.AREA:
                    frm.Text = "Add Equipment";
                    // Equipment IDs are up to 10 characters and descriptions up to 28, and the
                    // same sizes are used for the COUNT and INSERT parameters.
                    frm.IDWidth = 10;
                    frm.DescWidth = 28;
                    frm.ShowDialog();
                    if ( frm.DialogResult != DialogResult.OK )
                        break;
                    sID = frm.ID;
                    sDesc = frm.Desc;

                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT COUNT(*) FROM Equipment WHERE (Equipment.OwnerKey = ? AND Equipment.ID = ?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.dbKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 10 ).Value = sID;
                    RecCount = ( int )cmd.ExecuteScalar();
                    if ( RecCount > 0 )
                    {
                        MessageBox.Show( "Failed to Add: " + sID + " - " + sDesc + "\r\nDuplicate ID." );
                        return;
                    }
                    cmd.Parameters.Clear();
                    sSQL = "INSERT INTO Equipment (OwnerKey, ID,Description) VALUES (?,?,?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.dbKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 10 ).Value = sID;
                    cmd.Parameters.Add( "@Description", OleDbType.Char, 28 ).Value = sDesc;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( Exception err )
                    {
                        MessageBox.Show( "Failed to Add: " + sID + " - " + sDesc + "\r\n" + err.Message );
                        return;
                    }
                    break;

                case TreeNodeType.EQUIPMENT:
                    frm.Text = "Add Point";
                    frm.IDWidth = 3;
                    frm.DescWidth = 32;
                    frm.UnitIDVisible = true;
                    // The reference oil list is filled before the dialog opens; -1 is passed as
                    // the key to preselect, whereas TreeLevelEdit passes the point's stored RefId.
                    PopulateRefInfo( frm, -1 );
                    frm.ShowDialog();
                    if ( frm.DialogResult != DialogResult.OK )
                        break;
                    sID = frm.ID;
                    sDesc = frm.Desc;
                    sUnitID = frm.UnitID;
                    RefKey = frm.RefKey;

                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT COUNT(*) FROM Point WHERE (Point.OwnerKey = ? AND Point.ID = ?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.dbKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 3 ).Value = sID;
                    RecCount = ( int )cmd.ExecuteScalar();
                    if ( RecCount > 0 )
                    {
                        MessageBox.Show( "Failed to Add: " + sID + " - " + sDesc + "\r\nDuplicate ID." );
                        return;
                    }
                    cmd.Parameters.Clear();
                    // A point also stores the unit ID from the dialog, up to 26 characters, and
                    // the chosen reference oil key in RefId.
                    sSQL = "INSERT INTO Point (OwnerKey, ID,Description, UnitID, RefId) VALUES (?,?,?,?,?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.dbKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 3 ).Value = sID;
                    cmd.Parameters.Add( "@Description", OleDbType.Char, 32 ).Value = sDesc;
                    cmd.Parameters.Add( "@UnitID", OleDbType.Char, 26 ).Value = sUnitID;
                    cmd.Parameters.Add( "@RefId", OleDbType.Integer ).Value = RefKey;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( Exception err )
                    {
                        MessageBox.Show( "Failed to Add: " + sID + " - " + sDesc + "\r\n" + err.Message );
                        return;
                    }
                    break;
            }
            frm.Dispose();

            // Collapsing and then expanding makes the TreeView raise its expand events again, so
            // the new child appears; a node that was collapsed is just expanded.
            if ( SelectedNode.IsExpanded )
            {
                SelectedNode.Collapse();
                SelectedNode.Expand();
            }
            else
            {
                SelectedNode.Expand();
            }
        }

        /// <summary>
        /// Edits the selected node's record in place. Area, equipment and point records use
        /// frmGenInput prefilled from the tag, and samples use frmSampleEdit prefilled from the
        /// Sample row. After the switch, the parent is collapsed and expanded to reload its
        /// children, and the child whose dbKey matches the edited RecKey is looked up.
        /// </summary>
        public static void TreeLevelEdit( TreeNode SelectedNode )
        {
            string sID, sDesc, sUnitID;
            int RecKey = -1;
            int RecCount;
            OleDbCommand cmd = new OleDbCommand();
            string sSQL;
            OleDbDataReader dr;
            string sUnit;
            int RefKey;
            frmGenInput frm = new frmGenInput();

            treeNodeTag myTag = ( treeNodeTag )SelectedNode.Tag;
            // The old ID is kept so the duplicate check runs only when the ID actually changes.
            string OldId = myTag.ID;
            switch ( myTag.NodeType )
            {
                case TreeNodeType.AREA:
                    frm.Text = "Edit Area";
                    frm.IDWidth = 4;
                    frm.DescWidth = 32;
                    frm.ID = myTag.ID;
                    frm.Desc = myTag.Desc;
                    frm.ShowDialog();
                    if ( frm.DialogResult != DialogResult.OK )
                        break;
                    sID = frm.ID;
                    sDesc = frm.Desc;
                    // The tag's dbKey is the record's own RecKey; its OwnerKey is the parent key
                    // used for the sibling check.
                    RecKey = myTag.dbKey;

                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT COUNT(*) FROM Area WHERE (Area.OwnerKey = ? AND Area.ID = ?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = myTag.OwnerKey;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 4 ).Value = sID;
                    // The comparison ignores case, so changing "a1" to "A1" skips the check; any
                    // other change fails if a sibling under the same owner already has the new ID.
                    if ( !OldId.Equals( sID, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        RecCount = ( int )cmd.ExecuteScalar();
                        if ( RecCount >= 1 )
                        {
                            MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\nDuplicate ID." );
                            return;
                        }
                    }
                    sSQL = "UPDATE Area SET Area.ID = ?, Area.Description = ? WHERE (Area.RecKey = ?)";
                    cmd.Parameters.Clear();
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 4 ).Value = sID;
                    cmd.Parameters.Add( "@Description", OleDbType.Char, 32 ).Value = sDesc;
                    cmd.Parameters.Add( "@RecKey", OleDbType.Integer ).Value = RecKey;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( Exception err )
                    {
                        MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\n" + err.Message );
                        return;
                    }
                    break;

                case TreeNodeType.EQUIPMENT:
                    frm.Text = "Edit Equipment";
                    frm.IDWidth = 10;
                    frm.DescWidth = 28;
                    frm.ID = myTag.ID;
                    frm.Desc = myTag.Desc;
                    // RecCount first holds the owner key for the COUNT parameter and is
                    // overwritten by the count result only if the ID changed.
                    RecCount = myTag.OwnerKey;
                    frm.ShowDialog();
                    if ( frm.DialogResult != DialogResult.OK )
                        break;
                    sID = frm.ID;
                    sDesc = frm.Desc;
                    RecKey = myTag.dbKey;

                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT COUNT(*) FROM Equipment WHERE (Equipment.OwnerKey = ? AND Equipment.ID = ?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = RecCount;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 10 ).Value = sID;
                    if ( !OldId.Equals( sID, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        RecCount = ( int )cmd.ExecuteScalar();
                        if ( RecCount >= 1 )
                        {
                            MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\nDuplicate ID." );
                            return;
                        }
                    }
                    sSQL = "UPDATE Equipment SET Equipment.ID = ?, Equipment.Description = ? WHERE (Equipment.RecKey = ?)";
                    cmd.Parameters.Clear();
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 10 ).Value = sID;
                    cmd.Parameters.Add( "@Description", OleDbType.Char, 28 ).Value = sDesc;
                    cmd.Parameters.Add( "@RecKey", OleDbType.Integer ).Value = RecKey;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( Exception err )
                    {
                        MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\n" + err.Message );
                        return;
                    }
                    break;

                case TreeNodeType.POINT:
                    frm.Text = "Edit Point";
                    frm.IDWidth = 3;
                    frm.DescWidth = 32;
                    frm.ID = myTag.ID;
                    frm.Desc = myTag.Desc;
                    frm.UnitIDVisible = true;
                    RecKey = myTag.dbKey;
                    RecCount = myTag.OwnerKey;
                    cmd.Connection = gblInfo.gDB;
                    // The point's UnitID and RefId are not in the tag, so they are read from the
                    // database to prefill the dialog; if no row is found, the unit stays empty and
                    // RefKey stays 0.
                    sSQL = "SELECT Point.UnitID, Point.RefId FROM Point WHERE (Point.RecKey = ?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@RecKey", OleDbType.Integer ).Value = RecKey;
                    dr = cmd.ExecuteReader();

                    sUnit = "";
                    RefKey = 0;
                    while ( dr.Read() )
                    {
                        sUnit = dr.GetString( 0 ).Trim();
                        RefKey = dr.GetInt32( 1 );
                    }
                    dr.Close();
                    frm.UnitID = sUnit;
                    PopulateRefInfo( frm, RefKey );

                    frm.ShowDialog();
                    if ( frm.DialogResult != DialogResult.OK )
                        break;
                    sID = frm.ID;
                    sDesc = frm.Desc;
                    sUnitID = frm.UnitID;
                    RefKey = frm.RefKey;
                    RecKey = myTag.dbKey;

                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT COUNT(*) FROM Point WHERE (Point.OwnerKey = ? AND Point.ID = ?)";
                    cmd.CommandText = sSQL;
                    // The earlier RecKey parameter is removed so the two COUNT parameters line up
                    // with the query's two ? marks.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add( "@OwnerKey", OleDbType.Integer ).Value = RecCount;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 3 ).Value = sID;
                    if ( !OldId.Equals( sID, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        RecCount = ( int )cmd.ExecuteScalar();
                        if ( RecCount >= 1 )
                        {
                            MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\nDuplicate ID." );
                            return;
                        }
                    }
                    cmd.Parameters.Clear();
                    sSQL = "UPDATE Point SET Point.ID = ?, Point.Description = ?, Point.UnitID = ?, Point.RefId = ? WHERE (Point.RecKey = ?)";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@ID", OleDbType.Char, 10 ).Value = sID;
                    cmd.Parameters.Add( "@Description", OleDbType.Char, 32 ).Value = sDesc;
                    cmd.Parameters.Add( "@UnitID", OleDbType.Char, 26 ).Value = sUnitID;
                    cmd.Parameters.Add( "@RefId", OleDbType.Integer ).Value = RefKey;
                    cmd.Parameters.Add( "@RecKey", OleDbType.Integer ).Value = RecKey;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( Exception err )
                    {
                        MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\n" + err.Message );
                        return;
                    }
                    break;

                // Samples are edited in frmSampleEdit. Only the first row is read because of the
                // break inside the loop, and stored usage or oil values below zero are not copied
                // into the form.
                case TreeNodeType.SAMPLE:

                    RecKey = myTag.dbKey;
                    cmd.Connection = gblInfo.gDB;
                    sSQL = "SELECT Sample.SampleDate, Sample.SampleNum, Sample.UnitUsage, Sample.OilUsage, Sample.OilAdded FROM Sample WHERE Sample.RecKey = ?";
                    cmd.CommandText = sSQL;
                    cmd.Parameters.Add( "@RecKey", OleDbType.Integer ).Value = RecKey;
                    frmSampleEdit formSampEdit = new frmSampleEdit();
                    dr = cmd.ExecuteReader();
                    while ( dr.Read() )
                    {
                        formSampEdit.SampleDate = dr.GetDateTime( 0 ).ToShortDateString();
                        formSampEdit.SampleNum = dr.GetString( 1 ).Trim();
                        float UU = dr.GetFloat( 2 );
                        if ( UU >= 0 )
                            formSampEdit.UnitUsage = UU.ToString();
                        float OU = dr.GetFloat( 3 );
                        if ( OU >= 0 )
                            formSampEdit.OilUsage = OU.ToString();
                        float OA = dr.GetFloat( 4 );
                        if ( OA >= 0 )
                            formSampEdit.OilAdded = OA.ToString();
                        break;
                    }
                    dr.Close();
                    formSampEdit.ShowDialog();
                    if ( formSampEdit.DialogResult == DialogResult.OK )
                    {
                        sID = frm.ID;
                        sDesc = frm.Desc;
                        sUnitID = frm.UnitID;
                        RecKey = myTag.dbKey;

                        cmd.Connection = gblInfo.gDB;
                        cmd.Parameters.Clear();
                        sSQL = "UPDATE Sample SET Sample.SampleDate = ?, Sample.SampleNum = ?, Sample.UnitUsage = ?, Sample.OilUsage = ?, Sample.OilAdded = ? WHERE (Sample.RecKey = ?)";
                        cmd.CommandText = sSQL;
                        cmd.Parameters.Add( "@SampleDate", OleDbType.DBTimeStamp ).Value = formSampEdit.SampleDate;
                        cmd.Parameters.Add( "@SampleNum", OleDbType.Char, 10 ).Value = formSampEdit.SampleNum;
                        cmd.Parameters.Add( "@UnitUsage", OleDbType.Single ).Value = Convert.ToSingle( formSampEdit.UnitUsage );
                        cmd.Parameters.Add( "@OilUsage", OleDbType.Single ).Value = Convert.ToSingle( formSampEdit.OilUsage );
                        cmd.Parameters.Add( "@OilAdded", OleDbType.Single ).Value = Convert.ToSingle( formSampEdit.OilAdded );
                        cmd.Parameters.Add( "@RecKey", OleDbType.Integer ).Value = RecKey;
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch ( Exception err )
                        {
                            MessageBox.Show( "Failed to Edit: " + sID + " - " + sDesc + "\r\n" + err.Message );
                            formSampEdit.Dispose();
                            return;
                        }
                        // ReReadTrend is set only after the sample update succeeds;
                        // TreeLevelDelete also sets it after every successful delete.
                        gblInfo.ReReadTrend = true;
                    }
                    formSampEdit.Dispose();
                    break;
            }
            // Reloading goes through the parent: collapse and expand rebuild its children, which
            // replaces the edited node, so the loop then finds the new node by matching its dbKey
            // to RecKey.
            SelectedNode = SelectedNode.Parent;
            SelectedNode.Collapse();
            SelectedNode.Expand();
            for ( int i = 0; i < SelectedNode.Nodes.Count; i++ )
            {
                TreeNode CNode = SelectedNode.Nodes[i];
                treeNodeTag CTag = ( treeNodeTag )CNode.Tag;
                if ( CTag.dbKey == RecKey )
                {
                    SelectedNode = CNode;
                    break;
                }
            }
            frm.Dispose();
        }

        /// <summary>
        /// Fills the dialog's reference oil list with every RefOil row's key and description,
        /// sorted by description, then sets frm.RefKey to the given key.
        /// </summary>
        public static void PopulateRefInfo( frmGenInput frm, int RefKey )
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = gblInfo.gDB;
            string sSQL = @"SELECT RefOil.RecKey, RefOil.Description FROM RefOil ORDER BY Description;";
            cmd.CommandText = sSQL;
            OleDbDataReader dr = cmd.ExecuteReader();
            while ( dr.Read() )
            {
                int key = dr.GetInt32( 0 );
                string desc = dr.GetString( 1 );
                frm.AddRefItem( key, desc );
            }
            dr.Close();
            frm.RefKey = RefKey;
        }

        /// <summary>
        /// Deletes the selected node's data after an OK/Cancel confirmation. Record nodes delete
        /// one row by RecKey, batch-level nodes delete every BatchInfo row matching the path in
        /// their Desc, and action samples are only unmarked. On success, the parent is reloaded.
        /// </summary>
        public static void TreeLevelDelete( TreeNode SelectedNode )
        {
            string id, desc;
            DialogResult result;
            string[] sParts = null;
            string sSep = ",";
            char[] sSepArray = sSep.ToCharArray();

            OleDbCommand cmd = new OleDbCommand();
            string sSQL = "x";

            treeNodeTag myTag = ( treeNodeTag )SelectedNode.Tag;
            id = myTag.ID;
            desc = myTag.Desc;
            // For batch nodes the ID is empty and Desc is the comma-joined path, so the prompt
            // shows the path, such as the type, year and month separated by commas.
            result = MessageBox.Show( "Are you sure you want to delete " + id + " - " + desc, "Confirm Delete", MessageBoxButtons.OKCancel );
            if ( result == DialogResult.OK )
            {
                cmd.Connection = gblInfo.gDB;
                // For record nodes dbKey is the integer RecKey, so it is concatenated into the SQL
                // text as digits.
                int CurrDBkey = myTag.dbKey;
                switch ( myTag.NodeType )
                {
                    case TreeNodeType.DBROOT:
                        sSQL = "DELETE * FROM DataBases WHERE (DataBases.RecKey = " + CurrDBkey.ToString() + ");";
                        break;
                    case TreeNodeType.AREA:
                        sSQL = "DELETE * FROM Area WHERE (Area.RecKey = " + CurrDBkey.ToString() + ");";
                        break;
                    case TreeNodeType.EQUIPMENT:
                        sSQL = "DELETE * FROM Equipment WHERE (Equipment.RecKey = " + CurrDBkey.ToString() + ");";
                        break;
                    case TreeNodeType.POINT:
                        sSQL = "DELETE * FROM Point WHERE (Point.RecKey = " + CurrDBkey.ToString() + ");";
                        break;
                    case TreeNodeType.SAMPLE:
                        sSQL = "DELETE * FROM Sample WHERE (Sample.RecKey = " + CurrDBkey.ToString() + ");";
                        break;
                    // Deletes every batch row of this type in that year. Parameters are added in
                    // the same order as their @ names appear, because OLE DB binds them by
                    // position, not by name.
                    case TreeNodeType.BATCHYEAR:
                        sSQL = "DELETE BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear FROM BatchInfo " +
                               "WHERE BatchInfo.BatchType=@BatchType AND Year(BatchInfo.BatchDate)=@TheYear;";
                        sParts = myTag.Desc.Split( sSepArray );
                        cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
                        cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[1] );
                        break;
                    case TreeNodeType.BATCHMONTH:
                        sSQL = "DELETE BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear, " +
                               "Month(BatchInfo.BatchDate) AS xMonth FROM BatchInfo " +
                               "WHERE BatchInfo.BatchType=@BatchType AND Year(BatchInfo.BatchDate)=@TheYear AND Month(BatchInfo.BatchDate)=@TheMonth;";
                        sParts = myTag.Desc.Split( sSepArray );
                        cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
                        cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[1] );
                        cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[2] );
                        break;
                    case TreeNodeType.BATCHDAY:
                        sSQL = "DELETE BatchInfo.BatchType, Year(BatchInfo.BatchDate) AS xYear, " +
                               "Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay " +
                               "FROM BatchInfo WHERE BatchInfo.BatchType=@BatchType AND Year(BatchInfo.BatchDate)=@TheYear " +
                               "AND Month(BatchInfo.BatchDate)=@TheMonth AND Day(BatchInfo.BatchDate)=@TheDay;";
                        sParts = myTag.Desc.Split( sSepArray );
                        cmd.Parameters.Add( "@BatchType", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[0] );
                        cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[1] );
                        cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[2] );
                        cmd.Parameters.Add( "@TheDay", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[3] );
                        break;
                    // As in TreeAddBatchSample's query, there is no batch type condition here, so
                    // part 0 of Desc is not bound.
                    case TreeNodeType.BATCH:
                        sSQL = "DELETE Year(BatchInfo.BatchDate) AS xYear, Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay, BatchInfo.BatchNumber " +
                               "FROM BatchInfo WHERE Year(BatchInfo.BatchDate)=@TheYear AND Month(BatchInfo.BatchDate)=@TheMonth " +
                               "AND Day(BatchInfo.BatchDate)=@TheDay " +
                               "AND BatchInfo.BatchNumber=@TheBatch;";
                        sParts = myTag.Desc.Split( sSepArray );
                        cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[1] );
                        cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[2] );
                        cmd.Parameters.Add( "@TheDay", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[3] );
                        cmd.Parameters.Add( "@TheBatch", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[4] );
                        break;
                    // Removes one sample from a batch: part 5 of the seven-part Desc is the sample
                    // key, and part 6, the lab number, is not used.
                    case TreeNodeType.BATCHSAMPLE:
                        sSQL = "DELETE Year(BatchInfo.BatchDate) AS xYear, Month(BatchInfo.BatchDate) AS xMonth, Day(BatchInfo.BatchDate) AS xDay, " +
                               "BatchInfo.BatchNumber, BatchInfo.SampleKey " +
                               "FROM BatchInfo WHERE Year(BatchInfo.BatchDate)=@TheYear AND Month(BatchInfo.BatchDate)=@TheMonth AND Day(BatchInfo.BatchDate)=@TheDay " +
                               "AND BatchInfo.BatchNumber=@TheBatch AND BatchInfo.SampleKey=@TheSampleKey;";
                        sParts = myTag.Desc.Split( sSepArray );
                        cmd.Parameters.Add( "@TheYear", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[1] );
                        cmd.Parameters.Add( "@TheMonth", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[2] );
                        cmd.Parameters.Add( "@TheDay", OleDbType.Integer, 2 ).Value = Convert.ToInt16( sParts[3] );
                        cmd.Parameters.Add( "@TheBatch", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[4] );
                        cmd.Parameters.Add( "@TheSampleKey", OleDbType.Integer, 4 ).Value = Convert.ToInt32( sParts[5] );
                        break;
                    // Action samples are not deleted: setting Marked to 1 makes the row stop
                    // matching TreeAddAction's Marked=2 query.
                    case TreeNodeType.ACTIONSAMPLE:
                        sSQL = "UPDATE Sample SET Marked = 1 WHERE RecKey = " + gblInfo.SampleKey;
                        break;
                }
                // The Access dialect accepts "DELETE *", a field list before FROM and @ names bound
                // by position, but SQL Server does not, so for SQL Server the asterisk and the
                // field list are removed and the @ names become ? placeholders.
                if ( gblInfo.cbSQLServer )
                    sSQL = Regex.Replace( Regex.Replace( sSQL.Replace( "DELETE *", "DELETE" ), "^DELETE .* FROM BatchInfo ", "DELETE FROM BatchInfo " ), @"@\w+", "?" );
                // On SQL Server a BATCHDAY delete becomes "DELETE FROM BatchInfo WHERE
                // BatchInfo.BatchType=? AND Year(BatchInfo.BatchDate)=? AND
                // Month(BatchInfo.BatchDate)=? AND Day(BatchInfo.BatchDate)=?;", and "DELETE *
                // FROM Area WHERE (Area.RecKey = 12);" becomes "DELETE FROM Area WHERE
                // (Area.RecKey = 12);".
                cmd.CommandText = sSQL;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch ( Exception err )
                {
                    MessageBox.Show( "Unable to Delete: " + id + " - " + desc + "\r\n" + err.Message );
                    return;
                }
                gblInfo.ReReadTrend = true;
                // The deleted node's parent is collapsed and expanded so its children reload
                // without the removed entry.
                SelectedNode = SelectedNode.Parent;
                SelectedNode.Collapse();
                SelectedNode.Expand();
            }
        }

        // drag-drop code
        public static void TreeDragDrop( TreeNode targetNode, TreeNode sourceNode )
        {
            // Moves a record to a new owner when one node is dropped on another: equipment onto an
            // area, a point onto equipment, or a sample onto a point. Any other pairing returns
            // without a prompt or a database change. After confirmation, the record's OwnerKey is
            // set to the target's dbKey.
            DialogResult res;
            string SqlTxt;
            treeNodeTag targetTag = ( treeNodeTag )targetNode.Tag;
            treeNodeTag sourceTag = ( treeNodeTag )sourceNode.Tag;
            string Msg = "Are you sure you want to move " + sourceTag.ID + " - " + sourceTag.Desc +
                " to " + targetTag.ID + " - " + targetTag.Desc + "?";
            int TargetKey = targetTag.dbKey;
            int SourceKey = sourceTag.dbKey;

            switch ( sourceTag.NodeType )
            {
                case TreeNodeType.EQUIPMENT:
                    if ( targetTag.NodeType != TreeNodeType.AREA )
                        return;
                    res = MessageBox.Show( Msg, "", MessageBoxButtons.OKCancel );
                    if ( res != DialogResult.OK )
                        return;
                    // Both keys are integers from the tags, so the statement is built by
                    // concatenation; for example, target 7 and source 31 give "UPDATE Equipment
                    // SET OwnerKey = 7 WHERE RecKey = 31".
                    SqlTxt = "UPDATE Equipment SET OwnerKey = " + TargetKey.ToString() + " WHERE RecKey = " + SourceKey.ToString();
                    break;

                case TreeNodeType.POINT:
                    if ( targetTag.NodeType != TreeNodeType.EQUIPMENT )
                        return;
                    res = MessageBox.Show( Msg, "", MessageBoxButtons.OKCancel );
                    if ( res != DialogResult.OK )
                        return;
                    SqlTxt = "UPDATE Point SET OwnerKey = " + TargetKey.ToString() + " WHERE RecKey = " + SourceKey.ToString();
                    break;

                case TreeNodeType.SAMPLE:
                    if ( targetTag.NodeType != TreeNodeType.POINT )
                        return;
                    res = MessageBox.Show( Msg, "", MessageBoxButtons.OKCancel );
                    if ( res != DialogResult.OK )
                        return;
                    SqlTxt = "UPDATE Sample SET OwnerKey = " + TargetKey.ToString() + " WHERE RecKey = " + SourceKey.ToString();
                    break;
                default: 
                    return;
            }
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = gblInfo.gDB;
            cmd.CommandText = SqlTxt;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch ( Exception err )
            {
                MessageBox.Show( "Move failed.\n" + err.Message );
                return;
            }
            // Only the source node is removed from the tree; the target's children are not rebuilt
            // here, so the moved record appears under the target when that node's children are
            // next loaded by owner key.
            sourceNode.Remove();
        }
    }
}
