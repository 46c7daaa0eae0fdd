/*
 * Settings page that shows global configuration from gblInfo in tabbed controls and writes each
 * user edit straight back to gblInfo, setting gblInfo.SetupInfoChange to mark the settings as
 * changed. UpdateTabs fills only the tab being shown. While it runs, gInUpdateTabs makes the
 * change handlers return early, so loading values does not count as an edit. The first UpdateTabs
 * after Load runs Start once: it adds the sheet-label presets, removes the Users and Com Ports
 * tabs when those features are off, probes the COM ports and fills the serial-port grid. The
 * serial grid maps each port row to a device from gSerialDevs and keeps gblInfo.Port and
 * gblInfo.PortSettings in step, moving a device rather than duplicating it. The remaining tabs
 * manage users, databases, their mapping and reference oils through parameterized OleDb commands
 * on gblInfo.gDB, reloading each list after a change.
 */
using System;
using System.IO.Ports;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Drawing;
using System.Data.OleDb;
using Microsoft.SqlServer.Management.Smo;
using Util;

namespace OilLabData
{
    public partial class ucSetup : UserControl
    {
        /// <summary>
        /// Indices of the tab pages in tabControl, in the order they are added, from Report -
        /// Global (0) to Users (9). UpdateTabs switches on these values, so each one holds only
        /// while no page before it has been removed. Start removes pages 9 and 8 from the end,
        /// which leaves indices 0 to 7 unchanged.
        /// </summary>
        private const int T_REPORT = 0;
        private const int T_REPORTDB = 1;
        private const int T_SYSTEM = 2;
        private const int T_SQL = 3;
        private const int T_SEVERITY = 4;
        private const int T_LABEL = 5;
        private const int T_MISC = 6;
        private const int T_REFS = 7;
        private const int T_SERIAL = 8;
        private const int T_USERS = 9;

        /// <summary>
        /// A single double-quote character, used as the inch mark after label dimensions. For
        /// example, 2.75 is shown as 2.75" and the mark is stripped again by tbLabel0_Leave.
        /// </summary>
        private const string QT = "\"";

        /// <summary>
        /// Column indices of the fgSerial grid. BAUD, PARITY, DBITS, SBITS and FLOW follow the
        /// order of the comma-separated fields in a port settings string such as "9600,N,8,1,0",
        /// which SerialGridLoad splits and fgSerial_AfterEdit rebuilds. COL_DEVID is a zero-width
        /// column holding the device ID, and COL_PSTAT shows whether the port could be opened.
        /// </summary>
        const int COL_PORT = 0;
        const int COL_DEVICE = 1;
        const int COL_BAUD = 2;
        const int COL_PARITY = 3;
        const int COL_DBITS = 4;
        const int COL_SBITS = 5;
        const int COL_FLOW = 6;
        const int COL_PSTAT = 7;
        const int COL_DEVID = 8;
        /// <summary>
        /// Column widths of the serial grid.
        /// </summary>
        private const int W_NARROW = 80;
        private const int W_MEDIUM = 100;

        /// <summary>
        /// Placeholder shown in the settings cells of ports with no device. It is also the default
        /// settings value of the "None" device entry.
        /// </summary>
        private const string gStrNA = "N/A";

        /// <summary>
        /// Separator between entries of the pick lists that fgSerial_BeforeEdit builds for the
        /// grid's combo editor.
        /// </summary>
        const string ovPipe = "|";

        /// <summary>
        /// One selectable serial device: its numeric ID as stored in gblInfo.Port, the default
        /// settings string applied when it is first put on a port, and the text shown in the Device
        /// column. fgSerial_AfterEdit matches that text to find the ID again.
        /// </summary>
        public struct SerialParms_type
        {
            public int devID;
            public string DefSettings;
            public int FineFor5x00;
            public string desc;
        }

        /// <summary>
        /// Per COM number, whether CheckComPorts could open that port. Index i stands for COMi and
        /// equals the grid row, so index 0 is never set true and the header row never passes the
        /// edit check.
        /// </summary>
        private bool[] gValidPort = new bool[gblInfo.CFG_MAXPCPORT];
        /// <summary>
        /// Flow-control choices. A port's settings string stores the position in this array (0 to
        /// 3), not the text. The trailing spaces are part of each entry, so cell text must match
        /// them exactly; for example, "Hardware  " maps to 2.
        /// </summary>
        private string[] gHandshakeText = new string[] { "None  ", "Software  ", "Hardware  ", "Both  " };
        /// <summary>
        /// Set by ucSetup_Load and cleared at the end of Start, so the first UpdateTabs call runs
        /// Start exactly once.
        /// </summary>
        private bool gStartup;
        /// <summary>
        /// True while UpdateTabs copies gblInfo into the controls. Every change handler that checks
        /// it returns early, so loading values neither writes back nor flags the settings as
        /// changed.
        /// </summary>
        private bool gInUpdateTabs;
        /// <summary>
        /// Number of entries in gSerialDevs. The loops over the device table use it as their bound,
        /// so it must equal the array length.
        /// </summary>
        private int gNumSerialDevs;
        private SerialParms_type[] gSerialDevs;

        /// <summary>
        /// Builds the device table used by the serial grid. InitializeComponent runs first so all
        /// controls exist before Load and the first UpdateTabs.
        /// </summary>
        public ucSetup()
        {
            InitializeComponent();

            // Two devices are offered. ID 0 is "None" with N/A settings. ID 9 is the barcode
            // reader at 9600 baud, no parity, 8 data bits, 1 stop bit and flow index 0 ("None  ").
            gNumSerialDevs = 2;
            gSerialDevs = new SerialParms_type[gNumSerialDevs];
            gSerialDevs[0].devID = 0;
            gSerialDevs[0].desc = "None";
            gSerialDevs[0].DefSettings = gStrNA;

            gSerialDevs[1].devID = 9;
            gSerialDevs[1].desc = "Serial Barcode Reader";
            gSerialDevs[1].DefSettings = "9600,N,8,1,0";
        }
        #region End Dispose Stuff

        /// <summary>
        /// One-time setup, run from UpdateTabs while gStartup is set. It fills the label preset
        /// list and drops tabs for features that are off. It probes the ports before loading the
        /// grid because SerialGridLoad styles each row from gValidPort.
        /// </summary>
        private void Start()
        {
            // The two presets are added in this order so that combo index 0 and 1 match the cases
            // in cBoxLabel_SelectedIndexChanged.
            cBoxLabel.Items.Add(Utilities.ReplaceTokens("(2$ x 4$) 10/Sheet - Avery 5163, 5263, 5963", QT + ovPipe + QT));
            cBoxLabel.Items.Add(Utilities.ReplaceTokens("(2$ x 2.75$) 15/Sheet - Avery 6490", QT + ovPipe + QT));

            // Users (9) is removed before Com Ports (8). Removing 8 first would shift Users down
            // to index 8, and RemoveAt(9) would then point past the last page.
            if (!gblInfo.cbHasDBLevel)
            {
                tabControl.TabPages.RemoveAt(T_USERS);
            }
            if (!gblInfo.cbBcodeReader)
            {
                // If the Users page is still present after this removal, it now sits at index
                // T_SERIAL, which UpdateTabs handles in its T_SERIAL case.
                tabControl.TabPages.RemoveAt(T_SERIAL);
            }

            CheckComPorts();
            SerialGridLoad();
            // Cleared only after the grid is loaded, so later UpdateTabs calls skip Start.
            gStartup = false;
        }
        #endregion

