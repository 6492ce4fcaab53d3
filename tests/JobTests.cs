using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Evolution;
using OBVETEC.Nesting.Blizzard.Properties;
using Ranking;
using Tokens;
using Xunit;
using static Blizzard.Tests.Harness;

namespace Blizzard.Tests
{
    /// <summary>
    /// One test for each job of the program, driven through the form as a user drives it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Lengths and counts: 1200 × 5 + 800 × 3 + 500 × 4 = 10400, the placed total every layout
        /// must reach.
        /// </summary>
        private const string Pieces = "1200\t5\n800\t3\n500\t4";
        /// <summary>
        /// Three 6000 bars and two 4000 bars give the five stock entries counted after reading.
        /// </summary>
        private const string Stock = "6000\t3\n4000\t2";
        /// <summary>
        /// The order matches the default values asserted at start and the values compared after a
        /// restart.
        /// </summary>
        private static readonly string[] Boxes = { "TextBox_cutloss", "textBox_GenDepth", "textBox_ind_num", "textBox_BorderAvgMultiple", "textBox_Release_Num", "textBox_WildNum", "textBox_PlusBlockNum" };

        private static NestingForm OpenSmall(string depth, string gen)
        {
            NestingForm form = Open();
            Set(form, "textBox_GenDepth", depth);
            Set(form, "textBox_ind_num", gen);
            return form;
        }

        /// <summary>
        /// Sums the piece lengths a layout places on its bars, or lists as unplaceable.
        /// </summary>
        private static int Amount(Sequence layout, bool placed)
        {
            // Each part's Ids hold the lengths and Counts hold how many of each. With placed
            // false, only the parts that are not final are summed, which is the unplaceable list.
            return layout.Where(part => part.IsFinal == placed).Sum(part => Enumerable.Range(0, part.EntryCount).Sum(i => part.Ids[i] * part.Counts[i]));
        }

        [Fact]
        public void StartShowsThePieceRequestAndTheSavedSettings()
        {
            // Saved settings from an earlier test would otherwise replace the defaults checked
            // below.
            Settings.Default.Reset();
            using (NestingForm form = Open())
            {
                Pump(1);
                Assert.Equal("Blizzard-GA ver1.00", form.Text);
                Assert.True(form.Visible);
                Assert.Equal(Resources2.GetPieceExplanation, Text(form, "RitchTextBox_Clipboad"));
                Assert.Equal(Resources2.GetPiece, Text(form, "Time_Status"));
                Assert.Equal(new[] { "2", "100", "12", "2", "1", "1.1", "1" }, Boxes.Select(box => Text(form, box)));
                Assert.True(Get<CheckBox>(form, "checkBox_Rough").Checked);
            }
        }

        [Fact]
        public void PiecesAreReadFromAListOnceTheKerfIsValid()
        {
            using (NestingForm form = Open())
            {
                // None of these is a list the form accepts: units and "x" in the text, a
                // non-numeric count, or a heading row.
                foreach (string text in new[] { "1200 mm x 5", "A\t1200\tx\nB\t800\t3", "Length\tCount\n1200\t5" })
                {
                    Assert.False(Paste(form, text, 1, 0.5));
                    // A rejected paste leaves the clipboard as it was.
                    Assert.Equal(text, Clipboard.GetText());
                }

                // A negative kerf blocks reading even a list that is valid on its own.
                Set(form, "TextBox_cutloss", "-1");
                Assert.False(Paste(form, "A\t1,200\t2\nB:800:3", 1, 0.5));
                Set(form, "TextBox_cutloss", "2");
                // Name, length with a thousands separator, and count. The colon also works as a
                // separator, giving 1200A × 2 and 800B × 3.
                Assert.True(Paste(form, "A\t1,200\t2\nB:800:3", 1));

                // The list holds one token per piece, and the groups hold one entry per distinct
                // length.
                Assert.Equal(new[] { "1200A", "1200A", "800B", "800B", "800B" }, Get<TokenList>(form, "piece_list").Select(t => t.Amount + t.Name));
                Assert.Equal(2, Get<TokenGroupList>(form, "piece_groups").Count);
                // An accepted paste clears the clipboard.
                Assert.False(Clipboard.ContainsText());
                Assert.Equal(Resources2.GetMaterialExplanation, Text(form, "RitchTextBox_Clipboad"));
                Assert.Equal(Resources2.GetMaterialMessage, Text(form, "Time_Status"));
                Assert.True(Get<Button>(form, "button_repeat").Enabled);
                // Once pieces are read, the kerf is locked so it cannot change under them.
                Assert.False(Get<TextBox>(form, "TextBox_cutloss").Enabled);
            }
        }

