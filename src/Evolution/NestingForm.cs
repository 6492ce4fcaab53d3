/*
 * Runs a cutting-stock nesting search in three stages: it reads a piece list from the clipboard,
 * then a stock material list, then runs repeated search passes on a background worker and lists
 * the resulting layouts. A timer calls Do_State, and its return value becomes current_state. In
 * state 0 the form waits for a valid cut-loss value and a piece list, in state 1 it waits for
 * materials and starts the search, and in state 2 it refreshes the results and the status bar on
 * each tick. Each pass runs stock_species.Evaluate on the worker over stock_list and piece_groups.
 * The completion handler then decides whether to run another pass, record a sequence, narrow the
 * group window, or move on through Go_Next_Individual. The full report text is shown only when the
 * machine key matches the license key read from a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Media;
using System.Security.Cryptography;
using Parsing;
using Hashing;
using Genomes;
using Tokens;
using Ranking;
using OBVETEC.Nesting.Blizzard.Properties;

namespace Evolution
{
    /// <summary>
    /// MainForm の概要の説明です。
    /// </summary>
    public class NestingForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// FastInterval is the timer period while the form waits for clipboard input in states 0
        /// and 1; state 2 switches to SlowInterval, so the message label blinks once per half
        /// second.
        /// </summary>
        private const int FastInterval = 100;
        private const int SlowInterval = 500;
        private System.Windows.Forms.Timer Timer_main;
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorker_WorkNest;
        private System.Windows.Forms.TextBox TextBox_cutloss;
        private System.Windows.Forms.RichTextBox RitchTextBox_Clipboad;
        private System.Windows.Forms.Button button_repeat;
        private System.Windows.Forms.Button button_Break;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem text_copy_button;
        private System.Windows.Forms.ToolStripMenuItem csv_copy_button;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel Time_Status;
        private System.Windows.Forms.ToolStripStatusLabel normal_status;
        private System.Windows.Forms.Label label_Message;
        private System.Windows.Forms.CheckBox checkBox_Rough;
        private System.Windows.Forms.TextBox textBox_BorderAvgMultiple;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_WildNum;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_Release_Num;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_ind_num;
        private System.Windows.Forms.CheckBox checkBox_PAT;
        private System.Windows.Forms.LinkLabel WebLink;
        private TextBox textBox_GenDepth;
        private Label label5;
        private TextBox textBox_PlusBlockNum;
        private Label label7;
        /// <summary>
        /// Created in Read_Materials once the stock count is known; LoadFrom copies the current
        /// individual into stock_list before each pass, and Evolve produces the next generation.
        /// </summary>
        private Population population;
        /// <summary>
        /// Holds 0 (waiting for pieces), 1 (waiting for materials) or 2 (searching or showing
        /// results); Do_State's return value is written back here on each tick.
        /// </summary>
        private int current_state;
        /// <summary>
        /// Set by the Stop button and cleared only by the repeat button; while it is set,
        /// Go_Next_Individual ends the search instead of loading another individual.
        /// </summary>
        private bool stop_requested;
        /// <summary>
        /// Caps how many sealed groups a follow-up pass may unseal; the loop in Start_Pass also
        /// stops after the first group it unseals, so one pass unseals at most one group.
        /// </summary>
        private int num_for_tri_light;
        /// <summary>
        /// Lets the completion handler clear every genome threshold and reopen all groups once per
        /// group window; it is reset after a sequence is recorded.
        /// </summary>
        private bool threshold_retried;
        /// <summary>
        /// Derived from the local hasher in the constructor; its text also supplies the key and IV
        /// bytes used to read the license file.
        /// </summary>
        private HashKey machine_key;
        /// <summary>
        /// Read from the license file in Read_Materials and stays null until that file has been
        /// read.
        /// </summary>
        private HashKey license_key;
        private TimeSpan elapsed;
        private DateTime start_time;
        private DateTime now_time;
        private TimeSpan total_time;
        /// <summary>
        /// Set when a new sequence enters mt_result_table or the search ends; Show_Result_List
        /// redraws only while it is true and then clears it.
        /// </summary>
        private bool result_ready;
        /// <summary>
        /// On a first pass this is how many groups, counted from the start of piece_groups, are
        /// unsealed; after each recorded sequence it shrinks by num_for_tri_heavy, down to 1.
        /// </summary>
        private int current_group_num;
        private int first_divided_num;
        /// <summary>
        /// Step by which current_group_num shrinks; it comes from the Release_Num box and may be
        /// enlarged in rough mode by Start_GA.
        /// </summary>
        private int num_for_tri_heavy;
        /// <summary>
        /// Maximum number of sequences kept in the result list; Show_Result_List drops entries from
        /// the end beyond this count.
        /// </summary>
        private int num_for_tri;
        /// <summary>
        /// Individuals per generation, read from the Gen box; individual_index runs from 0 up to
        /// this count before a generation ends.
        /// </summary>
        private int individual_count;
        /// <summary>
        /// Number of generations to run, read from the Depth box; current_age counts up to it, and
        /// the progress bar shows the ratio as a percentage.
        /// </summary>
        private int generation_depth;
        private int individual_index;
        private int current_age;
        private TokenList piece_list = new TokenList();
        private TokenGroupList piece_groups = new TokenGroupList();
        private GenomePool stock_list = new GenomePool();
        private SpeciesSet stock_species = new SpeciesSet();
        private SequenceSet mt_result_table = new SequenceSet();
        private SoundPlayer startup_sound = new SoundPlayer(Resources2.StartupStream);
        private StringHasher hasher = new StringHasher();
        private StringBuilder returning_str = new StringBuilder();
        /// <summary>
        /// kb receives the first 32 characters of machine_key.Text and iv the first 16, each cast
        /// to a byte, as the decryptor key and IV.
        /// </summary>
        private byte[] kb = new byte[32];
        private byte[] iv = new byte[16];
        /// <summary>
        /// Opened relative to the process working directory; when it is absent, no license key is
        /// read.
        /// </summary>
        private string filename = "blz.nes";
        /// <summary>
        /// Lowest SumUnusedAmount seen in the current series of passes; passes continue while it
        /// keeps dropping, and the value is appended to the individual's Values.
        /// </summary>
        private int best_length = int.MaxValue;
        private string FirstPieceText = Resources2.NullString;
        private string FirstPatternText = Resources2.NullString;
        /// <summary>
        /// Fewest stock lengths used by any report built so far; int.MaxValue means no report has
        /// been built since standby.
        /// </summary>
        private int cut_num = int.MaxValue;
        /// <summary>
        /// True for the first pass over a group window, when the first current_group_num groups are
        /// unsealed at once; the completion handler clears it after taking the baseline.
        /// </summary>
        private bool Is_First_Calc_of_First_DNA = true;
        private StringBuilder status_sb = new StringBuilder();
        /// <summary>
        /// The comparers are static and shared, since Sort only reads them.
        /// </summary>
        private static GenomeFitnessComparer fitness_comparer = new GenomeFitnessComparer();
        private static GenomeIndexComparer index_comparer = new GenomeIndexComparer();
        private static SequenceWeightComparer weight_comparer = new SequenceWeightComparer();
        /// <summary>
        /// Lets Show_Message marshal itself onto the UI thread through Invoke.
        /// </summary>
        private delegate void StatusSetter(string str);

        /// <summary>
        /// Builds the controls and wires the handlers. The cut-loss, rough, border, Gen, Depth,
        /// Release_Num boxes and the form location are two-way bound to saved settings, while
        /// Wild_Num and PlusBlock_Num only take their starting text from settings. The worker
        /// supports cancellation, which the Stop and repeat buttons rely on.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingForm));
            this.Timer_main = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker_WorkNest = new System.ComponentModel.BackgroundWorker();
            this.RitchTextBox_Clipboad = new System.Windows.Forms.RichTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.text_copy_button = new System.Windows.Forms.ToolStripMenuItem();
            this.csv_copy_button = new System.Windows.Forms.ToolStripMenuItem();
            this.button_repeat = new System.Windows.Forms.Button();
            this.label_Message = new System.Windows.Forms.Label();
            this.button_Break = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.TextBox_cutloss = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.Time_Status = new System.Windows.Forms.ToolStripStatusLabel();
            this.normal_status = new System.Windows.Forms.ToolStripStatusLabel();
            this.checkBox_Rough = new System.Windows.Forms.CheckBox();
            this.textBox_BorderAvgMultiple = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_WildNum = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_Release_Num = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_ind_num = new System.Windows.Forms.TextBox();
            this.checkBox_PAT = new System.Windows.Forms.CheckBox();
            this.WebLink = new System.Windows.Forms.LinkLabel();
            this.textBox_GenDepth = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_PlusBlockNum = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Timer_main
            // 
            this.Timer_main.Interval = 500;
            this.Timer_main.Tick += new System.EventHandler(this.Timer_main_Tick);
            // 
            // backgroundWorker_WorkNest
            // 
            this.backgroundWorker_WorkNest.WorkerReportsProgress = true;
            this.backgroundWorker_WorkNest.WorkerSupportsCancellation = true;
            this.backgroundWorker_WorkNest.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_WorkNest_DoWork);
            this.backgroundWorker_WorkNest.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_WorkNest_RunWorkerCompleted);
            // 
            // RitchTextBox_Clipboad
            // 
            this.RitchTextBox_Clipboad.AcceptsTab = true;
            this.RitchTextBox_Clipboad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RitchTextBox_Clipboad.BackColor = Color.FromArgb(80, 95, 60);
            this.RitchTextBox_Clipboad.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RitchTextBox_Clipboad.Cursor = System.Windows.Forms.Cursors.Default;
            this.RitchTextBox_Clipboad.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.RitchTextBox_Clipboad.HideSelection = false;
            this.RitchTextBox_Clipboad.Location = new System.Drawing.Point(12, 48);
            this.RitchTextBox_Clipboad.MinimumSize = new System.Drawing.Size(568, 287);
            this.RitchTextBox_Clipboad.Name = "RitchTextBox_Clipboad";
            this.RitchTextBox_Clipboad.ReadOnly = true;
            this.RitchTextBox_Clipboad.Size = new System.Drawing.Size(722, 396);
            this.RitchTextBox_Clipboad.TabIndex = 3;
            this.RitchTextBox_Clipboad.TabStop = false;
            this.RitchTextBox_Clipboad.Text = OBVETEC.Nesting.Blizzard.Properties.Resources2.NullString;
            this.RitchTextBox_Clipboad.WordWrap = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = SystemColors.Info;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.text_copy_button,
            this.csv_copy_button});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStrip1.Size = new System.Drawing.Size(155, 48);
            // 
            // text_copy_button
            // 
            this.text_copy_button.Name = "text_copy_button";
            this.text_copy_button.Size = new System.Drawing.Size(154, 22);
            this.text_copy_button.Text = "Text形式でコピー";
            this.text_copy_button.Click += new System.EventHandler(this.text_copy_button_Click);
            // 
            // csv_copy_button
            // 
            this.csv_copy_button.Name = "csv_copy_button";
            this.csv_copy_button.Size = new System.Drawing.Size(154, 22);
            this.csv_copy_button.Text = "CSV形式でコピー";
            this.csv_copy_button.Click += new System.EventHandler(this.csv_copy_button_Click);
            // 
            // button_repeat
            // 
            this.button_repeat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_repeat.BackColor = System.Drawing.Color.Silver;
            this.button_repeat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_repeat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_repeat.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_repeat.ForeColor = Color.FromArgb(44, 44, 99);
            this.button_repeat.Location = new System.Drawing.Point(668, 4);
            this.button_repeat.Name = "repeatButton";
            this.button_repeat.Padding = new Padding(1);
            this.button_repeat.Size = new System.Drawing.Size(69, 22);
            this.button_repeat.TabIndex = 16;
            this.button_repeat.Text = "やり直し";
            this.button_repeat.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_repeat.UseVisualStyleBackColor = false;
            this.button_repeat.Click += new System.EventHandler(this.button_repeat_Click);
            // 
            // label_Message
            // 
            this.label_Message.AutoSize = true;
            this.label_Message.BackColor = System.Drawing.Color.Black;
            this.label_Message.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_Message.ForeColor = System.Drawing.Color.Cyan;
            this.label_Message.Location = new Point(71, 18);
            this.label_Message.Margin = new Padding(3);
            this.label_Message.Name = "message_label";
            this.label_Message.Size = new System.Drawing.Size(29, 12);
            this.label_Message.TabIndex = 2;
            this.label_Message.Text = "test";
            // 
            // button_Break
            // 
            this.button_Break.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Break.BackColor = System.Drawing.Color.Silver;
            this.button_Break.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_Break.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Break.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_Break.ForeColor = Color.FromArgb(44, 44, 99);
            this.button_Break.Location = new System.Drawing.Point(592, 4);
            this.button_Break.Name = "stopButton";
            this.button_Break.Padding = new Padding(1);
            this.button_Break.Size = new System.Drawing.Size(73, 22);
            this.button_Break.TabIndex = 20;
            this.button_Break.Text = "計算中止";
            this.button_Break.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_Break.UseVisualStyleBackColor = false;
            this.button_Break.Click += new System.EventHandler(this.button_Break_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.ForeColor = System.Drawing.SystemColors.Info;
            this.label6.Location = new Point(7, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(33, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "切代";
            // 
            // TextBox_cutloss
            // 
            this.TextBox_cutloss.BackColor = System.Drawing.Color.Yellow;
            this.TextBox_cutloss.CausesValidation = false;
            this.TextBox_cutloss.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "cutloss", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.TextBox_cutloss.ImeMode = ImeMode.Off;
            this.TextBox_cutloss.Location = new System.Drawing.Point(46, 13);
            this.TextBox_cutloss.MaxLength = 3;
            this.TextBox_cutloss.Name = "cut_loss_box";
            this.TextBox_cutloss.RightToLeft = RightToLeft.Yes;
            this.TextBox_cutloss.ShortcutsEnabled = false;
            this.TextBox_cutloss.Size = new System.Drawing.Size(19, 19);
            this.TextBox_cutloss.TabIndex = 1;
            this.TextBox_cutloss.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.cutloss;
            this.TextBox_cutloss.WordWrap = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Menu;
            this.statusStrip1.GripStyle = ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.Time_Status,
            this.normal_status});
            this.statusStrip1.Location = new System.Drawing.Point(0, 454);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(744, 22);
            this.statusStrip1.TabIndex = 24;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.AutoSize = false;
            this.toolStripProgressBar1.BackColor = System.Drawing.Color.Black;
            this.toolStripProgressBar1.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.toolStripProgressBar1.ForeColor = System.Drawing.Color.Blue;
            this.toolStripProgressBar1.Margin = new Padding(0);
            this.toolStripProgressBar1.MarqueeAnimationSpeed = 300;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Padding = new Padding(3);
            this.toolStripProgressBar1.Size = new System.Drawing.Size(54, 22);
            this.toolStripProgressBar1.Step = 1;
            // 
            // Time_Status
            // 
            this.Time_Status.ActiveLinkColor = System.Drawing.Color.Black;
            this.Time_Status.AutoSize = false;
            this.Time_Status.BackColor = System.Drawing.SystemColors.Menu;
            this.Time_Status.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.Time_Status.ForeColor = System.Drawing.Color.Black;
            this.Time_Status.Margin = new Padding(0);
            this.Time_Status.Name = "Time_Status";
            this.Time_Status.Padding = new Padding(3);
            this.Time_Status.Size = new System.Drawing.Size(120, 22);
            // 
            // normal_status
            // 
            this.normal_status.BackColor = System.Drawing.SystemColors.Menu;
            this.normal_status.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.normal_status.Font = new System.Drawing.Font("Arial Narrow", 9F);
            this.normal_status.ForeColor = System.Drawing.Color.Black;
            this.normal_status.Margin = new Padding(0);
            this.normal_status.Name = "normal_status";
            this.normal_status.Padding = new Padding(3);
            this.normal_status.Size = new System.Drawing.Size(555, 22);
            this.normal_status.Spring = true;
            this.normal_status.TextAlign = ContentAlignment.MiddleRight;
            // 
            // checkBox_Rough
            // 
            this.checkBox_Rough.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox_Rough.AutoSize = true;
            this.checkBox_Rough.Checked = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.rough;
            this.checkBox_Rough.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Rough.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "rough", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_Rough.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkBox_Rough.Location = new Point(540, 7);
            this.checkBox_Rough.Name = "checkBox_Rough";
            this.checkBox_Rough.Size = new System.Drawing.Size(51, 15);
            this.checkBox_Rough.TabIndex = 25;
            this.checkBox_Rough.Text = "rough";
            this.checkBox_Rough.UseVisualStyleBackColor = true;
            // 
            // textBox_BorderAvgMultiple
            // 
            this.textBox_BorderAvgMultiple.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_BorderAvgMultiple.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "Border_Avg_Multiple", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_BorderAvgMultiple.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_BorderAvgMultiple.ImeMode = ImeMode.Disable;
            this.textBox_BorderAvgMultiple.Location = new System.Drawing.Point(511, 4);
            this.textBox_BorderAvgMultiple.Name = "textBox_BorderAvgMultiple";
            this.textBox_BorderAvgMultiple.RightToLeft = RightToLeft.No;
            this.textBox_BorderAvgMultiple.Size = new System.Drawing.Size(20, 18);
            this.textBox_BorderAvgMultiple.TabIndex = 26;
            this.textBox_BorderAvgMultiple.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.Border_Avg_Multiple;
            this.textBox_BorderAvgMultiple.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new Point(443, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 11);
            this.label1.TabIndex = 27;
            this.label1.Text = "Border=";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new Point(443, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 11);
            this.label2.TabIndex = 28;
            this.label2.Text = "Wild_Num=";
            // 
            // textBox_WildNum
            // 
            this.textBox_WildNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_WildNum.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_WildNum.ImeMode = ImeMode.Disable;
            this.textBox_WildNum.Location = new System.Drawing.Point(495, 24);
            this.textBox_WildNum.Name = "textBox_WildNum";
            this.textBox_WildNum.RightToLeft = RightToLeft.No;
            this.textBox_WildNum.Size = new System.Drawing.Size(36, 18);
            this.textBox_WildNum.TabIndex = 29;
            this.textBox_WildNum.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.wild_num;
            this.textBox_WildNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new Point(328, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 11);
            this.label3.TabIndex = 30;
            this.label3.Text = "Release_Num=";
            // 
            // textBox_Release_Num
            // 
            this.textBox_Release_Num.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Release_Num.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "ReleaseNum", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_Release_Num.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_Release_Num.Location = new System.Drawing.Point(410, 24);
            this.textBox_Release_Num.Name = "textBox_Release_Num";
            this.textBox_Release_Num.Size = new System.Drawing.Size(22, 18);
            this.textBox_Release_Num.TabIndex = 31;
            this.textBox_Release_Num.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.ReleaseNum;
            this.textBox_Release_Num.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new Point(238, 28);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 11);
            this.label4.TabIndex = 32;
            this.label4.Text = "Gen=";
            // 
            // textBox_ind_num
            // 
            this.textBox_ind_num.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_ind_num.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "GenObjCount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_ind_num.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_ind_num.Location = new System.Drawing.Point(286, 25);
            this.textBox_ind_num.Name = "textBox_ind_num";
            this.textBox_ind_num.Size = new System.Drawing.Size(31, 18);
            this.textBox_ind_num.TabIndex = 33;
            this.textBox_ind_num.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.GenObjCount;
            this.textBox_ind_num.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // checkBox_PAT
            // 
            this.checkBox_PAT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox_PAT.AutoSize = true;
            this.checkBox_PAT.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkBox_PAT.Location = new Point(540, 24);
            this.checkBox_PAT.Name = "checkBox_PAT";
            this.checkBox_PAT.Size = new System.Drawing.Size(44, 15);
            this.checkBox_PAT.TabIndex = 34;
            this.checkBox_PAT.Text = "PAT";
            this.checkBox_PAT.UseVisualStyleBackColor = true;
            // 
            // WebLink
            // 
            this.WebLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.WebLink.AutoSize = true;
            this.WebLink.LinkColor = System.Drawing.Color.Gold;
            this.WebLink.Location = new Point(657, 30);
            this.WebLink.Name = "linkLabel1";
            this.WebLink.Size = new System.Drawing.Size(77, 12);
            this.WebLink.TabIndex = 35;
            this.WebLink.TabStop = true;
            this.WebLink.Text = "nesting.example";
            this.WebLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.WebLink.VisitedLinkColor = System.Drawing.Color.Gold;
            this.WebLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WebLink_LinkClicked);
            // 
            // textBox_GenDepth
            // 
            this.textBox_GenDepth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_GenDepth.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "GenDepth", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_GenDepth.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_GenDepth.Location = new System.Drawing.Point(286, 4);
            this.textBox_GenDepth.Name = "textBox_GenDepth";
            this.textBox_GenDepth.Size = new System.Drawing.Size(32, 18);
            this.textBox_GenDepth.TabIndex = 37;
            this.textBox_GenDepth.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.GenDepth;
            this.textBox_GenDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new Point(238, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(39, 11);
            this.label5.TabIndex = 36;
            this.label5.Text = "Depth=";
            // 
            // textBox_PlusBlockNum
            // 
            this.textBox_PlusBlockNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_PlusBlockNum.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_PlusBlockNum.Location = new System.Drawing.Point(410, 3);
            this.textBox_PlusBlockNum.Name = "textBox_PlusBlockNum";
            this.textBox_PlusBlockNum.Size = new System.Drawing.Size(22, 18);
            this.textBox_PlusBlockNum.TabIndex = 39;
            this.textBox_PlusBlockNum.Text = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.plus_block_num;
            this.textBox_PlusBlockNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label7.Location = new Point(328, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(81, 11);
            this.label7.TabIndex = 38;
            this.label7.Text = "PlusBlock_Num=";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(744, 476);
            this.Controls.Add(this.textBox_PlusBlockNum);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBox_GenDepth);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.WebLink);
            this.Controls.Add(this.checkBox_PAT);
            this.Controls.Add(this.textBox_Release_Num);
            this.Controls.Add(this.textBox_ind_num);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox_WildNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_BorderAvgMultiple);
            this.Controls.Add(this.checkBox_Rough);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.TextBox_cutloss);
            this.Controls.Add(this.button_Break);
            this.Controls.Add(this.button_repeat);
            this.Controls.Add(this.RitchTextBox_Clipboad);
            this.Controls.Add(this.label_Message);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default, "Form_StartPosition", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ForeColor = System.Drawing.SystemColors.Info;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.Form_StartPosition;
            this.MinimumSize = new System.Drawing.Size(750, 500);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Blizzard-GA ver1.00";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.contextMenuStrip1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// InitializeComponent must run first, since every later step touches controls it creates.
        /// </summary>
        public NestingForm()
        {
            this.InitializeComponent();//フォームデザイナで設定した内容をもとに初期化などを行う
            this.Size = global::OBVETEC.Nesting.Blizzard.Properties.Settings.Default.size;

            // The key is computed once here; Read_Pieces and the result checks read it later.
            machine_key = hasher.ToHashKey(hasher.Encode());

            // The link covers the first 30 characters of the label text.
            WebLink.Links.Add(0, 30, "http://nesting.example/index.html");
            // Clears stale clipboard content so that state 0 does not immediately take old text as
            // a piece list.
            Clipboard.Clear();
            // Puts the form into state 0 and starts the timer at FastInterval.
            this.Set_Standby_State();

        }


        /// <summary>
        /// The timer is stopped while Do_State runs, because Show_Message and the Refresh calls can
        /// pump messages and would otherwise let another tick re-enter the state machine.
        /// </summary>
        private void Timer_main_Tick(object sender, System.EventArgs e)
        {

            Timer_main.Stop();
            current_state = Do_State();
            Timer_main.Start();
        }

        /// <summary>
        /// 画面の状態遷移処理を担います。
        /// </summary>
        /// <returns> 次の状態変数 </returns>
        private int Do_State()
        {
            
            switch (current_state)
            {


                // A bad cut-loss value keeps the form in state 0, and the box is reset to its
                // saved value.
                case 0:
                    if (!Is_CutLoss_int_Type())
                    {
                        return 0;
                    }
                    // The piece list is parsed only when ClipboardFormat reports structured
                    // clipboard text; Set_Data_Pieces then clears the clipboard so the same text
                    // cannot be read again as materials.
                    ClipboardFormat fm = new ClipboardFormat();
                    if (fm.IsStructured && this.Set_Data_Pieces())
                    {
                        return 1;
                    }
                    return 0;

                // Stays in state 1 until valid material text is read and every search parameter
                // box holds 1 or more.
                case 1:
                    ClipboardFormat fs = new ClipboardFormat();
                    if (fs.IsValid && this.Set_Data_Materials())
                    {
                        // current_state is still 1 here because the return value has not been
                        // stored yet, so Set_Board_State takes its state-1 branch and sets up the
                        // searching screen.
                        Set_Board_State();

                        
                        button_repeat.Enabled = false;

                        
                        // Start_GA launches the first background pass; the text box is cleared
                        // afterwards so results replace the explanation.
                        Start_GA();

                        RitchTextBox_Clipboad.Text = "";

                        return 2;
                    }

                    return 1;
                // Each tick in state 2 toggles the label's Enabled flag, so at SlowInterval the
                // message blinks.
                case 2:
                    Timer_main.Interval = SlowInterval;
                    this.label_Message.Enabled = !(label_Message.Enabled);

                    this.Show_Result_List();

                    this.Each_SecondJob();

                    // Without matching keys the report text is not shown, so only the count of
                    // stock used, which Get_Report_Text still records in cut_num, is displayed.
                    if (this.machine_key == null || this.license_key == null ||
                        !this.machine_key.SameKeyAs(this.license_key))
                    {
                        if (cut_num != Int32.MaxValue)
                        {
                            this.Show_Message(" 現在の解は、" + cut_num.ToString() + "本使用しています。");

                        }
                    }
                        return 2;

 
                // Any unknown state sends the form back to waiting for pieces.
                default:
                    return 0;
            }
        }


        /// <summary>
        /// 指定されたメッセージを、別の非同期処理中において、
        /// 表示を行うための、実体メソッド
        /// </summary>
        /// <param name="str">非同期処理中に表示したい文字列</param>
        private void Show_Message(string str)
        {
            // When called from a non-UI thread, it re-invokes itself synchronously on the UI
            // thread; DoEvents then lets the new text paint at once.
            if (this.InvokeRequired)
            {
                StatusSetter d = new StatusSetter(Show_Message);
                this.Invoke(d, new object[] { str });
            }
            else
            {
                this.RitchTextBox_Clipboad.Text = str;
                Application.DoEvents();
            }



        }

        /// <summary>
        /// Refreshes the elapsed time, the progress bar and the status line; it is only reached in
        /// state 2, after Read_Materials has ensured generation_depth is at least 1.
        /// </summary>
        private void Each_SecondJob()
        {
            this.now_time = DateTime.Now;
            this.elapsed = this.now_time - this.start_time;

            // A TimeSpan string such as 00:01:23.4567890 is cut to its first 12 characters,
            // 00:01:23.456.
            if (12 < elapsed.ToString().Length)
            { this.Time_Status.Text = elapsed.ToString().Substring(0, 12); }
            else
            { this.Time_Status.Text = elapsed.ToString(); }

            // Example: generation 3 of 10 gives 3 * 100 / 10 = 30; current_age can reach
            // generation_depth, which gives 100.
            this.toolStripProgressBar1.Value = current_age * 100 / generation_depth;

            // status_sb is reused on every tick, so it is emptied first.
            this.status_sb.Remove(0, this.status_sb.Length);


            // GC.GetTotalMemory(false) counts bytes without forcing a collection; dividing by
            // 1,000,000 gives megabytes shown to one decimal place.
            float megabytes = GC.GetTotalMemory(false) / 1000000.0F;

            this.status_sb.Append("Gen= ");

            status_sb.Append(individual_index.ToString());
            status_sb.Append("/");
            status_sb.Append(individual_count.ToString());
            status_sb.Append(" :Generation= ");
            status_sb.Append(current_age.ToString());
            status_sb.Append("/");
            status_sb.Append(generation_depth.ToString());

            status_sb.Append(" : Result=");
            status_sb.Append(this.mt_result_table.Count.ToString());

            status_sb.Append(" : ");

            status_sb.Append(megabytes.ToString("f1"));

            status_sb.Append(" MByte");

            this.normal_status.Text = status_sb.ToString();


        }


        /// <summary>
        /// cutloss textboxに入っている文字列が整数型っぽいかどうかを調べる
        /// cutlossのnull処理など失敗時の対応を含む <br />
        /// 文字列確認で失敗した場合は cutloss を設定値に戻す
        /// </summary>
        /// <returns>うまくいけばTrue</returns>
        private bool Is_CutLoss_int_Type()
        {
            // A negative number, an unparsable value, a null text or an overflowing value restores
            // the saved cut-loss, focuses the box and selects its three characters (its MaxLength)
            // so the user can retype.
            try
            {
                if (Int32.Parse(TextBox_cutloss.Text) < 0)
                {
                    TextBox_cutloss.Text = Settings.Default.cutloss;
                    TextBox_cutloss.Focus();
                    TextBox_cutloss.Select(0, 3);
                    return false;
                }
                else { return true; }

            }
            catch (System.ArgumentException) { TextBox_cutloss.Text = Settings.Default.cutloss; TextBox_cutloss.Focus(); TextBox_cutloss.Select(0, 3); return false; }
            
            catch (System.FormatException) { TextBox_cutloss.Text = Settings.Default.cutloss; TextBox_cutloss.Focus(); TextBox_cutloss.Select(0, 3); return false; }
            
            catch (System.OverflowException){ TextBox_cutloss.Text = Settings.Default.cutloss; TextBox_cutloss.Focus(); TextBox_cutloss.Select(0, 3); return false; }
               
            
        }
        /// <summary>
        /// 現在の状態に応じて画面の表示を切り替える
        /// </summary>
        private void Set_Board_State()
        {


            switch (current_state)
            {
                // Called from state 0 after the pieces are grouped: it shows the piece summary and
                // prompts for materials.
                case 0:

                    this.Set_After_All_Label_Text();
                    this.Set_Doing_First_Calculation_LabelState();

                    break;
                // Called from state 1 just before the search starts.
                case 1:

                    this.Set_Doing_LabelState_Next();
                    this.Set_Doing_ControlState_Next();

                    break;
                // Reached when Go_Next_Individual ends the search while in state 2: it draws the
                // final list once, then stops the timer so the screen stays put until the repeat
                // button is pressed.
                case 2:

                    this.Show_Result_List();

                    this.Each_SecondJob();

                    this.label_Message.Enabled = true;

                    this.Timer_main.Stop();

                    this.button_Break.Enabled = false;

                    this.button_repeat.Enabled = true;

                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Advances to the next individual, or to the next generation after Evolve, and resets
        /// every token and group before each new pass. Example with 3 individuals and depth 2:
        /// (0,0)→(1,0)→(2,0)→(0,1), and so on; once current_age reaches 2 or Stop has been pressed,
        /// the search ends.
        /// </summary>
        private void Go_Next_Individual()
        {
            if (!stop_requested && current_age < generation_depth)
            {
                individual_index++;
                if (individual_index < individual_count)
                {
                    this.Reset_All_Tokens();
                    current_group_num = piece_groups.Count;
                    Is_First_Calc_of_First_DNA = true;
                    population.LoadFrom(stock_list, individual_index);
                    Start_Pass();
                    return;
                }
                // The last individual of a generation wraps to index 0, and the population evolves
                // before that individual is loaded.
                individual_index = 0;
                current_age++;
                this.Reset_All_Tokens();
                current_group_num = piece_groups.Count;
                Is_First_Calc_of_First_DNA = true;
                population.Evolve();
                population.LoadFrom(stock_list, individual_index);
                Start_Pass();
                return;
            }
            // End of the search: the final result list is flagged for drawing and the board
            // switches to its finished state.
            result_ready = true;
            Set_Board_State();
        }

        /// <summary>
        /// Returns the form to waiting for pieces and empties every piece, group, stock, species
        /// and result table, along with the counters that carried over from the last run.
        /// </summary>
        private void Set_Standby_State()
        {

            this.button_Break.Enabled = false;

            this.TextBox_cutloss.Enabled = true;
            this.TextBox_cutloss.BackColor = Color.Yellow;

            // The copy menu is detached until Show_Result_List has results to offer.
            RitchTextBox_Clipboad.ContextMenuStrip = null;

            RitchTextBox_Clipboad.Text = Resources2.GetPieceExplanation;

            this.button_repeat.Enabled = false;

            this.Timer_main.Enabled = true;
            Timer_main.Interval = FastInterval;

            this.label_Message.Text = Resources2.NullString;

            this.label_Message.ForeColor = Color.Cyan;

            this.Time_Status.Text = Resources2.GetPiece;

            this.normal_status.Text = Resources2.NullString;

            this.toolStripProgressBar1.Value = 0;

            cut_num = Int32.MaxValue;

            elapsed = TimeSpan.Zero;

            this.piece_list.Clear();
            this.piece_groups.Clear();
            this.stock_list.Clear();
            this.stock_species.Clear();

            best_length = Int32.MaxValue;

            this.Is_First_Calc_of_First_DNA = true;

            // A group window of 1 is the starting value; Start_GA replaces it with the full group
            // count.
            this.current_group_num = 1;

            this.mt_result_table.Clear();

            this.current_state = 0;

        }

        private void Set_Doing_First_Calculation_LabelState()
        {

            this.Time_Status.Text = Resources2.GetMaterialMessage;
            this.Refresh();
        }

        /// <summary>
        /// Shows how many pieces there are, how many groups, and their total length, and keeps that
        /// text in FirstPieceText so the material stage can show it again.
        /// </summary>
        private void Set_After_All_Label_Text()
        {

            this.button_repeat.Enabled = true;
            this.TextBox_cutloss.Enabled = false;

            StringBuilder sb = new StringBuilder();
            sb.Append(this.piece_list.Count.ToString());
            sb.AppendLine("ピース");
            sb.Append(this.piece_groups.Count.ToString());
            sb.AppendLine("種類");
            sb.Append("合計");
            sb.Append(this.piece_list.TotalPriority.ToString());
            sb.AppendLine("mm");

            this.RitchTextBox_Clipboad.Text = sb.ToString();
            FirstPieceText = RitchTextBox_Clipboad.Text;

            this.Timer_main.Interval = FastInterval;
        }

        /// <summary>
        /// Combines the saved piece summary with a material summary, built from stock count,
        /// species count and total length, on the searching screen.
        /// </summary>
        private void Set_Doing_LabelState_Next()
        {

            StringBuilder sb2 = new StringBuilder();
            sb2.Append(this.stock_list.Count.ToString());
            sb2.AppendLine(Resources2.Material);
            sb2.Append(this.stock_species.Count.ToString());
            sb2.AppendLine(Resources2.Item);
            sb2.Append(Resources2.Sum);
            sb2.Append(this.stock_list.TotalLength.ToString());
            sb2.AppendLine(Resources2.Millimeters);
            sb2.AppendLine(Resources2.EndGet);

            this.FirstPatternText = sb2.ToString();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine(FirstPieceText);
            sb.AppendLine(FirstPatternText);
            sb.Append(Resources2.NestExplanation);

            this.RitchTextBox_Clipboad.Text = sb.ToString();
            label_Message.ForeColor = Color.Yellow ;
            label_Message.Text = Resources2.NestingMessage;

            this.Timer_main.Enabled = true;
            this.button_Break.Enabled = true;

        }

        /// <summary>
        /// 2回目の計算を開始します
        /// </summary>
        private void Set_Doing_ControlState_Next()
        {

            // Repeat stays disabled and Stop enabled while passes are running; the progress bar
            // restarts from 0.
            this.button_repeat.Enabled = false;

            this.button_Break.Enabled = true;

            this.toolStripProgressBar1.Value = 0;

            this.toolStripProgressBar1.Style = ProgressBarStyle.Continuous;

        }

        /// <summary>
        /// Runs only while result_ready is set. It drops dead sequences if any live one exists,
        /// sorts by weight when PAT is checked (otherwise by default order), keeps the first
        /// num_for_tri entries, and redraws the report.
        /// </summary>
        private void Show_Result_List()
        {
            if (result_ready)
            {
                bool has_live;
                int n;

                result_ready = false;
                has_live = false;

                // The scan stops at the first live sequence, and RemoveDead runs once for the
                // whole table; with no live sequence nothing is removed, and has_live stays false.
                for (n = 0; n < mt_result_table.Count; n++)
                {
                    if (mt_result_table[n].IsLive)
                    {
                        mt_result_table.RemoveDead();
                        has_live = true;
                        break;
                    }
                }

                if (checkBox_PAT.Checked)
                {
                    mt_result_table.Sort(weight_comparer);
                }
                else
                {
                    mt_result_table.Sort();
                }

                // Entries are removed from the end of the sorted list, so the first num_for_tri
                // are kept; a count of 0 empties the list.
                while (num_for_tri < mt_result_table.Count)
                {
                    mt_result_table.RemoveAt(mt_result_table.Count - 1);
                }

                // Building the report also updates cut_num through Get_Report_Text, even when the
                // text is then discarded.
                StringBuilder report = new StringBuilder();
                mt_result_table.ForEach(delegate(Sequence layout)
                {
                    report.Append(this.Get_Report_Text(layout));
                });

                // The report is shown only when machine_key is set and SameKeyAs(license_key)
                // holds; otherwise the text box keeps its current content.
                if (machine_key == null || !machine_key.SameKeyAs(license_key))
                {
                    report.Remove(0, report.Length);
                }
                else
                {
                    report.AppendLine();
                    RitchTextBox_Clipboad.Text = report.ToString();
                }

                button_repeat.Select();

                // A live result shows the success message in cyan. Otherwise the message turns red
                // only if it is not already cyan, so a success shown earlier is not overwritten.
                if (has_live)
                {
                    label_Message.ForeColor = Color.Cyan;
                    label_Message.Text = Resources2.GetAnswer;
                }
                else if (label_Message.ForeColor != Color.Cyan)
                {
                    label_Message.ForeColor = Color.Red;
                    label_Message.Text = Resources2.CantAnswer;
                }

                // From now on the copy menu is available on the result box.
                RitchTextBox_Clipboad.ContextMenuStrip = contextMenuStrip1;
                this.Refresh();
            }
        }

        /// <summary>
        /// Fades the background from black to (0, 84, 252) and back down to (0, 2, 6) over 168
        /// repaints, then restores the original color.
        /// </summary>
        private void Flash_Result_Box()
        {
            Color back = RitchTextBox_Clipboad.BackColor;
            for (int n = 0; n < 85; n++)
            {
                RitchTextBox_Clipboad.BackColor = Color.FromArgb(0, n, n * 3);
                RitchTextBox_Clipboad.Refresh();
            }
            for (int n = 85; n > 1; n--)
            {
                RitchTextBox_Clipboad.BackColor = Color.FromArgb(0, n, n * 3);
                RitchTextBox_Clipboad.Refresh();
            }
            RitchTextBox_Clipboad.BackColor = back;
        }

        /// <summary>
        /// Token.Bonus takes the cut-loss, which state 0 has already checked is a non-negative
        /// integer; the piece list is then parsed, grouped and summarized.
        /// </summary>
        private bool Set_Data_Pieces()
        {
            Token.Bonus = int.Parse(TextBox_cutloss.Text);

            if (this.Read_Pieces())
            {
                this.Group_Pieces();
                this.Set_Board_State();
                Clipboard.Clear();
                RitchTextBox_Clipboad.Text = Resources2.GetMaterialExplanation;
            }
            else
            {
                Clipboard.Clear();
                MessageBox.Show("試用版ではピース総数が100個に制限されています");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a FormatException from the number parsing is caught here; it keeps the form in
        /// state 1.
        /// </summary>
        private bool Set_Data_Materials()
        {
            try
            {
                if (this.Read_Materials())
                {
                    this.Assign_Species();
                }
                else
                {
                    return false;
                }
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Commas are stripped so that thousands separators such as "1,200" parse as 1200. Lines
        /// are split on CR and LF, and the blank entries a CRLF leaves are skipped, while cells are
        /// split on tab, semicolon or colon.
        /// </summary>
        private bool Read_Pieces()
        {
            string text = Clipboard.GetText();
            text = text.Replace(",", null);
            text = text.Trim();

            string[] lines = text.Split(new char[] { '\r', '\n' });

            ClipboardFormat format = new ClipboardFormat();

            // Three-cell rows are label, length, count, and two-cell rows are length, count; the
            // two checks are independent ifs.
            if (format.IsTripleList)
            {
                for (int n = 0; n < lines.Length; n++)
                {
                    if (lines[n].Trim().Length != 0)
                    {
                        string[] cells = lines[n].Split(new char[] { '\t', ';', ':' });
                        int length = int.Parse(cells[1]);
                        int count = int.Parse(cells[2]);
                        string label = cells[0];
                        piece_list.FillWith(length, count, label);
                    }
                }
            }

            if (format.IsPairList)
            {
                for (int n = 0; n < lines.Length; n++)
                {
                    if (lines[n].Trim().Length != 0)
                    {
                        string[] cells = lines[n].Split(new char[] { '\t', ';', ':' });
                        int length = int.Parse(cells[0]);
                        int count = int.Parse(cells[1]);
                        piece_list.FillWith(length, count, Resources2.NullString);
                    }
                }
            }

            // machine_key.Text must hold at least 32 characters for kb to be filled.
            if (machine_key != null)
            {
                for (int n = 0; n < kb.Length; n++)
                {
                    kb[n] = (byte)machine_key.Text[n];
                }
                for (int n = 0; n < iv.Length; n++)
                {
                    iv[n] = (byte)machine_key.Text[n];
                }
            }

            // The sort order of piece_list is what Group_Pieces and later passes see.
            piece_list.Sort();
            piece_list.TrimExcess();
            return true;
        }

        private bool Read_Materials()
        {
            // Stock left by a read that a box stopped is dropped, so the next read adds it once.
            stock_list.Clear();
            // Each nonblank row is length and count; every stock genome is created with the
            // current cut-loss.
            string text = Clipboard.GetText();
            text = text.Replace(",", null);
            text = text.Trim();

            string[] lines = text.Split(new char[] { '\r', '\n' });

            for (int n = 0; n < lines.Length; n++)
            {
                if (lines[n].Trim().Length != 0)
                {
                    string[] cells = lines[n].Split(new char[] { '\t', ';', ':' });
                    int length = int.Parse(cells[0]);
                    int count = int.Parse(cells[1]);
                    stock_list.AddGenomes(length, count, Token.Bonus);
                }
            }

            stock_list.Sort();
            stock_list.TrimExcess();

            // Reading these boxes resets the search to individual 0, generation 0.
            individual_count = int.Parse(textBox_ind_num.Text);
            generation_depth = int.Parse(textBox_GenDepth.Text);
            individual_index = 0;
            current_age = 0;

            // With no individual, no generation or no group released per step there is no search,
            // so the form waits until each of these boxes holds 1 or more.
            if (individual_count < 1 || generation_depth < 1 || int.Parse(textBox_Release_Num.Text) < 1)
            {
                return false;
            }

            // The border is the average spare length per stock times the Border box value.
            // Example: 12000 mm of stock, 9000 mm of pieces and 6 stocks give 500, and a multiple
            // of 2 gives 1000; a negative result, when pieces exceed stock, becomes 0.
            double border = (stock_list.TotalLength - piece_list.TotalPriority) / stock_list.Count;
            border *= int.Parse(textBox_BorderAvgMultiple.Text);
            if (border < 0d)
            {
                border = 0d;
            }

            // The population size comes from the Gen box and the wild rate from the Wild_Num box.
            // Non-numeric input in these boxes throws here, and the form waits until it is
            // corrected.
            population = new Population(stock_list.Count, individual_count, (int)border, float.Parse(textBox_WildNum.Text));

            // Without the file or a machine key, license_key keeps its previous value.
            if (!File.Exists(filename) || machine_key == null)
            {
                return true;
            }

            // Only the first line of the file is decrypted with kb and iv and read as the license
            // key.
            FileStream fs = new FileStream(filename,
               FileMode.Open,
               FileAccess.Read);

            //Rijndaelオブジェクトを作成
            Rijndael des = Rijndael.Create();

            //CryptoStreamオブジェクトの作成
            CryptoStream cs = new CryptoStream(fs,
                des.CreateDecryptor(kb, iv), CryptoStreamMode.Read);

            //読み込むためのStreamReaderオブジェクトを作成
            StreamReader sr = new StreamReader(cs);

            //暗号化された文字列を復号化して読み込む
            string line = sr.ReadLine();

            //閉じる
            sr.Close();
            cs.Close();
            fs.Close();

            license_key = new HashKey(line);
            return true;
        }

        /// <summary>
        /// Every piece is added to piece_groups; the sort then fixes the group order that
        /// Start_Pass's index-based unsealing depends on.
        /// </summary>
        private void Group_Pieces()
        {
            piece_list.ForEach(delegate(Token token)
            {
                piece_groups.AddToken(token);
            });
            piece_groups.Sort();
            piece_groups.TrimExcess();
        }

        /// <summary>
        /// Every stock genome is assigned to a species, which the search evaluates on the worker.
        /// </summary>
        private void Assign_Species()
        {
            stock_list.ForEach(delegate(Genome genome)
            {
                stock_species.Assign(genome);
            });
            stock_species.Sort();
            stock_species.TrimExcess();
        }

        /// <summary>
        /// SortAll puts the stock into the order Build expects; Priority records the generation
        /// shown as "Generation=" in the report.
        /// </summary>
        private Sequence Build_Sequence()
        {
            Sequence layout = new Sequence();
            stock_list.SortAll();
            layout.Build(stock_list, piece_list);
            layout.Priority = current_age;
            return layout;
        }

        /// <summary>
        /// Lists pieces that could not be placed with the shortage, then the yield, then one row
        /// per final, unlinked stock with its pieces and leftover, and finally the number of stock
        /// lengths used.
        /// </summary>
        private string Get_Report_Text(Sequence layout)
        {
            int usedCount = 0;
            StringBuilder report = new StringBuilder();
            StringBuilder rowBuilder = new StringBuilder();

            report.AppendLine();
            report.AppendLine(this.Text);
            report.Append("Generation=");
            report.AppendLine(layout.Priority.ToString());
            report.Append("切代 =");
            report.Append(Token.Bonus.ToString());
            report.AppendLine(" で計算しました");

            layout.ForEach(delegate(Signature part)
            {
                if (!part.IsFinal)
                {
                    report.AppendLine();
                    report.AppendLine("割付不能ピース");

                    for (int nm = 0; nm < part.EntryCount; nm++)
                    {
                        report.Append(part.Ids[nm].ToString("n0"));
                        if (part.Labels[nm].Length != 0)
                        {
                            report.Append("(");
                            report.Append(part.Labels[nm]);
                            report.Append(")");
                        }
                        report.Append("x");
                        report.Append(part.Counts[nm].ToString("n0"));
                        report.AppendLine("本");
                    }

                    report.Append("不足長さ=");
                    report.AppendLine(layout.Score.ToString());
                }
            });

            // Yield is Remainder over total stock length as a percentage, capped at 100 and cut to
            // 5 characters; for example 87.53219 becomes "87.53".
            double yield_rate = (double)layout.Remainder / stock_list.TotalLength;

            yield_rate = yield_rate * 100;

            if (yield_rate > 100) { yield_rate = 100; }

            String str2 = Resources2.NullString;
            if (5 < yield_rate.ToString().Length)
            {
                str2 = yield_rate.ToString().Substring(0, 5);

            }
            else
            {
                str2 = yield_rate.ToString();
            }

            report.Append("歩留=");
            report.Append(str2);
            report.AppendLine("%");
            report.AppendLine();

            // The stock column is padded to 20 characters and each piece entry to 12, each
            // followed by a tab, so rows line up in the text view.
            layout.ForEach(delegate(Signature part)
            {
                if (!part.IsLinked && part.IsFinal)
                {
                    int lineStart = report.Length;
                    report.Append(part.Length.ToString("n0"));
                    report.Append(" ～ ");
                    report.Append(part.Level.ToString());
                    if (part.Counts.Length != 0)
                    {
                        // Only stock rows with piece entries add their Level to the count of stock
                        // used.
                        usedCount += part.Level;
                    }
                    report.Append("本");
                    while (report.Length - lineStart < 20)
                    {
                        report.Append(" ");
                    }
                    report.Append("\t");

                    for (int nm = 0; nm < part.EntryCount; nm++)
                    {
                        rowBuilder.Remove(0, rowBuilder.Length);
                        rowBuilder.Append(part.Ids[nm].ToString("n0"));
                        if (part.Labels[nm].Length != 0)
                        {
                            rowBuilder.Append("(");
                            rowBuilder.Append(part.Labels[nm]);
                            rowBuilder.Append(")");
                        }
                        rowBuilder.Append(" x ");
                        rowBuilder.Append(part.Counts[nm].ToString("n0"));
                        while (rowBuilder.Length < 12)
                        {
                            rowBuilder.Append(" ");
                        }
                        rowBuilder.Append("\t");
                        report.Append(rowBuilder.ToString());
                    }

                    if (part.EntryCount != 0)
                    {
                        // The leftover drops one cut-loss. Example with a cut-loss of 3: a span of
                        // 2 prints 2, a span of 3 prints the cut-loss word, and a span of 53
                        // prints 50.
                        int norm = part.Span;

                        if (norm < Token.Bonus)
                        {
                            report.Append("残＝");
                            report.AppendLine(norm.ToString("n0"));
                            return;
                        }
                        if (norm == Token.Bonus && Token.Bonus != 0)
                        {
                            report.AppendLine("残＝切代");
                            return;
                        }
                        norm = norm - Token.Bonus;
                        report.Append("残＝");
                        report.AppendLine(norm.ToString("n0"));
                        return;
                    }

                    // Stock with no pieces reports its whole length as leftover.
                    report.Append("残＝");
                    report.AppendLine(part.Length.ToString("n0"));
                }
            });

            // cut_num keeps the smallest count over every report built since standby, including
            // reports built for copying.
            if (usedCount < cut_num)
            {
                cut_num = usedCount;
            }

            report.AppendLine();
            report.AppendLine(usedCount.ToString() + "本使用します");
            report.AppendLine("*******************************************************");

            return report.ToString();
        }

        /// <summary>
        /// Builds the same layout as a tab-separated table. Each piece entry takes three columns,
        /// and columnCount is the largest entry count of any part, non-final parts included.
        /// </summary>
        private string Get_Table_Text(Sequence layout)
        {
            StringBuilder table = new StringBuilder();
            int columnCount;

            table.Append(this.Text);
            table.Append("Nest=");
            table.AppendLine(layout.Label);

            table.AppendLine("DivNum=");
            table.AppendLine(layout.Priority.ToString());

            table.Append("切代 =");
            table.Append(Token.Bonus.ToString());
            table.AppendLine(" で計算しました");

            table.AppendLine();

            columnCount = 0;
            layout.ForEach(delegate(Signature part)
            {
                if (part.EntryCount > columnCount)
                {
                    columnCount = part.EntryCount;
                }
            });

            table.Append("材料\t本数\t");

            for (int i = 0; i < columnCount; i++)
            {
                table.Append("ピース\t符号\t本数\t");

            }

            table.AppendLine("残");

            layout.ForEach(delegate(Signature part)
            {
                if (!part.IsLinked && part.IsFinal)
                {
                    table.Append(part.Length.ToString("n0") + "\t" + part.Level.ToString() + "\t");

                    for (int nm = 0; nm < part.EntryCount; nm++)
                    {
                        table.Append(part.Ids[nm].ToString("n0") + "\t" + part.Labels[nm] + "\t" + part.Counts[nm].ToString("n0") + "\t");
                    }

                    // Rows with fewer entries are padded with 3 tabs per missing entry so that the
                    // leftover lands in the last column; for example, 4 columns and 2 entries give
                    // 6 tabs.
                    if (part.EntryCount < columnCount)
                    {
                        int missing = columnCount - part.EntryCount;
                        for (int tab = 0; tab < missing * 3; tab++)
                        {
                            table.Append("\t");
                        }
                    }

                    if (part.EntryCount != 0)
                    {
                        int norm = part.Span;

                        if (norm < Token.Bonus)
                        {
                            table.AppendLine(norm.ToString("n0"));
                            return;
                        }
                        // Unlike the text report, this writes the cut-loss number rather than a
                        // word.
                        if (norm == Token.Bonus && Token.Bonus != 0)
                        {
                            table.AppendLine(Token.Bonus.ToString());
                            return;
                        }
                        norm = norm - Token.Bonus;
                        table.AppendLine(norm.ToString("n0"));
                        return;
                    }

                    table.AppendLine(part.Length.ToString("n0"));
                }
            });

            layout.ForEach(delegate(Signature part)
            {
                if (!part.IsFinal)
                {
                    table.AppendLine();
                    table.AppendLine("割付不能ピース");

                    for (int nm = 0; nm < part.EntryCount; nm++)
                    {
                        table.Append(part.Ids[nm].ToString("n0"));
                        table.Append("\t(");
                        table.Append(part.Labels[nm]);
                        table.Append(")\t x \t");
                        table.Append(part.Counts[nm].ToString("n0"));
                        table.AppendLine("\t本");
                    }

                    table.Append("不足長さ=\t");
                    table.AppendLine(layout.Score.ToString());
                }
            });

            double yield_rate = (double)layout.Remainder / stock_list.TotalLength;

            yield_rate = yield_rate * 100;

            if (yield_rate > 100) { yield_rate = 100; }

            String str2 = Resources2.NullString;
            if (5 < yield_rate.ToString().Length)
            {
                str2 = yield_rate.ToString().Substring(0, 5);

            }
            else
            {
                str2 = yield_rate.ToString();
            }


            table.AppendLine();
            table.Append("歩留=");
            table.Append(str2);
            table.AppendLine("%");

            table.AppendLine("*******************************************************");
            table.AppendLine();


            return table.ToString();
        }

        /// <summary>
        /// ここで割付を開始する
        /// </summary>
        private void Start_GA()
        {
            // first_divided_num comes from settings and is clamped to the group count.
            this.first_divided_num = Settings.Default.first_block_num;
            if (piece_groups.Count < first_divided_num)
            {
                first_divided_num = piece_groups.Count;
            }

            this.current_group_num = piece_groups.Count;
            this.Is_First_Calc_of_First_DNA = true;

            // The result list cap comes from saved settings, not from a box.
            this.num_for_tri = Settings.Default.ans_num;
            this.num_for_tri_heavy = int.Parse(textBox_Release_Num.Text);
            // In rough mode, when the group count exceeds 10 steps of the release size, the step
            // becomes a tenth of the group count. Example: 250 groups with a release size of 5
            // give 50 > 10, so the step becomes 25; it stays at least 1, because this branch needs
            // more than 10 groups.
            if (piece_groups.Count / num_for_tri_heavy > 10 && checkBox_Rough.Checked)
            {
                this.num_for_tri_heavy = piece_groups.Count / 10;
            }
            this.num_for_tri_light = int.Parse(textBox_Release_Num.Text);

            // Loads individual 0 into stock_list before the first pass; start_time anchors the
            // elapsed time shown in the status bar.
            population.LoadFrom(stock_list, individual_index);

            start_time = DateTime.Now;

            Start_Pass();
        }

        /// <summary>
        /// A first pass unseals the first current_group_num groups. A later pass scans from index
        /// current_group_num - 1, unseals the first sealed group it finds, and re-sorts the stock
        /// by fitness. It must be called only while the worker is idle, which the completion
        /// handler guarantees by calling it after each run ends.
        /// </summary>
        private void Start_Pass()
        {
            int n = this.piece_groups.Count;
            int m = 0;

            if (this.Is_First_Calc_of_First_DNA)
            {
                int count = 0;
                for (int x = 0; x < n; x++)
                {
                    if (count == this.current_group_num)
                    {
                        break;
                    }

                    this.piece_groups[x].IsSealed = false;

                    count++;
                }
            }
            else
            {
                for (int xq = this.current_group_num - 1; xq < n; xq++)
                {

                    if (this.num_for_tri_light == m) { break; }

                    if (this.piece_groups[xq].IsSealed == true)
                    {
                        this.piece_groups[xq].IsSealed = false;
                        m++;
                        break;
                    }
                }

                this.stock_list.Sort(fitness_comparer);
            }

            this.backgroundWorker_WorkNest.RunWorkerAsync();         /* ここで割付を開始する */

        }

        /// <summary>
        /// BackgroundWorkerが使う他のスレッドで動くメソッド
        /// </summary>
        private void backgroundWorker_WorkNest_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread and evaluates the stock and groups in place; it can see
            // the cancellation that Stop and repeat request.
            BackgroundWorker worker = sender as BackgroundWorker;
            stock_species.Evaluate(stock_list, piece_groups, worker, e);
        }

        /// <summary>
        /// After each pass: a cancelled pass stops here. The first pass sets best_length, any
        /// improvement runs another pass, a sealed group left over runs another pass, and a
        /// one-time threshold reset may reopen everything. Otherwise the sequence is recorded and
        /// the group window shrinks or the next individual is loaded.
        /// </summary>
        private void backgroundWorker_WorkNest_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {

                // A cancelled pass does nothing more, since Stop has already ended the search
                // through Go_Next_Individual.
                return;
            }

            // The first pass of a window only records the baseline unused amount, then passes
            // continue.
            if (this.Is_First_Calc_of_First_DNA)
            {
                best_length = this.piece_list.SumUnusedAmount();

                Is_First_Calc_of_First_DNA = false;

                this.Start_Pass();
                return;
            }

            if (this.piece_list.SumUnusedAmount() < best_length)
            {

                best_length = this.piece_list.SumUnusedAmount();
                Start_Pass();

                return;
            }

            // While any group is still sealed, Start_Pass has another group to unseal, so
            // the search goes on before a result is taken.
            bool sealed_group_exists = false;

            foreach (TokenGroup group in piece_groups)
            {
                if (group.IsSealed)
                {
                    sealed_group_exists = true;
                    break;
                }
            }

            if (sealed_group_exists)
            {

                Start_Pass();

                return;
            }

            // If any genome's raw fitness reaches the last group level that holds a token, the
            // thresholds and scaling are cleared, all groups are reopened, and the window is
            // searched once more.
            if (!threshold_retried)
            {
                int level = piece_groups.LastLevelWithToken();
                bool reached = false;

                foreach (Genome genome in stock_list)
                {
                    if (level <= genome.RawFitness())
                    {
                        reached = true;
                        break;
                    }
                }

                if (reached)
                {
                    threshold_retried = true;

                    foreach (Genome scaled in stock_list)
                    {
                        scaled.IsScaled = false;
                        scaled.Threshold = 0;
                    }

                    foreach (TokenGroup sealed_group in piece_groups)
                    {
                        sealed_group.IsSealed = false;
                    }

                    Start_Pass();
                    return;
                }
            }

            // Cleared here so the next group window gets its own retry.
            threshold_retried = false;

            // result_ready becomes true only when the built sequence is new to the table, and
            // stays so until Show_Result_List has redrawn it.
            result_ready |= mt_result_table.AddIfNew(this.Build_Sequence());

            // The best unused amount of this window is stored on the individual for Evolve to use.
            population[individual_index].Values.Add(best_length);

            // Example with 20 groups and a step of 5: the window goes 20→15→10→5→0, the 0 is
            // clamped to 1, and after the pass at 1 the next individual is loaded.
            if (current_group_num != 1)
            {
                this.Reset_All_Tokens();
                Is_First_Calc_of_First_DNA = true;
                current_group_num -= num_for_tri_heavy;
                if (current_group_num < 1)
                {
                    current_group_num = 1;
                }
                population.LoadFrom(stock_list, individual_index);
                Start_Pass();
                return;
            }

            // total_time records the elapsed time when an individual finishes.
            total_time = DateTime.Now - start_time;

            this.Go_Next_Individual();
        }

        /// <summary>
        /// Marks every token unused and unreserved, seals every group, unlocks and empties every
        /// genome, restores index order, and reloads the current individual, so each new window
        /// starts from the same state.
        /// </summary>
        private void Reset_All_Tokens()
        {
            piece_list.ForEach(delegate(Token token)
            {
                token.IsUsed = false;
                token.IsReserved = false;
            });

            piece_groups.ForEach(delegate(TokenGroup group)
            {
                group.IsSealed = true;
            });

            stock_list.ForEach(delegate(Genome genome)
            {
                genome.IsLocked = false;
                genome.Clear();
            });

            stock_list.Sort(index_comparer);

            population.LoadFrom(stock_list, individual_index);
        }

        /// <summary>
        /// Requests cancellation and then ends the search at once: with stop_requested set,
        /// Go_Next_Individual flags the results and, from state 2, shows the final list and stops
        /// the timer.
        /// </summary>
        private void button_Break_Click(object sender, EventArgs e)
        {
            backgroundWorker_WorkNest.CancelAsync();
            button_Break.Enabled = false;
            stop_requested = true;
            this.Go_Next_Individual();
        }

        private void button_repeat_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            // Standby clears all tables and the result list, so the next run starts empty. A search
            // that Stop left running still reads them, so it is cancelled and waited for first.
            while (backgroundWorker_WorkNest.IsBusy)
            {
                backgroundWorker_WorkNest.CancelAsync();
                Application.DoEvents();
            }
            backgroundWorker_WorkNest.Dispose();
            Thread.Sleep(10);
            // Clearing the flag lets the next run step through its individuals again.
            stop_requested = false;
            current_state = 0;
            this.Set_Standby_State();
        }

        /// <summary>
        /// Copies the text report of every listed sequence regardless of keys; building it also
        /// updates cut_num.
        /// </summary>
        private void text_copy_button_Click(object sender, EventArgs e)
        {
            StringBuilder text = new StringBuilder();
            mt_result_table.ForEach(delegate(Sequence layout)
            {
                text.Append(this.Get_Report_Text(layout));
            });
            Clipboard.SetText(text.ToString());
        }

        /// <summary>
        /// The table copy is offered only when both keys exist and match.
        /// </summary>
        private void csv_copy_button_Click(object sender, EventArgs e)
        {
            if (machine_key == null || license_key == null || !machine_key.SameKeyAs(license_key))
            {
                return;
            }

            StringBuilder csv = new StringBuilder();
            mt_result_table.ForEach(delegate(Sequence layout)
            {
                csv.Append(this.Get_Table_Text(layout));
            });
            Clipboard.SetText(csv.ToString());
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Every saved box is written back explicitly before saving, bound or not, since a
            // setting left unassigned may be saved empty.
            Settings.Default.cutloss = TextBox_cutloss.Text;
            Settings.Default.rough = checkBox_Rough.Checked;
            Settings.Default.Border_Avg_Multiple = textBox_BorderAvgMultiple.Text;
            Settings.Default.wild_num = textBox_WildNum.Text;
            Settings.Default.GenObjCount = textBox_ind_num.Text;
            Settings.Default.GenDepth = textBox_GenDepth.Text;
            Settings.Default.ReleaseNum = textBox_Release_Num.Text;
            // The window size is saved here, while the location is saved through its data binding.
            Settings.Default.size = this.Size;
            Settings.Default.Save();
        }

        private void WebLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Mono cannot shell-open a URL on Unix, so there the desktop's opener is handed it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                System.Diagnostics.Process.Start("xdg-open", e.Link.LinkData.ToString());
                return;
            }
            // On other platforms the link target is passed to the system shell to open.
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }
    }
}
