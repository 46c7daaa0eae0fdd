using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace OilLabData.Tests
{
	/// <summary>
	/// Answers the modal dialogs (forms, message boxes) that the code under test opens, as a user would. Make it
	/// on the thread that opens them, before the call: a WinForms Timer ticks inside the dialog's modal loop,
	/// takes each newly shown modal form from Application.OpenForms and hands it to the next answer in line
	/// (a dialog with no answer left is cancelled). Shown lists the dialogs in order: the caption, and for a
	/// message box "|" and its text.
	/// e.g. using (DialogAnswer d = new DialogAnswer(f => { DialogAnswer.Fill(f, "tbID", "A9"); DialogAnswer.Click(f, "OK"); }, f => DialogAnswer.Click(f, "OK"))) ...
	/// </summary>
	public sealed class DialogAnswer : IDisposable
	{
		public readonly List<string> Shown = new List<string>();
		readonly Queue<Action<Form>> answers;
		readonly List<Form> seen = new List<Form>();
		readonly Timer timer = new Timer { Interval = 50 };

		public DialogAnswer(params Action<Form>[] answers)
		{
			this.answers = new Queue<Action<Form>>(answers);
			timer.Tick += delegate
			{
				foreach (Form f in new List<Form>(ToList(Application.OpenForms)))
				{
					if (!f.Modal || !f.Visible || seen.Contains(f))
						continue;
					seen.Add(f);
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					Shown.Add(text == null ? f.Text : f.Text + "|" + text.GetValue(f));
					if (this.answers.Count > 0)
						this.answers.Dequeue()(f);
					else
						f.DialogResult = DialogResult.Cancel;
				}
			};
			timer.Start();
		}

		static IEnumerable<Form> ToList(FormCollection forms)
		{
			foreach (Form f in forms)
				yield return f;
		}

		/// <summary>Types into the named controls of f (name, text, name, text, ...); a combo box picks the item of that text.</summary>
		public static void Fill(Form f, params string[] nameText)
		{
			for (int i = 0; i < nameText.Length; i += 2)
			{
				Control c = f.Controls.Find(nameText[i], true)[0];
				ComboBox cb = c as ComboBox;
				if (cb != null)
					cb.SelectedIndex = cb.Items.IndexOf(nameText[i + 1]);
				else
					c.Text = nameText[i + 1];
			}
		}

		/// <summary>The text shown in the named control of f.</summary>
		public static string Text(Form f, string name) { return f.Controls.Find(name, true)[0].Text; }

		/// <summary>Clicks the button of f captioned text.</summary>
		public static void Click(Form f, string text)
		{
			Button b = FindButton(f, text);
			if (b == null)
				throw new ArgumentException("No button " + text + " on " + f.Text);
			b.PerformClick();
		}

		static Button FindButton(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				Button b = c as Button ?? FindButton(c, text);
				if (b != null && b.Text == text)
					return b;
			}
			return null;
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}
}