        [Fact]
        public void NestingPlacesEveryPieceOrListsItAsUnplaceable()
        {
            using (NestingForm form = OpenSmall("100", "12"))
            {
                // A box that holds no number, or a Release below 1, leaves the stock unread.
                Assert.True(Paste(form, Pieces, 1));
                // Each entry is box, bad value, then the value to restore so the next case starts
                // valid.
                foreach (string[] box in new[] { new[] { "textBox_WildNum", "x", "1.1" }, new[] { "textBox_Release_Num", "0", "1" } })
                {
                    Set(form, box[0], box[1]);
                    Assert.False(Paste(form, Stock, 2, 0.5));
                    Set(form, box[0], box[2]);
                }
                Assert.True(Paste(form, Stock, 2) && Finished(form, 60));
                Assert.Equal(5, Get<System.Collections.IList>(form, "stock_list").Count);
                Label label = Get<Label>(form, "label_Message");
                Assert.Equal(Resources2.GetAnswer, label.Text);
                Assert.Equal(Color.Cyan, label.ForeColor);
                // The message gives the bar count of the current solution.
                Assert.Matches(@"^ 現在の解は、\d+本使用しています。$", Text(form, "RitchTextBox_Clipboad"));
                // Gen counts against the 12 individuals, and Generation reaches the full depth of
                // 100.
                Assert.Matches(@"^Gen= \d+/12 :Generation= 100/100 : Result=\d+ : [\d.]+ MByte$", Text(form, "normal_status"));
                // The report menu is attached only once there is a result. After a repeat it is
                // removed again.
                Assert.Same(Get<ContextMenuStrip>(form, "contextMenuStrip1"), Get<RichTextBox>(form, "RitchTextBox_Clipboad").ContextMenuStrip);
                SequenceSet results = Get<SequenceSet>(form, "mt_result_table");
                Assert.NotEmpty(results);
                Assert.All(results, layout => Assert.Equal(10400, Amount(layout, true)));
                // Each layout's Remainder is required to equal its placed total.
                Assert.All(results, layout => Assert.Equal(layout.Remainder, Amount(layout, true)));

                Call(form, "button_repeat_Click", null, EventArgs.Empty);
                // The 7000 piece is longer than the only 6000 bar. It must be listed as
                // unplaceable, leaving 2 × 500 = 1000 placed.
                Assert.True(Nest(form, "7000\t1\n500\t2", "6000\t1"));
                Assert.Equal(Resources2.CantAnswer, label.Text);
                Assert.Equal(Color.Red, label.ForeColor);
                Assert.All(results, layout => Assert.Equal(7000, Amount(layout, false)));
                Assert.All(results, layout => Assert.Equal(1000, Amount(layout, true)));
            }
        }

        [Fact]
        public void StopEndsTheSearchAndShowsItsResult()
        {
            // A depth of 100000 keeps the search running well past the half second before Stop.
            using (NestingForm form = OpenSmall("100000", "12"))
            {
                Assert.True(Paste(form, Pieces, 1) && Paste(form, Stock, 2));
                Pump(0.5);
                Call(form, "button_Break_Click", null, EventArgs.Empty);
                Assert.True(Finished(form, 10));
                int age = Get<int>(form, "current_age");
                // After another second the age is unchanged, so the search has ended and is not
                // merely unreported.
                Pump(1);
                Assert.Equal(age, Get<int>(form, "current_age"));
                Assert.True(age < 100000);
                // Either message is allowed, since Stop may come before or after a full placement
                // is found.
                Assert.Contains(Text(form, "label_Message"), new[] { Resources2.GetAnswer, Resources2.CantAnswer });
                Assert.False(Get<Button>(form, "button_Break").Enabled);
            }
        }