        /// <summary>
        /// Handles both TabIndexChanged and SelectedIndexChanged of tabControl, refreshing the page
        /// that has just been selected.
        /// </summary>
        private void tabControl_TabIndexChanged(object sender, EventArgs e)
        {
            UpdateTabs(tabControl.SelectedIndex);
        }
        /// <summary>
        /// Copies the stored settings for one tab into its controls; NewTab of -1 means the
        /// currently selected page. Only the chosen tab is refreshed, so other tabs keep whatever
        /// they showed when last selected. The method is public, so callers outside this control
        /// can refresh the current page.
        /// </summary>
        public void UpdateTabs(int NewTab)
        {
            int SelectedTab;
            // Set before any control is touched, so each TextChanged or CheckedChanged handler
            // fired by the assignments below returns without writing back.
            gInUpdateTabs = true;
            // Start runs inside the guard, so its changes to cBoxLabel and the grid also count as
            // loading.
            if (gStartup)
            {
                Start();
            }
            if (NewTab == -1)
            {
                SelectedTab = tabControl.SelectedIndex;
            }
            else
            {
                SelectedTab = NewTab;
            }
            switch (SelectedTab)
            {
                // RepLabel entries 0 to 6 are the global report fields: 0 company name, 1 and 2
                // address, 3 telephone, 4 e-mail, 5 logo path, 6 footer. Entries 7 to 13 hold the
                // DB-specific copies in the same order, so 12 is the DB logo path.
                case T_REPORT:

                    tbReport0.Text = gblInfo.RepLabel[0];
                    tbReport1.Text = gblInfo.RepLabel[1];
                    tbReport2.Text = gblInfo.RepLabel[2];
                    tbReport3.Text = gblInfo.RepLabel[3];
                    tbReport4.Text = gblInfo.RepLabel[4];
                    tbReport5.Text = gblInfo.RepLabel[5];
                    tbReport6.Text = gblInfo.RepLabel[6];
                    // Large Logo appears only on the global report page; the DB page has no
                    // matching box.
                    cbLargeLogo.Checked = gblInfo.cbLargeLogo;
                    break;
                case T_REPORTDB:

                    tbReport7.Text = gblInfo.RepLabel[7];
                    tbReport8.Text = gblInfo.RepLabel[8];
                    tbReport9.Text = gblInfo.RepLabel[9];
                    tbReport10.Text = gblInfo.RepLabel[10];
                    tbReport11.Text = gblInfo.RepLabel[11];
                    tbReport12.Text = gblInfo.RepLabel[12];
                    tbReport13.Text = gblInfo.RepLabel[13];
                    break;
                // All Samples has no stored flag. Checking rbLast or rbSinceDate here unchecks it
                // through the shared group box. Its own handler still runs because it has no
                // gInUpdateTabs check.
                case T_SYSTEM:
                    cb3Color.Checked = gblInfo.cb3Color;
                    rbLast.Checked = gblInfo.rbLastXSamples;
                    tbLastCount.Text = gblInfo.LastXSamples.ToString();
                    rbSinceDate.Checked = gblInfo.rbSinceDate;
                    tbSinceDate.Text = gblInfo.SinceDate;
                    cbTrendAlarm.Checked = gblInfo.cbPlotAlarm;
                    break;
                // rbModeSQL is set to the opposite of Windows mode here, because gblInfo keeps
                // only rbModeWindows and the SQL button has no handler of its own.
                case T_SQL:
                    cbSQLServer.Checked = gblInfo.cbSQLServer;
                    tbUserName.Text = gblInfo.UserName;
                    tbPassWord.Text = gblInfo.PassWord;
                    rbModeWindows.Checked = gblInfo.rbModeWindows;
                    rbModeSQL.Checked = !rbModeWindows.Checked;
                    break;
                // gSevDesc[4] goes to tbSevText4 in the top row of the group box, and gSevDesc[0]
                // to tbSevText0 in the bottom row.
                case T_SEVERITY:
                    cbShowSev.Checked = gblInfo.cbDispSev;
                    tbSevText0.Text = gblInfo.gSevDesc[0];
                    tbSevText1.Text = gblInfo.gSevDesc[1];
                    tbSevText2.Text = gblInfo.gSevDesc[2];
                    tbSevText3.Text = gblInfo.gSevDesc[3];
                    tbSevText4.Text = gblInfo.gSevDesc[4];
                    break;
                case T_LABEL:
                    cbBarcode0.Checked = gblInfo.cbBarcode[0];
                    cbBarcode1.Checked = gblInfo.cbBarcode[1];
                    cbBarcode2.Checked = gblInfo.cbBarcode[2];
                    cbBarcode3.Checked = gblInfo.cbBarcode[3];
                    cbBarcode4.Checked = gblInfo.cbBarcode[4];
                    cbBarcode5.Checked = gblInfo.cbBarcode[5];
                    cbBarcode6.Checked = gblInfo.cbBarcode[6];
                    cbBarcode7.Checked = gblInfo.cbBarcode[7];
                    cbBarcode8.Checked = gblInfo.cbBarcode[8];
                    cbBarcode9.Checked = gblInfo.cbBarcode[9];
                    cbBarcode10.Checked = gblInfo.cbBarcode[10];
                    cbBarcode11.Checked = gblInfo.cbBarcode[11];

                    // Label entries 0 to 5 are dimensions stored as hundredths of an inch and
                    // shown in inches with an inch mark. Entries 6 and 7 are the counts across and
                    // down and are shown unchanged. Stored values must lie within the up-downs'
                    // range of 0 to 500.
                    tbCustID.Text = gblInfo.CustID;
                    udLabel0.Value = System.Convert.ToInt32(gblInfo.OilLabel[0]);
                    // Value is a decimal, so the division keeps the fraction. For example, "275"
                    // gives 2.75 and is shown as 2.75", not 2.
                    tbLabel0.Text = System.Convert.ToString(udLabel0.Value / 100) + QT;
                    udLabel1.Value = System.Convert.ToInt32(gblInfo.OilLabel[1]);
                    tbLabel1.Text = System.Convert.ToString(udLabel1.Value / 100) + QT;
                    udLabel2.Value = System.Convert.ToInt32(gblInfo.OilLabel[2]);
                    tbLabel2.Text = System.Convert.ToString(udLabel2.Value / 100) + QT;
                    udLabel3.Value = System.Convert.ToInt32(gblInfo.OilLabel[3]);
                    tbLabel3.Text = System.Convert.ToString(udLabel3.Value / 100) + QT;
                    udLabel4.Value = System.Convert.ToInt32(gblInfo.OilLabel[4]);
                    tbLabel4.Text = System.Convert.ToString(udLabel4.Value / 100) + QT;
                    udLabel5.Value = System.Convert.ToInt32(gblInfo.OilLabel[5]);
                    tbLabel5.Text = System.Convert.ToString(udLabel5.Value / 100) + QT;
                    udLabel6.Value = System.Convert.ToInt32(gblInfo.OilLabel[6]);
                    tbLabel6.Text = System.Convert.ToString(udLabel6.Value);
                    udLabel7.Value = System.Convert.ToInt32(gblInfo.OilLabel[7]);
                    tbLabel7.Text = System.Convert.ToString(udLabel7.Value);
                    tbDefPrinter.Text = gblInfo.lblPrinter;
                    break;
                case T_MISC:
                    cbNewISO.Checked = gblInfo.cbNewISO;
                    cbCsiTvector.Checked = gblInfo.cbCsiTvector;
                    // The report-style option is shown only when gblInfo.EnableRMS is set, but its
                    // checked state is loaded either way.
                    cbReportStyle.Visible = gblInfo.EnableRMS;
                    cbReportStyle.Checked = gblInfo.cbReportStyle;
                    cbDisplayUnits.Checked = gblInfo.cbDisplayUnits;
                    cbDisplayRef.Checked = gblInfo.cbDisplayRef;
                    break;
                // With the barcode reader disabled, Start has removed the Com Ports page. Index 8,
                // when it exists, is then the Users page, so this case loads the user and database
                // lists.
                case T_SERIAL:
                    if (!gblInfo.cbBcodeReader)
                    {
                        ListUsers();
                        ListDatabases();
                    }
                    break;
                case T_USERS:
                    ListUsers();
                    ListDatabases();
                    break;
                // Reference oils are reread from the database on every visit to this tab.
                case T_REFS:
                    ListRefs();
                    break;
                default:
                    break;
            }
            // Cleared last so that handlers fired by later user edits write back again.
            gInUpdateTabs = false;
        }

