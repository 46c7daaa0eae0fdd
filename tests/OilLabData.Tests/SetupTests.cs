/*
 * Drives the Setup control in a plain form. Each test fills a sub-tab with UpdateTabs, then
 * changes controls the way a user would, and checks gblInfo, the database tables and the
 * SetupInfoChange flag. Host pumps messages so the control's load work runs, then clears the
 * change flag so that only later edits can set it. Leave raises OnLeave by reflection for boxes
 * that commit on leaving, and Texts reads list captions in display order. The shared gblInfo
 * fields a test changes are restored in its finally block.
 */
using System;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace OilLabData.Tests
{
	/// <summary>The Setup tab as the main window drives it: UpdateTabs for a sub-tab, then the controls' own handlers.</summary>
	public class SetupTests
	{
		/// <summary>Shows a ucSetup in a form (its Load arms the one-time Start) with a clean SetupInfoChange.</summary>
		static ucSetup Host(Form form)
		{
			// The control is shown and messages are pumped so its Load and the one-time start it
			// arms run before the test begins.
			ucSetup setup = new ucSetup();
			form.Controls.Add(setup);
			form.Show();
			Application.DoEvents();
			// Cleared after loading, so a true value later in a test can come only from an edit.
			gblInfo.SetupInfoChange = false;
			return setup;
		}

		/// <summary>
		/// Searches all descendants and returns the first match. A missing name throws because the
		/// result array is empty.
		/// </summary>
		static T Find<T>(Control c, string name) where T : Control { return (T)c.Controls.Find(name, true)[0]; }

		/// <summary>
		/// Raises OnLeave as if focus moved away, since a control can commit its text only on
		/// leaving.
		/// </summary>
		static void Leave(Control c) { typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty }); }

		[Fact]
		public void EditedSettingsLandInGblInfoAndMarkSetupChanged()
		{
			using (new TestDb())
			using (Form form = new Form())
			{
				try
				{
					// Loads the parameter table that the ISO option renames later. The finally
					// block reloads it after turning the option off, so the default names return.
					gblInfo.LoadAPS();
					gblInfo.RepLabel[0] = "Acme Lab";
					gblInfo.rbLastXSamples = true;
					gblInfo.LastXSamples = 12;
					gblInfo.rbModeWindows = false;
					gblInfo.OilLabel[2] = "220";
					gblInfo.OilLabel[6] = "2";
					gblInfo.cbBarcode[11] = false;
					ucSetup setup = Host(form);

					// Filling a sub-tab writes nothing back; an edit after it does.
					setup.UpdateTabs(0);
					TextBox company = Find<TextBox>(setup, "tbReport0");
					Assert.Equal("Acme Lab", company.Text);
					Assert.False(gblInfo.SetupInfoChange);
					company.Text = "Acme Oil Lab";
					Assert.Equal("Acme Oil Lab", gblInfo.RepLabel[0]);
					Assert.True(gblInfo.SetupInfoChange);

					// Trend: a count that is no number falls back to the last good one.
					setup.UpdateTabs(2);
					TextBox count = Find<TextBox>(setup, "tbLastCount");
					// The rejected text is replaced at once by the last accepted count, 12.
					count.Text = "x";
					Assert.Equal("12", count.Text);
					count.Text = "20";
					Assert.Equal(20, gblInfo.LastXSamples);
					// Cleared so the next assertion shows that switching the radio pair asks for
					// the trend to be read again.
					gblInfo.ReReadTrend = false;
					Find<RadioButton>(setup, "rbSinceDate").Checked = true;
					Assert.True(gblInfo.rbSinceDate);
					Assert.False(gblInfo.rbLastXSamples);
					Assert.True(gblInfo.ReReadTrend);

					// SQL Server: the mode radio pair, the account, and the server list from SMO.
					setup.UpdateTabs(3);
					Assert.True(Find<RadioButton>(setup, "rbModeSQL").Checked);
					Find<RadioButton>(setup, "rbModeWindows").Checked = true;
					Assert.True(gblInfo.rbModeWindows);
					Find<TextBox>(setup, "tbUserName").Text = "labuser";
					Assert.Equal("labuser", gblInfo.UserName);
					ComboBox servers = Find<ComboBox>(setup, "ServerNamesComboBox");
					// Opening the drop-down fills the server list, which here holds only this
					// machine.
					servers.DroppedDown = true;
					servers.DroppedDown = false;
					Assert.Equal(new object[] { Environment.MachineName }, new System.Collections.ArrayList(servers.Items).ToArray());
					servers.SelectedIndex = 0;
					Assert.Equal(Environment.MachineName, gblInfo.ServerName);

					// Labels: inches are kept in hundredths; the box's name gives the index; bad text is restored.
					setup.UpdateTabs(5);
					TextBox pitch = Find<TextBox>(setup, "tbLabel2");
					// Stored hundredths are shown as inches: 220 appears as 2.2".
					Assert.Equal("2.2\"", pitch.Text);
					pitch.Text = "2.5\"";
					Leave(pitch);
					Assert.Equal("250", gblInfo.OilLabel[2]);
					Assert.Equal(250, Find<NumericUpDown>(setup, "udLabel2").Value);
					// An eighth of an inch is kept to the nearest hundredth, so the tab loads it again.
					pitch.Text = "2.125\"";
					Leave(pitch);
					setup.UpdateTabs(5);
					// 2.125" is 212.5 hundredths and comes back as 212, so the stored value
					// survives a reload of the tab.
					Assert.Equal(212, Find<NumericUpDown>(setup, "udLabel2").Value);
					TextBox across = Find<TextBox>(setup, "tbLabel6");
					across.Text = "two";
					Leave(across);
					// A non-numeric value is replaced by the previous one, 2, and the stored value
					// is unchanged.
					Assert.Equal("2", across.Text);
					Assert.Equal("2", gblInfo.OilLabel[6]);
					Find<CheckBox>(setup, "cbBarcode11").Checked = true;
					Assert.True(gblInfo.cbBarcode[11]);
					// Choosing a preset label also updates other fields, here setting label 4 to
					// 275 hundredths, which is shown as 2.75".
					Find<ComboBox>(setup, "cBoxLabel").SelectedIndex = 1;
					Assert.Equal("275", gblInfo.OilLabel[4]);
					Assert.Equal("2.75\"", Find<TextBox>(setup, "tbLabel4").Text);

					// Misc: the new ISO option renames the particle parameters at once.
					setup.UpdateTabs(6);
					Find<CheckBox>(setup, "cbNewISO").Checked = true;
					Assert.True(gblInfo.cbNewISO);
					Assert.Equal("Particles >4 um", gblInfo.gAPS[86].Name);
				}
				finally
				{
					// The flag is reset before LoadAPS, because the reload takes the particle
					// names from it.
					gblInfo.cbNewISO = false;
					gblInfo.LoadAPS();
					gblInfo.rbSinceDate = false;
					gblInfo.rbModeWindows = false;
					gblInfo.UserName = gblInfo.ServerName = null;
					gblInfo.SetupInfoChange = false;
				}
			}
		}

		[Fact]
		public void RefOilsUsersAndDatabasesListFromTheDatabase()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				foreach (string oil in new[] { "Shell Tellus 46", "Castrol Hyspin", "Mobil DTE 25" })
					db.Exec("INSERT INTO RefOil (Description) VALUES (?)", oil);
				foreach (string user in new[] { "carol", "alice" })
					db.Exec("INSERT INTO Users (Description) VALUES (?)", user);
				foreach (string name in new[] { "South", "North" })
					db.Exec("INSERT INTO DataBases (Description) VALUES (?)", name);
				// With keys given in insertion order, database 1 is South and user 2 is alice, so
				// alice is mapped to South.
				db.Exec("INSERT INTO UserDBMap (DataBases, Users) VALUES (?, ?)", 1, 2);
				try
				{
					// With the database level and no barcode reader, Com Ports goes and Users moves to index 8.
					gblInfo.cbHasDBLevel = true;
					gblInfo.cbBcodeReader = false;
					ucSetup setup = Host(form);
					setup.UpdateTabs(7);
					// All three lists are shown sorted by name, whatever order the rows were
					// inserted in.
					Assert.Equal(9, Find<TabControl>(setup, "tabControl").TabCount);
					Assert.Equal(new[] { "Castrol Hyspin", "Mobil DTE 25", "Shell Tellus 46" }, Texts(Find<ListView>(setup, "lvRefs")));

					Find<TabControl>(setup, "tabControl").SelectedIndex = 8;
					ListView users = Find<ListView>(setup, "lvUsers");
					Assert.Equal(new[] { "alice", "carol" }, Texts(users));
					Assert.Equal(new[] { "North", "South" }, Texts(Find<ListView>(setup, "lvDatabases")));
					users.Items[0].Selected = true;
					// Pumps messages so the selection handler fills the user's database list.
					Application.DoEvents();
					Assert.Equal(new[] { "South" }, Texts(Find<ListView>(setup, "lvUserDBs")));
				}
				finally
				{
					gblInfo.cbHasDBLevel = false;
				}
			}
		}

		[Fact]
		public void RefOilsUsersAndDatabasesAreAdministeredThroughTheirDialogs()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				db.Exec("INSERT INTO RefOil (Description) VALUES (?)", "Mobil DTE 25");
				db.Exec("INSERT INTO DataBases (Description) VALUES (?)", "North");
				try
				{
					gblInfo.cbHasDBLevel = true;
					gblInfo.cbBcodeReader = false;
					ucSetup setup = Host(form);
					TabControl tabs = Find<TabControl>(setup, "tabControl");
					tabs.SelectedIndex = 7;
					ListView refs = Find<ListView>(setup, "lvRefs");
					Action<Form> ok = f => DialogAnswer.Click(f, "OK");
					Func<string, Action<Form>> type = text => f => { DialogAnswer.Fill(f, "tbField", text); DialogAnswer.Click(f, "OK"); };

					// Add (a duplicate is refused, a blank name ignored), rename by key, delete after confirming.
					using (DialogAnswer d = new DialogAnswer(type("Shell Tellus 46")))
						Find<Button>(setup, "cmdAddRef").PerformClick();
					// The duplicate check ignores case and surrounding spaces. Shown[1] is the
					// second form shown, the error message that follows the input dialog.
					using (DialogAnswer d = new DialogAnswer(type(" mobil dte 25 "), ok))
					{
						Find<Button>(setup, "cmdAddRef").PerformClick();
						Assert.Equal("|Failed to Add: mobil dte 25\r\nDuplicate Name.", d.Shown[1]);
					}
					using (new DialogAnswer(type("  ")))
						Find<Button>(setup, "cmdAddRef").PerformClick();
					Assert.Equal(new[] { "Mobil DTE 25", "Shell Tellus 46" }, Texts(refs));
					refs.Items[0].Selected = true;
					// The rename dialog opens with the current name. The row keeps RecKey 1 and
					// only its description changes.
					using (DialogAnswer d = new DialogAnswer(f => { Assert.Equal("Mobil DTE 25", DialogAnswer.Text(f, "tbField")); type("Mobil DTE 24")(f); }))
						Find<Button>(setup, "cmdUpdate").PerformClick();
					Assert.Equal(1, (int)db.Exec("SELECT COUNT(*) FROM RefOil WHERE RecKey = 1 AND Description = 'Mobil DTE 24'"));
					refs.Items[1].Selected = true;
					using (new DialogAnswer(ok))
						Find<Button>(setup, "cmdDeleteRef").PerformClick();
					Assert.Equal(new[] { "Mobil DTE 24" }, Texts(refs));

					// Users and databases: add both, map the database to the user, unmap it, delete the user.
					tabs.SelectedIndex = 8;
					using (new DialogAnswer(type("alice")))
						Find<Button>(setup, "cmdAddUser").PerformClick();
					using (new DialogAnswer(type("South")))
						Find<Button>(setup, "cmdAddDatabase").PerformClick();
					ListView users = Find<ListView>(setup, "lvUsers"), dbs = Find<ListView>(setup, "lvDatabases"), userDbs = Find<ListView>(setup, "lvUserDBs");
					Assert.Equal(new[] { "North", "South" }, Texts(dbs));
					users.Items[0].Selected = true;
					dbs.Items[1].Selected = true;
					// Adding South and then North lists the user's databases in the order they
					// were added, not sorted.
					Find<Button>(setup, "cmdAddToUser").PerformClick();
					dbs.Items[0].Selected = true;
					Find<Button>(setup, "cmdAddToUser").PerformClick();
					Assert.Equal(new[] { "South", "North" }, Texts(userDbs));
					userDbs.Items[0].Selected = true;
					Find<Button>(setup, "cmdRemoveFromUser").PerformClick();
					Assert.Equal(new[] { "North" }, Texts(userDbs));
					using (new DialogAnswer(ok))
						Find<Button>(setup, "cmdDeleteUser").PerformClick();
					Assert.Empty(Texts(users));
					// Deleting the user also removed its mapping rows.
					Assert.Equal(0, (int)db.Exec("SELECT COUNT(*) FROM UserDBMap"));
				}
				finally
				{
					gblInfo.cbHasDBLevel = false;
				}
			}
		}

		/// <summary>
		/// Returns the item captions in their current display order.
		/// </summary>
		static string[] Texts(ListView list)
		{
			string[] texts = new string[list.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = list.Items[i].Text;
			return texts;
		}

		[Fact]
		public void SerialGridShowsProbedPortsAndMovesTheReader()
		{
			using (TestDb db = new TestDb())
			using (Form form = new Form())
			{
				// Empty files named after ports in the data directory pass the port probe; COM2
				// has no file and fails it.
				File.WriteAllText(Path.Combine(db.Dir, "COM1"), "");
				File.WriteAllText(Path.Combine(db.Dir, "COM8"), "");
				try
				{
					gblInfo.cbHasDBLevel = false;
					gblInfo.cbBcodeReader = true;
					for (int i = 0; i < gblInfo.CFG_MAXPCPORT; i++)
					{
						gblInfo.Port[i] = -1;
						gblInfo.PortSettings[i] = "";
					}
					// The reader, device 9, starts on port 2 with settings whose last field, 2, is
					// the flow-control index.
					gblInfo.Port[2] = 9;
					gblInfo.PortSettings[2] = "19200,E,7,1,2";
					ucSetup setup = Host(form);
					setup.UpdateTabs(8);
					C1FlexGrid grid = Find<C1FlexGrid>(setup, "fgSerial");
					// Status captions carry trailing padding, which the equality checks must
					// match.
					Assert.Equal("Available   ", grid[1, 7]);
					Assert.Equal("Unavailable ", grid[2, 7]);
					Assert.Equal("Available   ", grid[8, 7]);
					Assert.Equal("Serial Barcode Reader", grid[2, 1]);
					Assert.Equal("Hardware  ", grid[2, 6]);
					Assert.Equal("N/A", grid[1, 2]);

					// A port that failed the probe refuses editing; an open one offers the device list.
					Assert.False(grid.StartEdit(2, 2));
					Assert.True(grid.StartEdit(1, 1));
					Assert.Equal("None|Serial Barcode Reader", grid.ComboList);
					grid.Editor.Text = "Serial Barcode Reader";
					grid.FinishEdit(true);
					// Moving the reader to port 1 takes its settings along and sets port 2 back to
					// -1, which shows as None.
					Assert.Equal(9, gblInfo.Port[1]);
					Assert.Equal(-1, gblInfo.Port[2]);
					Assert.Equal("19200,E,7,1,2", gblInfo.PortSettings[1]);
					Assert.Equal("None", grid[2, 1]);
					Assert.True(gblInfo.SetupInfoChange);

					// A settings cell rebuilds the port's settings, flow control stored as its index.
					Assert.True(grid.StartEdit(1, 6));
					grid.Editor.Text = "Software  ";
					grid.FinishEdit(true);
					// Choosing Software writes its index, 1, as the last field of the port's
					// settings.
					Assert.Equal("19200,E,7,1,1", gblInfo.PortSettings[1]);
				}
				finally
				{
					gblInfo.cbBcodeReader = false;
					gblInfo.SetupInfoChange = false;
				}
			}
		}
	}
}