        [Fact]
        public void RepeatClearsEverythingForASecondRun()
        {
            using (NestingForm form = OpenSmall("100000", "4"))
            {
                // Repeat pressed while a stopped search still runs.
                Assert.True(Paste(form, Pieces, 1) && Paste(form, Stock, 2));
                Pump(0.5);
                Call(form, "button_Break_Click", null, EventArgs.Empty);
                // Repeat follows Stop at once. The worker must no longer be busy when Repeat
                // returns.
                Call(form, "button_repeat_Click", null, EventArgs.Empty);
                Assert.False(Get<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker_WorkNest").IsBusy);
                Assert.Equal(Resources2.GetPieceExplanation, Text(form, "RitchTextBox_Clipboad"));
                Assert.Equal(Resources2.GetPiece, Text(form, "Time_Status"));
                Assert.Null(Get<RichTextBox>(form, "RitchTextBox_Clipboad").ContextMenuStrip);
                string[] tables = { "piece_list", "piece_groups", "stock_list", "stock_species", "mt_result_table" };
                Assert.All(tables, table => Assert.Empty(Get<System.Collections.IList>(form, table)));

                Set(form, "textBox_GenDepth", "3");
                // 2 × 2500 = 5000 on a 6000 bar. The sum of placed and unplaceable allows either
                // outcome and checks that nothing is lost or counted twice.
                Assert.True(Nest(form, "2500\t2", "6000\t1"));
                Assert.NotEmpty(Get<SequenceSet>(form, "mt_result_table"));
                Assert.All(Get<SequenceSet>(form, "mt_result_table"), layout => Assert.Equal(5000, Amount(layout, true) + Amount(layout, false)));
            }
        }

        [Fact]
        public void TextCopyPutsOneReportPerLayoutOnTheClipboard()
        {
            using (NestingForm form = OpenSmall("3", "4"))
            {
                Assert.True(Nest(form, Pieces, Stock));
                Call(form, "text_copy_button_Click", null, EventArgs.Empty);
                string text = Clipboard.GetText();
                SequenceSet results = Get<SequenceSet>(form, "mt_result_table");
                // One header per layout, carrying the default kerf of 2.
                Assert.Equal(results.Count, Regex.Matches(text, "Blizzard-GA ver1.00\r?\nGeneration=\\d+\r?\n切代 =2 で計算しました").Count);
                Assert.Equal(results.Count, Regex.Matches(text, @"歩留=[\d.]+%").Count);
                int[] bars = Regex.Matches(text, @"(\d+)本使用します").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                Assert.Equal(results.Count, bars.Length);
                // Each layout reports its bar count, and the fewest equals cut_num.
                Assert.Equal(Get<int>(form, "cut_num"), bars.Min());
                // Stock lengths are written with a thousands separator.
                Assert.Contains("6,000 ～ ", text);
            }
        }

        [Fact]
        public void WithoutALicenceCsvCopyAndTheFullReportStayLocked()
        {
            // The test needs the licence file blz.nes to be absent from the working directory.
            Assert.False(File.Exists("blz.nes"));
            using (NestingForm form = OpenSmall("3", "4"))
            {
                Assert.True(Nest(form, Pieces, Stock));
                Clipboard.SetText("unchanged");
                Call(form, "csv_copy_button_Click", null, EventArgs.Empty);
                Assert.Equal("unchanged", Clipboard.GetText());
                Assert.DoesNotContain("歩留", Text(form, "RitchTextBox_Clipboad"));
            }
        }

        [Fact]
        public void SettingsAreSavedOnCloseAndShownAfterARestart()
        {
            // A first start: the settings that this test run saved before are removed.
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // User settings are stored under LocalApplicationData, then company, then a folder
            // starting with the executable's friendly name. Deleting them makes the next start a
            // first start.
            foreach (string saved in Directory.GetDirectories(local).SelectMany(company => Directory.GetDirectories(company, AppDomain.CurrentDomain.FriendlyName + "*")))
            {
                Directory.Delete(saved, true);
            }
            // Without Reload, values already loaded in memory would survive the deletion.
            Settings.Default.Reload();
            string[] shown;
            using (NestingForm form = Open())
            {
                Set(form, "TextBox_cutloss", "3");
                Set(form, "textBox_WildNum", "1.2");
                Get<CheckBox>(form, "checkBox_Rough").Checked = false;
                form.Size = new Size(800, 560);
                form.Location = new Point(40, 50);
                shown = Boxes.Select(box => Text(form, box)).ToArray();
                // Closing the form is what saves the settings.
                form.Close();
            }

            // Reloading forces the second form to read what was written, not what is cached.
            Settings.Default.Reload();
            using (NestingForm form = Open())
            {
                Assert.Equal(shown, Boxes.Select(box => Text(form, box)));
                Assert.False(Get<CheckBox>(form, "checkBox_Rough").Checked);
                Assert.Equal(new Size(800, 560), form.Size);
                Assert.Equal(new Point(40, 50), form.Location);
                Assert.True(Nest(form, Pieces, Stock));
                Assert.Equal(Resources2.GetAnswer, Text(form, "label_Message"));
            }
            // Later tests expect the defaults.
            Settings.Default.Reset();
        }

        [Fact]
        public void TheWebLinkGoesToTheDesktopsOpener()
        {
            string bin = Path.Combine(Path.GetTempPath(), "blizzard-opener");
            string opened = Path.Combine(bin, "opened");
            Directory.CreateDirectory(bin);
            File.Delete(opened);
            // A shell script named xdg-open writes its first argument to a file, so the URL the
            // link passes can be read back.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            // Putting the folder first on PATH makes this xdg-open the one that is found.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            using (NestingForm form = Open())
            {
                LinkLabel link = Get<LinkLabel>(form, "WebLink");
                Call(form, "WebLink_LinkClicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0]));
                Assert.True(Pump(5, () => File.Exists(opened)));
                // The shell creates the file before echo writes to it, so the content may not be
                // there when the file first appears.
                Pump(0.5);
                Assert.Equal("http://nesting.example/index.html\n", File.ReadAllText(opened));
                Assert.True(form.Visible);
            }
        }
    }
}