        /// <summary>
        /// Tries to open COM1 up to COM(CFG_MAXPCPORT-1) with the shared CommTest port. A port
        /// whose Open throws, for example because it is missing or in use, is marked unavailable. A
        /// port that opens is closed again at once. COM0 is never probed.
        /// </summary>
        private void CheckComPorts()
        {
            for (int i = 1; i < gblInfo.CFG_MAXPCPORT; i++)
            {
                CommTest.PortName = "COM" + i.ToString();
                // Assumed valid until Open fails. The catch resets the flag and skips the Close.
                gValidPort[i] = true;
                try
                {
                    CommTest.Open();
                }
                catch (Exception)
                {
                    gValidPort[i] = false;
                    continue;
                }

                if (gValidPort[i])
                {
                    CommTest.Close();
                }
            }
        }
        /// <summary>
        /// Runs before a cell editor opens. It cancels edits on unavailable ports, the header row
        /// and the port-number column. Otherwise it sets the grid's ComboList to the pick list for
        /// the column being edited; for columns without a list, vStr stays null.
        /// </summary>
        private void fgSerial_BeforeEdit(object sender, RowColEventArgs e)
        {
            // gValidPort[0] is never true, so this check already cancels header-row edits; the row
            // check below covers the same case.
            if (!gValidPort[e.Row])
            {
                e.Cancel = true;
                return;
            }
            if ((e.Row == 0) || (e.Col == COL_PORT))
            {
                e.Cancel = true;
                return;
            }
            string vStr = null;
            switch (e.Col)
            {
                case COL_DEVICE:
                    // Builds "None|Serial Barcode Reader" from gSerialDevs, putting a pipe before
                    // every entry but the first.
                    for (int i = 0; i < gNumSerialDevs; i++)
                    {
                        if (vStr != null)
                        {
                            vStr += ovPipe;
                        }
                        vStr += gSerialDevs[i].desc;
                    }
                    break;
                case COL_BAUD:
                    vStr = "110|300|600|1200|2400|4800|9600|14400|19200|28800|38400|57600|115200|230400";
                    break;
                case COL_DBITS:
                    vStr = "4|5|6|7|8";
                    break;
                // The parity letters are even, none, odd, space and mark, the same letters that
                // are stored in the settings string.
                case COL_PARITY:
                    vStr = "E|N|O|S|M";
                    break;
                case COL_SBITS:
                    vStr = "1|1.5|2";
                    break;
                case COL_FLOW:
                    // The flow list keeps the trailing spaces of gHandshakeText, so the chosen
                    // text matches an entry exactly in fgSerial_AfterEdit.
                    for (int i = 0; i < gHandshakeText.Length; i++)
                    {
                        if (vStr != null)
                        {
                            vStr += ovPipe;
                        }
                        vStr += gHandshakeText[i];
                    }
                    break;
                default:
                    break;
            }
            // The list is assigned on every BeforeEdit, so each column gets its own drop-down and
            // columns without a list get none.
            fgSerial.ComboList = vStr;
        }

        /// <summary>
        /// Runs after a cell edit is committed. A Device edit assigns or moves a device through
        /// UpdatePorts. An edit in any other column rebuilds that row's settings string from the
        /// five settings cells and stores it in gblInfo.PortSettings, indexed by the row, which is
        /// the COM number.
        /// </summary>
        private void fgSerial_AfterEdit(object sender, RowColEventArgs e)
        {
            int DevID = 0;
            int iFlow;

            if (e.Col == COL_DEVICE) // device selection
            {
                // Finds the device whose description matches the chosen text. If none matches,
                // DevID stays 0, the "None" entry.
                for (int i = 0; i < gNumSerialDevs; i++)
                {
                    if (fgSerial[e.Row, COL_DEVICE].ToString() == gSerialDevs[i].desc)
                    {
                        DevID = gSerialDevs[i].devID;
                        break;
                    }

                }
                // UpdatePorts reloads the whole grid, so both the edited row and any port the
                // device left are redrawn.
                UpdatePorts(DevID, e.Row);
            }
            else  // updating serial settings
            {
                // The flow text is turned back into its index; for example, "Software  " gives 1.
                // Text that matches no entry falls back to 0.
                iFlow = 0;
                for (int i = 0; i < gHandshakeText.Length; i++)
                {
                    if (fgSerial[e.Row, COL_FLOW].ToString() == gHandshakeText[i])
                    {
                        iFlow = i;
                        break;
                    }
                }
                // For example, cells 9600, N, 8, 1 and "None  " give "9600,N,8,1,0", the same
                // layout that SerialGridLoad splits.
                gblInfo.PortSettings[e.Row] = fgSerial[e.Row, COL_BAUD].ToString() + "," +
                                                fgSerial[e.Row, COL_PARITY].ToString() + "," +
                                                fgSerial[e.Row, COL_DBITS].ToString() + "," +
                                                fgSerial[e.Row, COL_SBITS].ToString() + "," +
                                                iFlow.ToString();
                gblInfo.SetupInfoChange = true;
            }
        }

        /// <summary>
        /// Rebuilds the whole serial grid from gblInfo.Port, gblInfo.PortSettings and gValidPort,
        /// and is called again after every device change. Redraw is off during the rebuild so the
        /// grid repaints once at the end.
        /// </summary>
        private void SerialGridLoad()
        {
            int devID;
            string[] Settings;
            int iWidth = 0;
            string vStr = ",";
            char[] splitChar = vStr.ToCharArray();

            fgSerial.Redraw = false;
            fgSerial.Cols.Count = 9;
            fgSerial.Cols[COL_DEVID].Width = 0;  // hides the device ID
            fgSerial.Cols[COL_PORT].Width = W_NARROW;
            fgSerial.Cols[COL_DEVICE].Width = 130;
            fgSerial.Cols[COL_BAUD].Width = 85;
            fgSerial.Cols[COL_DBITS].Width = W_NARROW;
            fgSerial.Cols[COL_PARITY].Width = W_NARROW;
            fgSerial.Cols[COL_SBITS].Width = W_NARROW;
            fgSerial.Cols[COL_FLOW].Width = 85;
            fgSerial.Cols[COL_PSTAT].Width = W_MEDIUM;

            fgSerial.SetData(0, COL_PORT, "COMM");
            fgSerial.SetData(0, COL_DEVICE, "Device ");
            fgSerial.SetData(0, COL_BAUD, "Baud ");
            fgSerial.SetData(0, COL_PARITY, "Parity");
            fgSerial.SetData(0, COL_DBITS, "Data Bits");
            fgSerial.SetData(0, COL_SBITS, "Stop Bits");
            fgSerial.SetData(0, COL_FLOW, "Flow Control");
            fgSerial.SetData(0, COL_PSTAT, "Port Status ");
            fgSerial.Cols[COL_PORT].TextAlign = TextAlignEnum.CenterCenter;
            // Columns 1 to 7 are left aligned. The last column, COL_DEVID, is skipped because it
            // is hidden.
            for (int iCol = 1; iCol < (fgSerial.Cols.Count - 1); iCol++)
            {
                fgSerial.Cols[iCol].TextAlign = TextAlignEnum.LeftCenter;
            }

            // Rows 1 to 8 first get the "None" defaults: device ID -1 and N/A in columns 2 to 6,
            // which are the five settings columns.
            for (int iRow = 1; iRow <= 8; iRow++)
            {
                // Column 0 shows the row number, which is also the COM port number.
                fgSerial.SetData(iRow, COL_PORT, iRow);
                fgSerial.SetData(iRow, COL_DEVICE, "None");
                fgSerial.SetData(iRow, COL_DEVID, -1);
                for (int i = 2; i <= 6; i++)
                {
                    fgSerial.SetData(iRow, i, gStrNA);
                }
            }
            // Each port holding a positive device ID then gets that device's description, ID and
            // settings. A port holding 0 or -1 keeps the None defaults, so the "N/A" settings of
            // the None device are never split here.
            for (int iPortRow = 1; iPortRow < gblInfo.CFG_MAXPCPORT; iPortRow++)
            {
                if (gblInfo.Port[iPortRow] > 0)
                {
                    devID = gblInfo.Port[iPortRow];
                    for (int i = 0; i < gNumSerialDevs; i++)
                    {
                        if (gSerialDevs[i].devID == devID)
                        {
                            fgSerial.SetData(iPortRow, COL_DEVICE, gSerialDevs[i].desc);
                            fgSerial.SetData(iPortRow, COL_DEVID, gSerialDevs[i].devID);
                            // An empty settings string is replaced by the device's defaults and
                            // written back to gblInfo, so loading the grid also fills in the
                            // stored value.
                            if (gblInfo.PortSettings[iPortRow] == "")
                            {
                                gblInfo.PortSettings[iPortRow] = gSerialDevs[i].DefSettings;
                            }
                            // The fields are baud, parity, data bits, stop bits and flow index.
                            // The string must have all five fields, and the flow index must be 0
                            // to 3 to index gHandshakeText.
                            Settings = gblInfo.PortSettings[iPortRow].Split(splitChar);
                            fgSerial.SetData(iPortRow, COL_BAUD, Settings[0]);
                            fgSerial.SetData(iPortRow, COL_PARITY, Settings[1]);
                            fgSerial.SetData(iPortRow, COL_DBITS, Settings[2]);
                            fgSerial.SetData(iPortRow, COL_SBITS, Settings[3]);
                            int iFlow = System.Convert.ToInt32(Settings[4]);
                            fgSerial.SetData(iPortRow, COL_FLOW, gHandshakeText[iFlow]);
                        }
                    }
                }
                // The status text comes from the CheckComPorts probe made once in Start, not from
                // a fresh check.
                if (gValidPort[iPortRow] == false)
                {
                    fgSerial.SetData(iPortRow, COL_PSTAT, "Unavailable ");
                }
                else
                {
                    fgSerial.SetData(iPortRow, COL_PSTAT, "Available   ");
                }

                // Cells of an unavailable port take the grid's fixed style so they look like
                // header cells; an available port gets the normal style back.
                for (int iCol = 1; iCol < 8; iCol++)
                {
                    if (gValidPort[iPortRow] == false)
                    {
                        fgSerial.SetCellStyle(iPortRow, iCol, fgSerial.Styles.Fixed);
                    }
                    else
                    {
                        fgSerial.SetCellStyle(iPortRow, iCol, "");
                    }
                }
            }

            // The grid is sized to the sum of its column widths: 80+130+85+80+80+80+85+100+0 = 720
            // with the widths set above.
            for (int i = 0; i < fgSerial.Cols.Count; i++)
            {
                iWidth += fgSerial.Cols[i].Width;
            }

            fgSerial.Width = iWidth;
            fgSerial.Row = 0;
            fgSerial.Col = 0;
            fgSerial.Redraw = true;
        }
        /// <summary>
        /// Puts DeviceID on grid row Port. If some port already holds that device, the device and
        /// its settings are moved: the old port is cleared to -1 and null, and the new port takes
        /// both. Otherwise the port gets the device with its default settings. Either way the grid
        /// is reloaded. Example: the barcode reader (9) on COM2, chosen on row 4, leaves Port[2] =
        /// -1 and Port[4] = 9 with COM2's settings.
        /// </summary>
        private void UpdatePorts(int DeviceID, int Port)
        {
            bool Found = false;
            int DelDevID;
            string DelDevSettings;

            // Unlike the other port loops, this search starts at index 0.
            for (int i = 0; i < gblInfo.CFG_MAXPCPORT; i++)
            {
                if (gblInfo.Port[i] == DeviceID)
                {
                    Found = true;
                    DelDevID = gblInfo.Port[i];
                    DelDevSettings = gblInfo.PortSettings[i];
                    // The old slot is cleared before the new one is written. When Port is that
                    // same slot, the device therefore ends up kept there rather than cleared.
                    gblInfo.Port[i] = -1;
                    gblInfo.PortSettings[i] = null;
                    gblInfo.Port[Port] = DelDevID;
                    gblInfo.PortSettings[Port] = DelDevSettings;
                    break;
                }
            }
            if (!Found)
            {
                gblInfo.Port[Port] = DeviceID;
                for (int i = 0; i < gNumSerialDevs; i++)
                {
                    if (gSerialDevs[i].devID == DeviceID)
                    {
                        gblInfo.PortSettings[Port] = gSerialDevs[i].DefSettings;
                        break;
                    }
                }
            }
            SerialGridLoad();
            gblInfo.SetupInfoChange = true;
        }

        #region Labels
        /// <summary>
        /// Each report-field handler stores its box's text under the RepLabel index listed in
        /// UpdateTabs and flags the settings as changed, unless UpdateTabs is loading values.
        /// </summary>
        private void tbReport0_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[0] = tbReport0.Text;
        }
        private void tbReport1_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[1] = tbReport1.Text;
        }
        private void tbReport2_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[2] = tbReport2.Text;
        }
        private void tbReport3_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[3] = tbReport3.Text;
        }
        private void tbReport4_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[4] = tbReport4.Text;
        }
        private void tbReport5_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[5] = tbReport5.Text;
        }
        private void tbReport6_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[6] = tbReport6.Text;
        }
        /// <summary>
        /// Lets the user pick the global logo image. Assigning tbReport5.Text runs
        /// tbReport5_TextChanged, which stores the same path, so RepLabel[5] is written twice with
        /// one value.
        /// </summary>
        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            // Cleared so the dialog does not open with the previously chosen file name.
            openFileDialog.FileName = "";
            openFileDialog.Title = "Select Report Logo";
            openFileDialog.Filter = "JPEG image (*.jpg)|*.jpg|Bitmap image (*.bmp)|*.bmp|All Files (*.*)|*.*";
            // FilterIndex is 1-based, so the JPEG filter is preselected.
            openFileDialog.FilterIndex = 1;
            openFileDialog.InitialDirectory = gblInfo.gDataDirectory;
            openFileDialog.CheckFileExists = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tbReport5.Text = openFileDialog.FileName;
                gblInfo.RepLabel[5] = openFileDialog.FileName;
                gblInfo.SetupInfoChange = true;
            }

        }
        private void tbReport7_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[7] = tbReport7.Text;
        }
        private void tbReport8_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[8] = tbReport8.Text;
        }
        private void tbReport9_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[9] = tbReport9.Text;
        }
        private void tbReport10_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[10] = tbReport10.Text;
        }
        private void tbReport11_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[11] = tbReport11.Text;
        }
        private void tbReport12_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[12] = tbReport12.Text;
        }
        private void tbReport13_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SetupInfoChange = true;
            gblInfo.RepLabel[13] = tbReport13.Text;
        }
        /// <summary>
        /// Same as cmdBrowseFile_Click, but for the DB-specific logo, which is RepLabel[12] shown
        /// in tbReport12.
        /// </summary>
        private void cmdBrowseFile_ClickDB(object sender, EventArgs e)
        {
            openFileDialog.FileName = "";
            openFileDialog.Title = "Select Report Logo";
            openFileDialog.Filter = "JPEG image (*.jpg)|*.jpg|Bitmap image (*.bmp)|*.bmp|All Files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.InitialDirectory = gblInfo.gDataDirectory;
            openFileDialog.CheckFileExists = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tbReport12.Text = openFileDialog.FileName;
                gblInfo.RepLabel[12] = openFileDialog.FileName;
                gblInfo.SetupInfoChange = true;
            }

        }
        #endregion

        #region system tab
        /// <summary>
        /// Keeps gblInfo.LastXSamples an integer. Text that does not parse, such as "1a", is
        /// replaced by the last stored count; that replacement fires this handler again, and the
        /// second pass parses. SetupInfoChange is set on both paths.
        /// </summary>
        private void tbLastCount_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            try
            {
                gblInfo.LastXSamples = System.Convert.ToInt32(tbLastCount.Text);
            }
            catch
            {
                tbLastCount.Text = gblInfo.LastXSamples.ToString();
            }
            gblInfo.SetupInfoChange = true;
        }
        private void cb3Color_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cb3Color = cb3Color.Checked;
            gblInfo.SetupInfoChange = true;
        }
        /// <summary>
        /// Has no gInUpdateTabs check, so it also runs when UpdateTabs checks rbLast or
        /// rbSinceDate, and it always requests a trend reread. Choosing All Samples is recorded by
        /// the other two radio handlers, which fire with Checked false and clear their flags.
        /// </summary>
        private void rbAllSamples_CheckedChanged(object sender, EventArgs e)
        {
            gblInfo.ReReadTrend = true;
        }
        /// <summary>
        /// Changing the sample range flags both a setup change and ReReadTrend, so the trend data
        /// is reread.
        /// </summary>
        private void rbLast_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.rbLastXSamples = rbLast.Checked;
            gblInfo.SetupInfoChange = true;
            gblInfo.ReReadTrend = true;
        }
        private void rbSinceDate_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.rbSinceDate = rbSinceDate.Checked;
            gblInfo.SetupInfoChange = true;
            gblInfo.ReReadTrend = true;
        }
        /// <summary>
        /// Opens the calendar dialog. On OK, the date goes into tbSinceDate as a short date in the
        /// current culture, and tbSinceDate_TextChanged stores it.
        /// </summary>
        private void picStart_Click(object sender, EventArgs e)
        {
            OilLabData.frmCalendar Calendar = new frmCalendar();
            Calendar.ShowDialog();
            if (Calendar.OkCancel)
            {
                tbSinceDate.Text = Calendar.CalDate.ToShortDateString();
            }
        }
        /// <summary>
        /// SinceDate is stored exactly as typed; nothing here checks that it is a date.
        /// </summary>
        private void tbSinceDate_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.SinceDate = tbSinceDate.Text;
            gblInfo.SetupInfoChange = true;
        }
        #endregion

        /// <summary>
        /// Stores the choice. Only switching SQL Server on shows the setup notes.
        /// </summary>
        private void cbSQLServer_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbSQLServer = cbSQLServer.Checked;
            gblInfo.SetupInfoChange = true;
            if (cbSQLServer.Checked)
            {
                MessageBox.Show("You have decided to use an SQL Server Database instead of the default Access database.  Access is adequate for individual users.  SQL Server is a better choice for multiple users.  You must have SQL Server or SQL Server Express installed on your network and the Server must be configured to permit access from this PC.  Please contact your Information Systems department for proper configuration.", "SQL Server Notes:");
            }
        }

        /// <summary>
        /// Sets gStartup so the first UpdateTabs call runs Start, and sizes each list's single
        /// column to the list width minus 22 pixels. The server name is loaded here, outside
        /// UpdateTabs, with gInUpdateTabs false. When the text actually changes, the assignment
        /// runs ServerNamesComboBox_TextChanged, which writes the same name back and sets
        /// SetupInfoChange.
        /// </summary>
        private void ucSetup_Load(object sender, EventArgs e)
        {
            gStartup = true;
            ServerNamesComboBox.Text = gblInfo.ServerName;
            lvUsers.Columns[0].Width = lvUsers.Width - 22;
            lvDatabases.Columns[0].Width = lvDatabases.Width - 22;
            lvUserDBs.Columns[0].Width = lvUserDBs.Width - 22;
        }

        private void ServerNamesComboBox_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.ServerName = ServerNamesComboBox.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void tbUserName_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.UserName = tbUserName.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            // The password is copied into gblInfo as typed; the text box only masks it on screen
            // with '*'.
            gblInfo.PassWord = tbPassWord.Text;
            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// Fills the server list each time it drops down by asking SMO for the SQL Server instances
        /// it can find; false means the search is not limited to local instances. Only the Name
        /// column of each result row is used, and the wait cursor covers the search.
        /// </summary>
        private void ServerNamesComboBox_DropDown(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Old entries are cleared first so repeated drop-downs do not pile up duplicates.
            ServerNamesComboBox.Items.Clear();
            DataTable tables = SmoApplication.EnumAvailableSqlServers(false);
            if (tables.Rows.Count > 0)
            {
                foreach (DataRow dr in tables.Rows)
                {
                    string serverName = dr["Name"].ToString();
                    ServerNamesComboBox.Items.Add(serverName);
                }
            }
            Cursor = Cursors.Default;
        }

        #region tab 4

        /// <summary>
        /// Each severity box writes its own gSevDesc slot as the user types; loading by UpdateTabs
        /// is skipped by the guard.
        /// </summary>
        private void tbSevText4_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.gSevDesc[4] = tbSevText4.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void tbSevText3_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.gSevDesc[3] = tbSevText3.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void tbSevText2_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.gSevDesc[2] = tbSevText2.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void tbSevText1_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.gSevDesc[1] = tbSevText1.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void tbSevText0_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.gSevDesc[0] = tbSevText0.Text;
            gblInfo.SetupInfoChange = true;
        }

        private void cbShowSev_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbDispSev = cbShowSev.Checked;
            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// Belongs to the Trend page although it sits in this region; it stores the Display Plot
        /// Alarms choice.
        /// </summary>
        private void cbTrendAlarm_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbPlotAlarm = cbTrendAlarm.Checked;
            gblInfo.SetupInfoChange = true;
        }

        #endregion

        #region tab 5

        /// <summary>
        /// Shared by all twelve label-field check boxes. The index is the part of the control name
        /// after the nine characters of "cbBarcode"; for example, "cbBarcode11" gives 11. Renaming
        /// a box changes which gblInfo.cbBarcode slot it writes.
        /// </summary>
        private void cbBarcode0_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            CheckBox chkBox = (CheckBox)sender;
            string name = chkBox.Name;
            int index = System.Convert.ToInt32(name.Substring(9));
            gblInfo.cbBarcode[index] = chkBox.Checked;
            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// tbCustID has a MaxLength of 8, which limits what reaches gblInfo.CustID.
        /// </summary>
        private void tbCustID_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.CustID = tbCustID.Text;
            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// Shared Leave handler for tbLabel0 to tbLabel7, so it runs when focus leaves a box rather
        /// than on each keystroke. The index is the part of the name after the seven characters of
        /// "tbLabel". The inch mark is removed and the matching udLabel control is found by name. A
        /// numeric entry is converted and stored; anything else is replaced by the up-down's
        /// current value.
        /// </summary>
        private void tbLabel0_Leave(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            System.Windows.Forms.TextBox myBox = (System.Windows.Forms.TextBox)sender;
            string myName = myBox.Name;
            int strIndex = System.Convert.ToInt32(myName.Substring(7));
            string tmpStr = myBox.Text;
            tmpStr = tmpStr.Replace(QT, "");

            // GetControl searches child controls recursively because the up-down sits inside
            // groupBox6 on the Labels page, not directly in this control.
            string udLabel = "udLabel" + strIndex.ToString();
            NumericUpDown udBox = new NumericUpDown();
            Control ctrl = new Control();
            // Each top-level control is searched in turn until the name matches. If nothing
            // matches, ctrl is an unnamed Control.
            foreach (Control Ctrl in Controls)
            {
                ctrl = GetControl(udLabel, Ctrl);
                if (ctrl.Name == udLabel)
                {
                    break;
                }
            }
            udBox = (NumericUpDown)ctrl;
            if (Utilities.IsNumeric(tmpStr) == true)
            {
                float Val = System.Convert.ToSingle(tmpStr);
                // Entries 0 to 5 are inches and are stored as hundredths, so 2.75 becomes 275.
                // Entries 6 and 7 are counts and are stored as entered.
                if (strIndex < 6)
                {
                    Val = Val * 100;
                }
                // The setting is a whole number (the Labels tab reads it with ToInt32).
                Val = (float)Math.Round(Val);
                // The rounding above absorbs float error, for example 0.15 * 100 landing just off
                // 15. Exact halves round to even, so a count typed as 2.5 becomes 2. udBox only
                // accepts 0 to 500, which for dimensions means up to 5.00 inches.
                udBox.Value = System.Convert.ToDecimal(Val);
                gblInfo.OilLabel[strIndex] = Val.ToString();
            }
            else
            {
                // Non-numeric text is replaced by the up-down value in display form; for example,
                // udLabel2 at 220 shows 2.2". gblInfo keeps its old value, although
                // SetupInfoChange is still set below.
                if (strIndex < 6)
                {
                    myBox.Text = System.Convert.ToString(udBox.Value / 100) + QT;
                }
                else
                {
                    myBox.Text = System.Convert.ToString(udBox.Value);
                }
            }

            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// Depth-first search of CurCtrl's children for a control with the given name. When nothing
        /// matches it returns a new unnamed Control instead of null, so callers test the returned
        /// Name.
        /// </summary>
        private System.Windows.Forms.Control GetControl(string name, System.Windows.Forms.Control CurCtrl)
        {
            System.Windows.Forms.Control ctrl = new System.Windows.Forms.Control();
            foreach (Control Ctrl in CurCtrl.Controls)
            {
                if (Ctrl.Name == name)
                {
                    return Ctrl;
                }
                if (Ctrl.HasChildren)
                {
                    ctrl = GetControl(name, Ctrl);
                    if (ctrl.Name == name)
                    {
                        return ctrl;
                    }
                }
            }
            return ctrl;
        }

        /// <summary>
        /// Applies a sheet preset to all eight label settings at once, setting the up-down, the
        /// text box and gblInfo.OilLabel together, with dimensions in hundredths of an inch.
        /// Setting the text boxes here does not fire their Leave handler. Index -1 (no selection)
        /// changes no values but still flags a change.
        /// </summary>
        private void cBoxLabel_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cBox = (ComboBox)sender;
            int index = cBox.SelectedIndex;
            switch (index)
            {
                // First preset, 10 per sheet: labels 4.00 wide by 2.00 high, 2 across by 5 down (2
                // * 5 = 10), 4.60 horizontal and 2.20 vertical pitch, 0.15 top and 0.05 side
                // margin.
                case 0:
                    udLabel0.Value = 15;
                    tbLabel0.Text = "0.15" + QT;
                    gblInfo.OilLabel[0] = "15";
                    udLabel1.Value = 5;
                    tbLabel1.Text = "0.05" + QT;
                    gblInfo.OilLabel[1] = "5";
                    udLabel2.Value = 220;
                    tbLabel2.Text = "2.20" + QT;
                    gblInfo.OilLabel[2] = "220";
                    udLabel3.Value = 200;
                    tbLabel3.Text = "2.00" + QT;
                    gblInfo.OilLabel[3] = "200";
                    udLabel4.Value = 400;
                    tbLabel4.Text = "4.00" + QT;
                    gblInfo.OilLabel[4] = "400";
                    udLabel5.Value = 460;
                    tbLabel5.Text = "4.60" + QT;
                    gblInfo.OilLabel[5] = "460";
                    udLabel6.Value = 2;
                    tbLabel6.Text = "2";
                    gblInfo.OilLabel[6] = "2";
                    udLabel7.Value = 5;
                    tbLabel7.Text = "5";
                    gblInfo.OilLabel[7] = "5";
                    break;
                // Second preset, 15 per sheet: labels 2.75 wide by 2.00 high, 3 across by 5 down
                // (3 * 5 = 15), 2.80 horizontal and 2.00 vertical pitch, 0.70 top and 0.05 side
                // margin.
                case 1:
                    udLabel0.Value = 70;
                    tbLabel0.Text = "0.70" + QT;
                    gblInfo.OilLabel[0] = "70";
                    udLabel1.Value = 5;
                    tbLabel1.Text = "0.05" + QT;
                    gblInfo.OilLabel[1] = "5";
                    udLabel2.Value = 200;
                    tbLabel2.Text = "2.00" + QT;
                    gblInfo.OilLabel[2] = "200";
                    udLabel3.Value = 200;
                    tbLabel3.Text = "2.00" + QT;
                    gblInfo.OilLabel[3] = "200";
                    udLabel4.Value = 275;
                    tbLabel4.Text = "2.75" + QT;
                    gblInfo.OilLabel[4] = "275";
                    udLabel5.Value = 280;
                    tbLabel5.Text = "2.80" + QT;
                    gblInfo.OilLabel[5] = "280";
                    udLabel6.Value = 3;
                    tbLabel6.Text = "3";
                    gblInfo.OilLabel[6] = "3";
                    udLabel7.Value = 5;
                    tbLabel7.Text = "5";
                    gblInfo.OilLabel[7] = "5";
                    break;
                default:
                    break;
            }
            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// Shows the print dialog. On OK, the chosen printer name goes into tbDefPrinter, whose
        /// TextChanged handler stores it in gblInfo.lblPrinter.
        /// </summary>
        private void cmdDefPrinter_Click(object sender, EventArgs e)
        {
            if (printDlg.ShowDialog() == DialogResult.OK)
            {
                tbDefPrinter.Text = printDlg.PrinterSettings.PrinterName.ToString();
            }
        }
        private void tbDefPrinter_TextChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.lblPrinter = tbDefPrinter.Text;
            gblInfo.SetupInfoChange = true;
        }

        #endregion

        /// <summary>
        /// Only the Windows-mode button has a handler. Because both buttons share a group box,
        /// picking SQL mode unchecks this one, and this handler then stores false.
        /// </summary>
        private void rbModeWindows_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.rbModeWindows = rbModeWindows.Checked;
            gblInfo.SetupInfoChange = true;
        }

        private void cbLargeLogo_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbLargeLogo = cbLargeLogo.Checked;
            gblInfo.SetupInfoChange = true;
        }

        /// <summary>
        /// Besides storing the flag, it immediately switches gblInfo by calling UseNewISO or
        /// UseOldISO to match the new state.
        /// </summary>
        private void cbNewISO_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbNewISO = cbNewISO.Checked;
            if (gblInfo.cbNewISO)
            {
                gblInfo.UseNewISO();
            }
            else
            {
                gblInfo.UseOldISO();
            }
            gblInfo.SetupInfoChange = true;
        }

        private void cbCsiTvector_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbCsiTvector = cbCsiTvector.Checked;
            gblInfo.SetupInfoChange = true;
        }

        private void cbReportStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbReportStyle = cbReportStyle.Checked;
            gblInfo.SetupInfoChange = true;
        }

        private void cbDisplayUnits_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbDisplayUnits = cbDisplayUnits.Checked;
            gblInfo.SetupInfoChange = true;
        }

        private void cbDisplayRef_CheckedChanged(object sender, EventArgs e)
        {
            if (gInUpdateTabs)
            {
                return;
            }
            gblInfo.cbDisplayRef = cbDisplayRef.Checked;
            gblInfo.SetupInfoChange = true;
        }

        #region User/DB admin

        /// <summary>
        /// Lists every user description in sorted order; a NULL description is shown as the text
        /// "null".
        /// </summary>
        private void ListUsers()
        {
            string vTemp;

            lvUsers.Items.Clear();
            OleDbCommand vCmd = new OleDbCommand();
            vCmd.Connection = gblInfo.gDB;
            string CmdTxt = "SELECT Description FROM Users ORDER BY Description;";
            vCmd.CommandText = CmdTxt;
            OleDbDataReader vReader = vCmd.ExecuteReader();

            while (vReader.Read())
            {
                if (!vReader.IsDBNull(0))
                {
                    vTemp = vReader.GetString(0);
                }
                else
                {
                    vTemp = "null";
                }
                lvUsers.Items.Add(vTemp);
            }
            // The reader is closed at the end so that later commands on the shared gblInfo.gDB
            // connection are not blocked by an open reader.
            vReader.Close();
        }
        /// <summary>
        /// Same as ListUsers for the Databases table, but with no NULL check, so every Description
        /// must be non-null for GetString.
        /// </summary>
        private void ListDatabases()
        {
            string vTemp;

            lvDatabases.Items.Clear();
            OleDbCommand vCmd = new OleDbCommand();
            vCmd.Connection = gblInfo.gDB;
            string CmdTxt = "SELECT Description FROM Databases ORDER BY Description;";
            vCmd.CommandText = CmdTxt;
            OleDbDataReader vReader = vCmd.ExecuteReader();

            while (vReader.Read())
            {
                vTemp = vReader.GetString(0);
                lvDatabases.Items.Add(vTemp);
            }
            vReader.Close();
        }

        /// <summary>
        /// Prompts for a user name, trims it, ignores an empty name, refuses a duplicate, inserts
        /// the name into Users and reloads the list. OleDb binds ? placeholders by position, so the
        /// parameter names are only labels.
        /// </summary>
        private void cmdAddUser_Click(object sender, EventArgs e)
        {
            string NewName;
            int dRowCount;
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt;

            frmSingleField NewUserDlg = new frmSingleField();
            NewUserDlg.Title = "Enter User Name";
            NewUserDlg.Desc = "Name:";
            NewUserDlg.FieldWidth = 40;
            NewUserDlg.FieldValue = "";
            NewUserDlg.ShowDialog();
            if (NewUserDlg.DialogResult == DialogResult.OK)
            {
                NewName = NewUserDlg.FieldValue.Trim();
                if (NewName == "")
                {
                    return;
                }
                cmd.Connection = gblInfo.gDB;
                CmdTxt = "SELECT COUNT(*) FROM Users WHERE (Users.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 40).Value = NewName;
                // COUNT(*) is read as an int; any count above zero means the name is already
                // taken.
                dRowCount = (int)cmd.ExecuteScalar();
                if (dRowCount > 0)
                {
                    MessageBox.Show("Failed to Add: " + NewName + "\r\nDuplicate Name.");
                    return;
                }
                // The command keeps its parameters between executions, so the count's parameter is
                // cleared before the insert binds its own.
                cmd.Parameters.Clear();
                CmdTxt = "INSERT INTO Users (Description) VALUES (?)";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 40).Value = NewName;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Failed to Add: " + NewName + "\r\n" + exc.Message);
                    return;
                }

                ListUsers();
            }
        }

        /// <summary>
        /// Deletes the selected user after confirmation, then that user's rows in UserDBMap.
        /// </summary>
        private void cmdDeleteUser_Click(object sender, EventArgs e)
        {
            string SelectedUser = "x";
            DialogResult Ans;
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt = "x";
            int UserRecKey = 0;

            if (lvUsers.SelectedItems.Count == 0)
            {
                return;
            }
            ListView.SelectedListViewItemCollection SelectedItems = lvUsers.SelectedItems;
            // MultiSelect is off, so the loop leaves the text of the one selected user.
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedUser = SelectedItem.Text;
            }

            Ans = MessageBox.Show("Are you sure you want to delete " + SelectedUser + "?", "Confirm Delete", MessageBoxButtons.OKCancel);
            if (Ans == DialogResult.OK)
            {
                cmd.Connection = gblInfo.gDB;
                // The user's RecKey is read before the Users row is deleted, because afterwards
                // the description no longer leads to a key for the UserDBMap cleanup.
                CmdTxt = "Select RecKey FROM Users WHERE (Users.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@UserName", OleDbType.VarChar, 40).Value = SelectedUser;
                OleDbDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    UserRecKey = Reader.GetInt32(0);
                }
                Reader.Close();

                CmdTxt = "DELETE FROM Users WHERE (Users.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@UserName", OleDbType.VarChar, 40).Value = SelectedUser;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Unable to Delete: " + SelectedUser + "\r\n" + exc.Message);
                    return;
                }
            }
            // The list is reloaded whether the user confirmed or cancelled; on cancel the method
            // stops right after.
            ListUsers();
            if (Ans != DialogResult.OK)
            {
                return;
            }

            // Mappings are removed by the saved key. lvUserDBs is then cleared because the user
            // whose list it showed is gone.
            cmd.Parameters.Clear();
            CmdTxt = "DELETE FROM UserDBMap WHERE (Users = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@Users", OleDbType.Integer).Value = UserRecKey;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed to remove database from user\r\n" + exc.Message);
                return;
            }

            lvUserDBs.Items.Clear();
        }

        /// <summary>
        /// Removes the selected database from the selected user. Both descriptions are turned into
        /// RecKeys, the matching UserDBMap row is deleted, and lvUserDBs is reloaded for that user.
        /// Only the database selection is checked; the user is whatever lvUsers has selected.
        /// </summary>
        private void cmdRemoveFromUser_Click(object sender, EventArgs e)
        {
            int RecUserKey = 0;
            int RecDBKey = 0;
            string SelectedUserName = "";
            string SelectedDBName = "";
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt = "x";

            if (lvUserDBs.SelectedItems.Count == 0)
            {
                MessageBox.Show("Select a Database to remove.");
                return;
            }

            ListView.SelectedListViewItemCollection SelectedItems = lvUsers.SelectedItems;
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedUserName = SelectedItem.Text;
            }
            cmd.Connection = gblInfo.gDB;
            CmdTxt = "Select RecKey FROM Users WHERE (Users.Description = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@UserName", OleDbType.VarChar, 40).Value = SelectedUserName;
            OleDbDataReader Reader = cmd.ExecuteReader();
            while (Reader.Read())
            {
                RecUserKey = Reader.GetInt32(0);
            }
            Reader.Close();

            SelectedItems = lvUserDBs.SelectedItems;
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedDBName = SelectedItem.Text;
            }
            CmdTxt = "Select RecKey FROM DataBases WHERE (DataBases.Description = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Clear();
            cmd.Parameters.Add("@DataBases", OleDbType.VarChar, 40).Value = SelectedDBName;
            Reader = cmd.ExecuteReader();
            while (Reader.Read())
            {
                RecDBKey = Reader.GetInt32(0);
            }
            Reader.Close();

            cmd.Parameters.Clear();
            // Parameters are added in placeholder order: database key first, then user key.
            CmdTxt = "DELETE FROM UserDBMap WHERE (DataBases = ? AND Users = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@DataBases", OleDbType.Integer).Value = RecDBKey;
            cmd.Parameters.Add("@Users", OleDbType.Integer).Value = RecUserKey;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed to remove database from user\r\n" + exc.Message);
                return;
            }
            ListUserDBs(RecUserKey);
        }

        /// <summary>
        /// Same flow as cmdAddUser_Click, for the DataBases table.
        /// </summary>
        private void cmdAddDatabase_Click(object sender, EventArgs e)
        {
            string NewName;
            int dRowCount;
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt;

            frmSingleField NewDBNameDlg = new frmSingleField();
            NewDBNameDlg.Title = "Enter Database Name";
            NewDBNameDlg.Desc = "Database Name:";
            NewDBNameDlg.FieldWidth = 40;
            NewDBNameDlg.FieldValue = "";
            NewDBNameDlg.ShowDialog();
            if (NewDBNameDlg.DialogResult == DialogResult.OK)
            {
                NewName = NewDBNameDlg.FieldValue.Trim();
                if (NewName == "")
                {
                    return;
                }
                cmd.Connection = gblInfo.gDB;
                CmdTxt = "SELECT COUNT(*) FROM DataBases WHERE (DataBases.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 40).Value = NewName;
                dRowCount = (int)cmd.ExecuteScalar();
                if (dRowCount > 0)
                {
                    MessageBox.Show("Failed to Add: " + NewName + "\r\nDuplicate Name.");
                    return;
                }
                cmd.Parameters.Clear();
                CmdTxt = "INSERT INTO DataBases (Description) VALUES (?)";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 40).Value = NewName;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Failed to Add: " + NewName + "\r\n" + exc.Message);
                    return;
                }
                ListDatabases();
            }
        }

        /// <summary>
        /// Adds the selected database to the selected user's list. Both selections are required.
        /// Their RecKeys are looked up, an existing UserDBMap pair is refused, and a new pair is
        /// inserted before lvUserDBs is reloaded.
        /// </summary>
        private void cmdAddToUser_Click(object sender, EventArgs e)
        {
            int RecUserKey = 0;
            int RecDBKey = 0;
            string SelectedUserName = "";
            string SelectedDBName = "";
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt = "x";

            if (lvDatabases.SelectedItems.Count == 0)
            {
                MessageBox.Show("Select a database.");
                return;
            }
            if (lvUsers.SelectedItems.Count == 0)
            {
                MessageBox.Show("Select a User.");
                return;
            }

            ListView.SelectedListViewItemCollection SelectedItems = lvUsers.SelectedItems;
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedUserName = SelectedItem.Text;
            }
            cmd.Connection = gblInfo.gDB;
            CmdTxt = "Select RecKey FROM Users WHERE (Users.Description = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@UserName", OleDbType.VarChar, 40).Value = SelectedUserName;
            OleDbDataReader Reader = cmd.ExecuteReader();
            while (Reader.Read())
            {
                RecUserKey = Reader.GetInt32(0);
            }
            Reader.Close();

            SelectedItems = lvDatabases.SelectedItems;
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedDBName = SelectedItem.Text;
            }
            CmdTxt = "Select RecKey FROM DataBases WHERE (DataBases.Description = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Clear();
            cmd.Parameters.Add("@DataBases", OleDbType.VarChar, 40).Value = SelectedDBName;
            Reader = cmd.ExecuteReader();
            while (Reader.Read())
            {
                RecDBKey = Reader.GetInt32(0);
            }
            Reader.Close();

            cmd.Parameters.Clear();
            CmdTxt = "SELECT COUNT(*) FROM UserDBMap WHERE (DataBases = ? AND Users = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@DataBases", OleDbType.Integer).Value = RecDBKey;
            cmd.Parameters.Add("@Users", OleDbType.Integer).Value = RecUserKey;
            int dRowCount = (int)cmd.ExecuteScalar();
            // A pair already in UserDBMap is reported and nothing is inserted, so each user and
            // database pair appears at most once through this path.
            if (dRowCount > 0)
            {
                MessageBox.Show("Database is already in this Users list!\r\n");
                return;
            }

            cmd.Parameters.Clear();
            CmdTxt = "INSERT INTO UserDBMap (DataBases, Users) VALUES (?,?)";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@DataBases", OleDbType.Integer).Value = RecDBKey;
            cmd.Parameters.Add("@Users", OleDbType.Integer).Value = RecUserKey;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed to add database to user\r\n" + exc.Message);
                return;
            }
            ListUserDBs(RecUserKey);
        }
        #endregion

        /// <summary>
        /// Keeps the bottom of the user and database lists 35 pixels above the control's bottom;
        /// for example, Height 560 and Top 69 give 456. lvUserDBs keeps its fixed height.
        /// </summary>
        private void ucSetup_Resize(object sender, EventArgs e)
        {
            lvUsers.Height = Height - lvUsers.Top - 35;
            lvDatabases.Height = Height - lvDatabases.Top - 35;
        }

        /// <summary>
        /// Shows the databases mapped to the newly selected user. With MultiSelect off the loop
        /// runs at most once. When the selection is cleared it does not run, and lvUserDBs keeps
        /// its previous contents.
        /// </summary>
        private void lvUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            string SelectedUser = "x";
            int UserRecKey = 0;
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = gblInfo.gDB;

            ListView.SelectedListViewItemCollection SelectedItems = lvUsers.SelectedItems;
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedUser = SelectedItem.Text;

                string CmdTxt = "SELECT RecKey, Description FROM Users WHERE Users.Description = ?;";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 40).Value = SelectedUser;

                OleDbDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    UserRecKey = Reader.GetInt32(0);
                }
                Reader.Close();
                ListUserDBs(UserRecKey);
            }
        }
        /// <summary>
        /// Lists the descriptions of all databases mapped to user key RecKey, through an inner join
        /// of UserDBMap and DataBases; column 3 is DataBases.Description. A read error is reported,
        /// and the list keeps whatever was added before the error.
        /// </summary>
        private void ListUserDBs(int RecKey)
        {
            string DataBaseName;

            lvUserDBs.Items.Clear();
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = gblInfo.gDB;
            string CmdTxt = "SELECT UserDBMap.Users, UserDBMap.DataBases, DataBases.RecKey, DataBases.Description FROM UserDBMap INNER JOIN DataBases ON UserDBMap.DataBases = DataBases.RecKey WHERE (UserDBMap.Users = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@Users", OleDbType.Integer).Value = RecKey;
            try
            {
                OleDbDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    DataBaseName = Reader.GetString(3);
                    lvUserDBs.Items.Add(DataBaseName);
                }
                Reader.Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Failed to read user dbs\r\n" + exc.Message);
                return;
            }
        }

        /// <summary>
        /// Same as ListUsers, for the RefOil table.
        /// </summary>
        private void ListRefs()
        {
            string vTemp;

            lvRefs.Items.Clear();
            OleDbCommand vCmd = new OleDbCommand();
            vCmd.Connection = gblInfo.gDB;
            string CmdTxt = "SELECT Description FROM RefOil ORDER BY Description;";
            vCmd.CommandText = CmdTxt;
            OleDbDataReader vReader = vCmd.ExecuteReader();

            while (vReader.Read())
            {
                if (!vReader.IsDBNull(0))
                {
                    vTemp = vReader.GetString(0);
                }
                else
                {
                    vTemp = "null";
                }
                lvRefs.Items.Add(vTemp);
            }
            vReader.Close();
        }

        /// <summary>
        /// Same add flow as cmdAddUser_Click, for reference oils, with names up to 50 characters
        /// and a wider dialog.
        /// </summary>
        private void cmdAddRef_Click(object sender, EventArgs e)
        {
            string NewName;
            int dRowCount;
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt;

            frmSingleField RefNameDlg = new frmSingleField();
            RefNameDlg.Title = "Enter Reference Oil Name";
            RefNameDlg.Desc = "Name:";
            RefNameDlg.FieldWidth = 50;
            RefNameDlg.FieldValue = "";
            RefNameDlg.FormWidth = 500;
            RefNameDlg.ShowDialog();
            if (RefNameDlg.DialogResult == DialogResult.OK)
            {
                NewName = RefNameDlg.FieldValue.Trim();
                if (NewName == "")
                {
                    return;
                }
                cmd.Connection = gblInfo.gDB;
                CmdTxt = "SELECT COUNT(*) FROM RefOil WHERE (RefOil.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 50).Value = NewName;
                dRowCount = (int)cmd.ExecuteScalar();
                if (dRowCount > 0)
                {
                    MessageBox.Show("Failed to Add: " + NewName + "\r\nDuplicate Name.");
                    return;
                }
                cmd.Parameters.Clear();
                CmdTxt = "INSERT INTO RefOil (Description) VALUES (?)";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 50).Value = NewName;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Failed to Add: " + NewName + "\r\n" + exc.Message);
                    return;
                }

                ListRefs();
            }
        }

        /// <summary>
        /// Deletes the selected reference oil by its description after confirmation, and reloads
        /// the list whether or not the user confirmed.
        /// </summary>
        private void cmdDeleteRef_Click(object sender, EventArgs e)
        {
            string SelectedRefName = "x";
            DialogResult Ans;
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt = "x";

            if (lvRefs.SelectedItems.Count == 0)
            {
                return;
            }
            ListView.SelectedListViewItemCollection SelectedItems = lvRefs.SelectedItems;
            foreach (ListViewItem SelectedItem in SelectedItems)
            {
                SelectedRefName = SelectedItem.Text;
            }

            Ans = MessageBox.Show("Are you sure you want to delete " + SelectedRefName + "?", "Confirm Delete", MessageBoxButtons.OKCancel);
            if (Ans == DialogResult.OK)
            {
                cmd.Connection = gblInfo.gDB;
                CmdTxt = "Select RecKey FROM RefOil WHERE (RefOil.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@RefName", OleDbType.VarChar, 50).Value = SelectedRefName;
                OleDbDataReader Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    int RefRecKey = Reader.GetInt32(0);
                }
                Reader.Close();

                CmdTxt = "DELETE FROM RefOil WHERE (RefOil.Description = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@RefName", OleDbType.VarChar, 50).Value = SelectedRefName;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Unable to Delete: " + SelectedRefName + "\r\n" + exc.Message);
                    return;
                }
            }
            ListRefs();
        }

        /// <summary>
        /// Renames the selected reference oil. Its RecKey is looked up by the current name before
        /// the dialog opens, so the UPDATE targets the same row whatever new name is typed. An
        /// empty new name is ignored.
        /// </summary>
        private void cmdUpdate_Click(object sender, EventArgs e)
        {
            string SelectedRefName;
            OleDbCommand cmd = new OleDbCommand();
            string CmdTxt;
            int RefRecKey = 0;

            if (lvRefs.SelectedItems.Count < 1)
            {
                MessageBox.Show("Select item first!");
                return;
            }
            SelectedRefName = lvRefs.SelectedItems[0].Text;

            CmdTxt = "SELECT RefOil.RecKey FROM RefOil WHERE (RefOil.Description = ?);";
            cmd.CommandText = CmdTxt;
            cmd.Parameters.Add("@Description", OleDbType.VarChar, 50).Value = SelectedRefName;
            cmd.Connection = gblInfo.gDB;
            OleDbDataReader Reader = cmd.ExecuteReader();
            while (Reader.Read())
            {
                RefRecKey = Reader.GetInt32(0);
            }
            Reader.Close();

            frmSingleField RefNameDlg = new frmSingleField();
            RefNameDlg.Title = "Enter Reference Oil Name";
            RefNameDlg.Desc = "Name:";
            RefNameDlg.FieldWidth = 50;
            RefNameDlg.FieldValue = SelectedRefName;
            RefNameDlg.FormWidth = 500;
            RefNameDlg.ShowDialog();
            if (RefNameDlg.DialogResult == DialogResult.OK)
            {
                SelectedRefName = RefNameDlg.FieldValue.Trim();
                if (SelectedRefName == "")
                {
                    return;
                }

                cmd.Parameters.Clear();
                // Placeholders are bound in order: the new description first, then the key.
                CmdTxt = "UPDATE RefOil SET Description = ? WHERE (RefOil.RecKey = ?);";
                cmd.CommandText = CmdTxt;
                cmd.Parameters.Add("@Description", OleDbType.VarChar, 50).Value = SelectedRefName;
                cmd.Parameters.Add("@RecKey", OleDbType.Integer).Value = RefRecKey;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Failed to edit: " + SelectedRefName + "\r\n" + exc.Message);
                    return;
                }
                ListRefs();
            }
        }

    }
}
