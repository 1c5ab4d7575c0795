/*
 * Reads tab-separated text files that describe components, their dependencies, a topological order
 * and per-file fan-in and fan-out lists, and charts them in a Windows Forms window. Each component
 * is drawn as a gradient circle whose diameter grows with the square root of its size times a
 * scale factor. The circles are packed by a grid scan into an off-screen bitmap, which is then
 * copied to the form, and each member file gets a small circle placed inside its component. Main
 * loads the data before Application.Run, so the Paint handler finds ComponentsAL, ComponentsHash
 * and FilesHash already filled. Clicks, the checkboxes and the View menu then draw dependency
 * lines onto the same bitmap and recopy it. A set of flags decides whether the next redraw reuses
 * the cached bitmap or lays everything out again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using GetCoordinatesNS;

namespace ComponentCharter
{
    public partial class MakeChart : System.Windows.Forms.Form
    {
        /// <summary>
        /// Scan cursor for getAvailableCoordinate. It keeps its value between calls, so each
        /// component's search resumes where the previous one stopped. DrawComponentCircles resets
        /// it to 1,1 before each layout.
        /// </summary>
        private int X = 1;
        private int Y = 1;
        /// <summary>
        /// Stays 0 until the first paint sets it to 25. It is the inset of the drawing area and the
        /// offset that onMouseMove subtracts from mouse positions.
        /// </summary>
        private int m_margin = 0;
        /// <summary>
        /// Sum of all component sizes from the component file. beforeOnPaintForm uses it to derive
        /// the initial scale.
        /// </summary>
        private int totalSize = 0;
        /// <summary>
        /// Rectangles already given to circles in the current layout. getAvailableCoordinate
        /// appends to it, while the upper-left fallback placements are never added.
        /// </summary>
        private ArrayList usedCoordinates = new ArrayList();
        /// <summary>
        /// Graphics of the form's screen surface, recreated on every paint. Its VisibleClipBounds
        /// sizes the bitmap, and every finished drawing step copies compImage through it.
        /// </summary>
        private System.Drawing.Graphics g;
        /// <summary>
        /// Integer scale factor applied to every circle diameter. It is kept at least 1 on paint
        /// and on Draw, and the automatic shrinking in DrawComponentCircles never takes it below 2.
        /// </summary>
        private int multiply;
        /// <summary>
        /// One component: its member file names and the component names it depends on are the keys
        /// of the two hashtables, with empty-string values. Coordinates is its bounding square
        /// relative to the margin-translated origin.
        /// </summary>
        public class Component
        {
            public string Name;
            public int Size;
            public Hashtable Member;
            public Hashtable DependsOn;
            public Rectangle Coordinates;
            public Component()
            {
                Name = "";
                Size = 0;
                Member = new Hashtable();
                DependsOn = new Hashtable();
                Coordinates = new Rectangle();
            }
        } //end of Class Component

        /// <summary>
        /// One source file with the names of the files it reaches (FanOuts) and of the files that
        /// reach it (FanIns) as hashtable keys. Coordinates is the small square set by
        /// upDateCoordinatesOfFiles.
        /// </summary>
        public class File
        {
            public string Name;
            public int fanInSize;
            public int fanOutSize;
            public Hashtable FanOuts;
            public Hashtable FanIns;
            public Rectangle Coordinates;
            public File()
            {
                Name = "";
                fanInSize = fanOutSize = 0;
                FanOuts = new Hashtable();
                FanIns = new Hashtable();
                Coordinates = new Rectangle();
            }
        }  //end of Class File
        /// <summary>
        /// Components in topological-sort order; drawing and hit-testing walk this list, so earlier
        /// entries are placed first and win on overlapping clicks.
        /// </summary>
        private ArrayList ComponentsAL = new ArrayList();
        /// <summary>
        /// Component name to Component; used to resolve DependsOn keys into rectangles.
        /// </summary>
        private Hashtable ComponentsHash = new Hashtable();
        /// <summary>
        /// File name to File, merged from the fan-in and fan-out files.
        /// </summary>
        private Hashtable FilesHash = new Hashtable();
        private TextBox textBox1;
        private Button buttonMultiply;
        /// <summary>
        /// Mouse position already shifted by m_margin into the bitmap's translated coordinates.
        /// Click and DoubleClick have no position of their own, so they read it from here.
        /// </summary>
        private int mouseX;
        private int mouseY;
        /// <summary>
        /// Set when the dependency checkbox is unchecked, so the next DrawComponentCircles call
        /// rebuilds the bitmap instead of reusing the cached one.
        /// </summary>
        private bool checkBoxChanged = false;
        /// <summary>
        /// Once true, beforeOnPaintForm stops recomputing multiply from the window area. Any
        /// completed DrawComponentCircles call sets it.
        /// </summary>
        private bool userChangedMultiply = false;
        /// <summary>
        /// Counts upper-left fallback placements, starting at 1. When it exceeds 2,
        /// DrawComponentCircles shrinks multiply and lays out again.
        /// </summary>
        private int drawnOnUpperLeftCorner = 1;
        /// <summary>
        /// Starts true, so the first drawing does a full layout. buttonMultiply_Click sets it
        /// around its redraw to force fresh placement.
        /// </summary>
        private bool buttonDrawClicked = true;
        /// <summary>
        /// Forces DrawComponentCircles to rebuild the bitmap, which erases the dependency lines
        /// drawn on it.
        /// </summary>
        private bool buttonClearClicked = false;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem View;
        private System.Windows.Forms.MenuItem FocusOn;
        private System.Windows.Forms.MenuItem StrongComponents;
        private System.Windows.Forms.MenuItem Files;
        private System.Windows.Forms.MenuItem ShowFileNames;
        private System.Windows.Forms.CheckBox AllowPopUpCheckBox;
        private System.Windows.Forms.CheckBox ShowFanInOfFileCheckBox;
        private System.Windows.Forms.Button ClearDepLinesButton;
        /// <summary>
        /// Graphics over compImage, translated by the margin. All circles and lines are drawn
        /// through it and then copied to the screen.
        /// </summary>
        private Graphics graphImg;
        /// <summary>
        /// Cached off-screen image of the whole chart. It is reused unchanged when the clip bounds
        /// match prevScreenLocation.
        /// </summary>
        private System.Drawing.Bitmap compImage;
        /// <summary>
        /// Clip bounds at the last paint, compared with the current ones to decide between reusing
        /// the cache and doing a new layout.
        /// </summary>
        private System.Drawing.RectangleF prevScreenLocation = new RectangleF();
        private System.Windows.Forms.CheckBox ShowCompDepCheckBox;
        private System.Windows.Forms.CheckBox ShowFanOutOfFileCheckBox;
        private System.Windows.Forms.CheckBox ShowExtDepCheckBox;
        /// <summary>
        /// Recorded on MouseDown, which fires before Click, so onClick can choose between fan-outs
        /// for the left button and fan-ins for any other.
        /// </summary>
        private bool leftClicked;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The file-level checkboxes are enabled only while the Files menu item is checked. Strong
        /// Components starts checked, so they start disabled.
        /// </summary>
        public MakeChart()
        {
            InitializeComponent();
            this.ShowFanInOfFileCheckBox.Enabled = this.ShowFanOutOfFileCheckBox.Enabled =
                this.ShowExtDepCheckBox.Enabled = Files.Checked;
        }

        /// <summary>
        /// Disposes of resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the pens, brushes, bitmap and Graphics
            // objects created while drawing are not released by this method.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonMultiply = new System.Windows.Forms.Button();
            this.ShowCompDepCheckBox = new System.Windows.Forms.CheckBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.View = new System.Windows.Forms.MenuItem();
            this.FocusOn = new System.Windows.Forms.MenuItem();
            this.Files = new System.Windows.Forms.MenuItem();
            this.StrongComponents = new System.Windows.Forms.MenuItem();
            this.ShowFileNames = new System.Windows.Forms.MenuItem();
            this.AllowPopUpCheckBox = new System.Windows.Forms.CheckBox();
            this.ShowFanInOfFileCheckBox = new System.Windows.Forms.CheckBox();
            this.ClearDepLinesButton = new System.Windows.Forms.Button();
            this.ShowFanOutOfFileCheckBox = new System.Windows.Forms.CheckBox();
            this.ShowExtDepCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(136, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(32, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "";
            // 
            // buttonMultiply
            // 
            this.buttonMultiply.Location = new System.Drawing.Point(176, 0);
            this.buttonMultiply.Name = "buttonMultiply";
            this.buttonMultiply.Size = new System.Drawing.Size(40, 24);
            this.buttonMultiply.TabIndex = 1;
            this.buttonMultiply.Text = "Draw";
            this.buttonMultiply.Click += new System.EventHandler(this.buttonMultiply_Click);
            // 
            // ShowCompDepCheckBox
            // 
            this.ShowCompDepCheckBox.Location = new System.Drawing.Point(8, 0);
            this.ShowCompDepCheckBox.Name = "ShowCompDepCheckBox";
            this.ShowCompDepCheckBox.Size = new System.Drawing.Size(120, 24);
            this.ShowCompDepCheckBox.TabIndex = 2;
            this.ShowCompDepCheckBox.Text = "Show Dependency";
            this.ShowCompDepCheckBox.CheckedChanged += new System.EventHandler(this.ShowCompDepCheckBoxChanged);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.View});
            // 
            // View
            // 
            this.View.Index = 0;
            this.View.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				 this.FocusOn,
																				 this.ShowFileNames});
            this.View.Text = "View";
            // 
            // FocusOn
            // 
            this.FocusOn.Index = 0;
            this.FocusOn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.Files,
																					this.StrongComponents});
            this.FocusOn.Text = "Focus On";
            // 
            // Files
            // 
            this.Files.Index = 0;
            this.Files.Text = "Files";
            this.Files.Click += new System.EventHandler(this.Files_Click);
            // 
            // StrongComponents
            // 
            this.StrongComponents.Checked = true;
            this.StrongComponents.Index = 1;
            this.StrongComponents.Text = "Strong Components";
            this.StrongComponents.Click += new System.EventHandler(this.StrongComponents_Click);
            // 
            // ShowFileNames
            // 
            this.ShowFileNames.Checked = true;
            this.ShowFileNames.Index = 1;
            this.ShowFileNames.Text = "Show File Names";
            this.ShowFileNames.Click += new System.EventHandler(this.ShowFileNamesClicked);
            // 
            // AllowPopUpCheckBox
            // 
            this.AllowPopUpCheckBox.Location = new System.Drawing.Point(224, 0);
            this.AllowPopUpCheckBox.Name = "AllowPopUpCheckBox";
            this.AllowPopUpCheckBox.Size = new System.Drawing.Size(88, 24);
            this.AllowPopUpCheckBox.TabIndex = 3;
            this.AllowPopUpCheckBox.Text = "Allow pop up";
            // 
            // ShowFanInOfFileCheckBox
            // 
            this.ShowFanInOfFileCheckBox.Location = new System.Drawing.Point(312, 0);
            this.ShowFanInOfFileCheckBox.Name = "ShowFanInOfFileCheckBox";
            this.ShowFanInOfFileCheckBox.Size = new System.Drawing.Size(56, 24);
            this.ShowFanInOfFileCheckBox.TabIndex = 3;
            this.ShowFanInOfFileCheckBox.Text = "Fan In";
            // 
            // ClearDepLinesButton
            // 
            this.ClearDepLinesButton.Location = new System.Drawing.Point(512, 0);
            this.ClearDepLinesButton.Name = "ClearDepLinesButton";
            this.ClearDepLinesButton.Size = new System.Drawing.Size(40, 23);
            this.ClearDepLinesButton.TabIndex = 4;
            this.ClearDepLinesButton.Text = "Clear";
            this.ClearDepLinesButton.Click += new System.EventHandler(this.ClearDepLinesButton_Click);
            // 
            // ShowFanOutOfFileCheckBox
            // 
            this.ShowFanOutOfFileCheckBox.Location = new System.Drawing.Point(376, 0);
            this.ShowFanOutOfFileCheckBox.Name = "ShowFanOutOfFileCheckBox";
            this.ShowFanOutOfFileCheckBox.Size = new System.Drawing.Size(64, 24);
            this.ShowFanOutOfFileCheckBox.TabIndex = 3;
            this.ShowFanOutOfFileCheckBox.Text = "Fan Out";
            // 
            // ShowExtDepCheckBox
            // 
            this.ShowExtDepCheckBox.Location = new System.Drawing.Point(448, 0);
            this.ShowExtDepCheckBox.Name = "ShowExtDepCheckBox";
            this.ShowExtDepCheckBox.Size = new System.Drawing.Size(64, 24);
            this.ShowExtDepCheckBox.TabIndex = 3;
            this.ShowExtDepCheckBox.Text = "Ext Dep";
            // 
            // MakeChart
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(552, 401);
            this.Controls.Add(this.ClearDepLinesButton);
            this.Controls.Add(this.AllowPopUpCheckBox);
            this.Controls.Add(this.ShowCompDepCheckBox);
            this.Controls.Add(this.buttonMultiply);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.ShowFanInOfFileCheckBox);
            this.Controls.Add(this.ShowFanOutOfFileCheckBox);
            this.Controls.Add(this.ShowExtDepCheckBox);
            this.Menu = this.mainMenu1;
            this.Name = "MakeChart";
            this.Text = "MakeChart";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.Click += new System.EventHandler(this.onClick);
            this.DoubleClick += new System.EventHandler(this.onDoubleClick);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintForm);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.ResumeLayout(false);

        }

        /*ArrayList of comp names is returned*/
        private ArrayList getTopoSortFromFile(string topSortFile)
        {
            // Each line's tab-separated names are added last field first, and lines are taken in
            // file order. For example, "A\tB\tC" adds C, B, A. Empty fields such as a trailing tab
            // are skipped.
            ArrayList comps = new ArrayList();
            try
            {
                // Any read error is shown in a message box, and the names collected before the
                // error are returned.
                StreamReader sr = new StreamReader(topSortFile);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] parts = line.Split('\t');
                    for (int i = parts.Length - 1; i > -1; --i)
                    {
                        if (parts[i].Length < 1)
                            continue;
                        comps.Add(parts[i]);
                        Console.WriteLine("**Top Sort {0}: {1}", i, parts[i]);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return comps;
        }

        //Returned Hashtable[ Comp Name, Hashtable [comp Name, ""] ]
        private Hashtable getComponentDependencyFromFile(string dependencyFile)
        {
            // Maps a component name to a hashtable whose keys are the names it depends on.
            Hashtable dependencies = new Hashtable();
            try
            {
                StreamReader sr = new StreamReader(dependencyFile);
                string compFileLine;
                while ((compFileLine = sr.ReadLine()) != null)
                {
                    Hashtable depends = new Hashtable();
                    string[] parts = compFileLine.Split('\t');
                    Console.WriteLine("-{0}", parts[0]);
                    // Field 0 is the component, and fields 1 through Length-2 are its
                    // dependencies; the last field is never read. "A\tB\tC\t" gives dependencies B
                    // and C, while "A\tB" gives none. A duplicate name makes Add throw, which ends
                    // reading at that line.
                    for (int i = 1; i < parts.Length - 1; i++)
                    {
                        depends.Add(parts[i], "");
                        Console.WriteLine("  +Comp Dep File {0}: {1}", i, parts[i]);
                    }
                    dependencies.Add(parts[0], depends);
                }//end of while
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return dependencies;
        }

        /// <summary>
        /// Expects three tab-separated files, which Main passes in this order. totalSize and
        /// ComponentsHash are filled line by line, and ComponentsAL is filled only after the whole
        /// component file has been read, so any exception leaves ComponentsAL empty.
        /// </summary>
        public void readFromFileAndFillComponents(string componentFile, string dependencyFile, string topSortFile)
        {
            Hashtable dependencyFromFile = getComponentDependencyFromFile(dependencyFile);            
            ArrayList topSort = getTopoSortFromFile(topSortFile);    
            try //ReadFileAndFillComoponents
            {
                StreamReader sr = new StreamReader(componentFile);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    Component comp = new Component();
                    string[] parts = line.Split('\t');
                    comp.Name = parts[0];
                    // Field 1 must be an integer; otherwise Convert throws and the rest of the
                    // file is skipped.
                    comp.Size = Convert.ToInt32(parts[1]);
                    totalSize += comp.Size;
                    Console.WriteLine("\t-Comp Name {0}", comp.Name);
                    if (parts.Length > 2)
                    {
                        // Members are fields 2 through Length-2, so the last field of each line is
                        // never read as a member.
                        for (int i = 2; i < parts.Length - 1; i++)
                        {
                            Console.WriteLine("\t  Member Files {0}: {1}", i, parts[i]);
                            comp.Member.Add(parts[i], "");
                        }
                    }
                    // A component with no line in the dependency file gets null here, because the
                    // Hashtable indexer returns null for a missing key.
                    comp.DependsOn = (Hashtable)dependencyFromFile[parts[0]];
                    ComponentsHash.Add(comp.Name, comp);
                }//end of while
                // Draw order comes from the topological sort, not from the component file. Each
                // name is looked up in ComponentsHash.
                foreach (string comp in topSort)
                    ComponentsAL.Add(ComponentsHash[comp]);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private void ReadFanInFiles(string fanInFileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fanInFileName);
                string line;
                int count = 0;
                while ((line = sr.ReadLine()) != null)
                {
                    // The first two lines of the fan-in file are headers. Each later line holds a
                    // file name, its fan-in count and, in fields 2 through Length-2, the names
                    // that reach it.
                    if (count < 2)//To avoid first two lines
                    {
                        count++;
                        continue;
                    }
                    File fileFanIn = new File();
                    string[] parts = line.Split('\t');
                    fileFanIn.Name = parts[0];
                    fileFanIn.fanInSize = Convert.ToInt32(parts[1]);
                    Console.WriteLine("\t-File Name {0}", fileFanIn.Name);
                    if (parts.Length > 2)
                    {
                        for (int i = 2; i < parts.Length - 1; i++)
                        {
                            Console.WriteLine("\t  Fan In Files {0}: {1}", i, parts[i]);
                            fileFanIn.FanIns.Add(parts[i], "");
                        }
                    }//End of adding Fan In's of a File

                    // A file already added by the other reader keeps its object, and only its
                    // fan-in data is replaced, so the two readers can run in either order.
                    if (FilesHash.ContainsKey(fileFanIn.Name))
                    {
                        ((File)FilesHash[fileFanIn.Name]).fanInSize = fileFanIn.fanInSize;
                        ((File)FilesHash[fileFanIn.Name]).FanIns = fileFanIn.FanIns;
                    }
                    else
                        FilesHash.Add(fileFanIn.Name, fileFanIn);
                }//End of Reading all lines
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "ReadFanInFiles");
            }
        }

        private void ReadFanOutFiles(string fanOutFileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fanOutFileName);
                string line;
                int count = 0;
                while ((line = sr.ReadLine()) != null)
                {
                    // Same layout as the fan-in file: two header lines are skipped, then name,
                    // count and fan-out names in fields 2 through Length-2.
                    if (count < 2)//To avoid first two lines
                    {
                        count++;
                        continue;
                    }
                    string[] parts = line.Split('\t');
                    File fileFanOut = new File();
                    fileFanOut.Name = parts[0];
                    fileFanOut.fanOutSize = Convert.ToInt32(parts[1]);
                    Console.WriteLine("\t-File Name {0}", fileFanOut.Name);
                    if (parts.Length > 2)
                    {
                        for (int i = 2; i < parts.Length - 1; i++)
                        {
                            Console.WriteLine("\t  Fan Out Files {0}: {1}", i, parts[i]);
                            fileFanOut.FanOuts.Add(parts[i], "");
                        }
                    }//End of adding Fan Out's of a File
                    // Merges into an existing entry so that fan-in data read earlier for the same
                    // file survives.
                    if (FilesHash.ContainsKey(fileFanOut.Name))
                    {
                        ((File)FilesHash[fileFanOut.Name]).fanOutSize = fileFanOut.fanOutSize;
                        ((File)FilesHash[fileFanOut.Name]).FanOuts = fileFanOut.FanOuts;
                    }
                    else
                        FilesHash.Add(fileFanOut.Name, fileFanOut);
                }//End of Reading all lines
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "ReadFanOutFiles");
            }
        }

        public void ReadFanInAndFanOutFiles(string fanInFileName, string fanOutFileName)
        {
            // Fan-ins are read first, so ReadFanOutFiles adds fan-out data to the File objects
            // that ReadFanInFiles created.
            ReadFanInFiles(fanInFileName);
            ReadFanOutFiles(fanOutFileName);
        }

        [STAThread]
        static void Main(string[] args)
        {
            MakeChart frm = new MakeChart();
            // Arguments 0 to 2 are the component, dependency and topological-sort files, and
            // arguments 3 and 4 are the fan-in and fan-out files. The form still opens when they
            // are missing, only with less data.
            if (args.Length > 2)
                frm.readFromFileAndFillComponents(args[0], args[1], args[2]);
            if (args.Length > 4)
                frm.ReadFanInAndFanOutFiles(args[3], args[4]);
            else
                MessageBox.Show("Please provide FanIn and FanOut files from command line", "Missing command line parameters");
            Application.Run(frm);
        }

        /// <summary>
        /// Returns true when any of first's four corners lies inside second, edges included. For
        /// example, first (5,5,1,1) against second (0,0,10,10) has corner (5,5) inside, so the
        /// result is true. The test is not symmetric, which is why callers check both directions.
        /// </summary>
        private bool isFirstRectangleObscuringSecond(Rectangle first, Rectangle second)
        {
            if (((first.X >= second.X && first.X <= second.X + second.Width) &&
                (first.Y >= second.Y && first.Y <= second.Y + second.Height)) ||
                ((first.X + first.Width >= second.X && first.X + first.Width <= second.X + second.Width) &&
                (first.Y >= second.Y && first.Y <= second.Y + second.Height)) ||
                ((first.X + first.Width >= second.X && first.X + first.Width <= second.X + second.Width) &&
                (first.Y + first.Height >= second.Y && first.Y + first.Height <= second.Y + second.Height)) ||
                ((first.X >= second.X && first.X <= second.X + second.Width) &&
                (first.Y + first.Height >= second.Y && first.Y + first.Height <= second.Y + second.Height)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A candidate is rejected if it overlaps a used rectangle in either direction, or if it
        /// reaches past the client size minus two margins. The bounds test runs only inside the
        /// loop, so with an empty list the first candidate is always accepted.
        /// </summary>
        private bool isCoordinatesUsed(Rectangle targetRect)
        {
            RectangleF clientRect = g.VisibleClipBounds;
            foreach (Rectangle r in usedCoordinates)
                if (isFirstRectangleObscuringSecond(targetRect, r) ||
                    isFirstRectangleObscuringSecond(r, targetRect) ||
                    targetRect.X + targetRect.Width > clientRect.Width - 2 * (m_margin) ||
                    targetRect.Y + targetRect.Height > clientRect.Height - 2 * (m_margin))
                    return true;
            return false;
        }
        private Rectangle getAvailableCoordinate(int size)
        {
            // Scans the bitmap's clip area in steps of 10 pixels, continuing from the shared X and
            // Y. The first free square is recorded and returned.
            RectangleF clientRect = graphImg.VisibleClipBounds;
            for (; Y < clientRect.Height; Y += 10)
                for (; X < clientRect.Width; X += 10)
                {
                    Rectangle r = new Rectangle(X, Y, size, size);
                    if (!isCoordinatesUsed(r))
                    {
                        usedCoordinates.Add(r);
                        return r;
                    }
                    else if (X + size > clientRect.Width)
                    {
                        X = 1;
                        Y = Y + 10;
                        // When the next row no longer fits, the square goes to the upper-left
                        // corner without being recorded, and the overflow is counted. For example,
                        // size 120 on a 350-high area overflows once Y passes 230.
                        if (Y + size > clientRect.Height)
                        {
                            r = new Rectangle(1, 1, size, size);
                            drawnOnUpperLeftCorner++;
                            return r;
                        }
                    }
                }
            // Reached only when both loops run out. It returns the same corner square as above but
            // does not increase the counter.
            return new Rectangle(1, 1, size, size);
        }

        public void DrawComponentCircles()
        {
            // Each call starts a fresh placement scan; the stored Coordinates are reused only in
            // the cache-like case below.
            X = Y = 1;
            usedCoordinates.Clear();            
            

            Pen circlePen = new Pen(Color.BlueViolet);            

                try
                {
                    RectangleF cRect = g.VisibleClipBounds;

                    // Needed to create a new Device Independent Bitmap
                    int canvasWidth = (int)cRect.Width;
                    int canvasHeight = (int)cRect.Height;
                    // Decides between a rebuild and a reuse. Clear and checkbox changes always
                    // rebuild, consuming their flags. An unchanged window with no flag set just
                    // copies the cached bitmap back and returns.
                    if (buttonClearClicked)
                        buttonClearClicked = false;
                    else if (checkBoxChanged || buttonDrawClicked)
                        checkBoxChanged = false;
                    else if (prevScreenLocation == cRect)
                    {
                        g.DrawImage(compImage, cRect);
                        return;
                    }

                    // A new bitmap the size of the visible area replaces the old one, discarding
                    // every dependency line drawn on it.
                    compImage = new Bitmap(canvasWidth, canvasHeight);

                    graphImg = Graphics.FromImage(compImage);

                    graphImg.Clear(this.BackColor);

                    if (cRect.Height - m_margin > 0 && cRect.Width - m_margin > 0)
                    {
                        // Both rectangles are inset by the margin on every side, so comparing them
                        // below still shows whether the window size changed since the last paint.
                        cRect.Inflate(new Size(-m_margin, -m_margin));
                        prevScreenLocation.Inflate(new Size(-m_margin, -m_margin));
                    }


        
            graphImg.DrawRectangle(circlePen, cRect.X, cRect.Y, cRect.Width, cRect.Height);
                    // Moves graphImg's origin to the inner corner. Every later drawing call on
                    // graphImg, including dependency lines, then uses coordinates relative to that
                    // corner, which matches the margin-shifted mouse position.
                    graphImg.TranslateTransform(cRect.X, cRect.Y);
            
            circlePen.Color = Color.Cornsilk;
            foreach (Component comp in ComponentsAL)
            {
                // Diameter = 30 * sqrt(Size / 10) * multiply. For example, Size 40 with multiply 2
                // gives 30 * 2 * 2 = 120 pixels.
                int compSize = (int)(30 * Math.Sqrt((double)comp.Size / 10) * this.multiply);
                Rectangle coordinate;
                // A resized window or the Draw button gives a new placement, which also moves the
                // member files' small circles. Otherwise the stored square is redrawn as it was.
                if (prevScreenLocation != cRect || this.buttonDrawClicked)
                {
                    coordinate = getAvailableCoordinate(compSize);
                    comp.Coordinates = coordinate;
                    upDateCoordinatesOfFiles(comp);
                }
                else
                    coordinate = comp.Coordinates;

                graphImg.DrawEllipse(circlePen, coordinate);

                Brush circleBrush =
                    new LinearGradientBrush(
                    coordinate,
                    Color.White,
                    Color.Yellow,
                    LinearGradientMode.Vertical);
                graphImg.FillEllipse(
                    circleBrush,
                    coordinate);
                // Label size is one seventh of the diameter, and 3 for diameters of 7 or less. A
                // diameter of 120 gives font size 17.
                int font_size = 3;
                if (coordinate.Height > 7)
                    font_size = coordinate.Height / 7;
                Font drawFont = new Font("Arial", font_size);
                StringFormat drawFormat = new StringFormat();
                drawFormat.Alignment = StringAlignment.Center;
                drawFormat.LineAlignment = StringAlignment.Center;
                if (comp.Name.StartsWith("Component"))
                {
                    // Drops the 9-character "Component" prefix, so "Component12" is labelled "12".
                    string remCompWord = comp.Name.Remove(0, 9);
                    graphImg.DrawString(remCompWord,
                        drawFont,
                        new SolidBrush(Color.Black),
                        coordinate, drawFormat);
                }
                else
                    graphImg.DrawString(comp.Name,
                        drawFont,
                        new SolidBrush(Color.Black),
                        coordinate, drawFormat);
            }   
                // More than one overflow into the corner shrinks multiply by a quarter, using
                // integer division, and lays out again. For example, 8 becomes 6, 6 becomes 5, 5
                // becomes 4, and 4 becomes 3 and then 2. The recursion stops once multiply is 2.
                if (drawnOnUpperLeftCorner > 2 && this.multiply != 2)
                {
                    drawnOnUpperLeftCorner = 1;
                    this.multiply -= this.multiply / 4;
                    if (this.multiply <= 3)
                        this.multiply = 2;
                    this.textBox1.Text = Convert.ToString(this.multiply);
                    DrawComponentCircles();
                }
                else
                {
                    // After any finished layout, later paints keep the current multiply instead of
                    // recomputing it from the window area.
                    this.userChangedMultiply = true;
                }
                // When the box was checked, unchecking it raises ShowCompDepCheckBoxChanged, which
                // sets checkBoxChanged and redraws, because the rebuilt bitmap no longer shows
                // lines.
                ShowCompDepCheckBox.Checked = false;

                g.DrawImage(compImage, g.VisibleClipBounds);
                }
                catch(Exception e)
                {
                    MessageBox.Show(e.ToString(), "Error in DrawComponentCircles");
                }
        }

        /// <summary>
        /// fromRect is not used. The end point lies a quarter of the way into toRect from its
        /// top-left, so (100,100,40,40) gives (110,110).
        /// </summary>
        private Point getClosestPoint(Rectangle fromRect, Rectangle toRect)
        {
            return new Point(
                toRect.X + (toRect.Width / 4),
                toRect.Y + (toRect.Height / 4));
        }

        private void drawCompDependencyLines()
        {
            // In Files mode every file's fan-in and fan-out lines are drawn instead of component
            // lines.
            if (this.Files.Checked)
                drawDependencyAmongEntireFilesOfProject();
            else
            {
                foreach (Component comp in ComponentsAL)
                {
                    Rectangle fromRect = comp.Coordinates;
                    int X1 = fromRect.X + (fromRect.Width / 2);
                    int Y1 = fromRect.Y + (fromRect.Height / 2);
                    // Semi-transparent blue (alpha 144) from each component's center to each
                    // dependency. The lines are drawn onto the bitmap and shown by the copy at the
                    // end.
                    Pen penDepLine = new Pen(Color.FromArgb(144, Color.Blue), 1.3F);
                    foreach (DictionaryEntry de in comp.DependsOn)
                    {
                        Rectangle toRect = ((Component)this.ComponentsHash[(string)de.Key]).Coordinates;
                        Point closestPoint = getClosestPoint(fromRect, toRect);
                        int X2 = closestPoint.X;
                        int Y2 = closestPoint.Y;
                        graphImg.DrawLine(penDepLine, X1, Y1, X2, Y2);
                    }
                }//end of looping thru all components
                g.DrawImage(compImage, g.VisibleClipBounds);
            }
        }


        private void PaintForm(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            beforeOnPaintForm();
        }

        private void beforeOnPaintForm()
        {
            // A new screen Graphics is taken on every paint and stored in g, which the drawing
            // methods use to copy the bitmap.
            g = CreateGraphics();
            this.m_margin = 25;
            drawnOnUpperLeftCorner = 1;
            RectangleF cRect = g.VisibleClipBounds;
            // The scale starts as the integer window area divided by totalSize squared. For
            // example, a 552x401 area (221352) with totalSize 200 (40000) gives 5. It is skipped
            // once userChangedMultiply is set, or when no components were loaded.
            if (!this.userChangedMultiply && prevScreenLocation != cRect && this.totalSize > 0)
            {
                this.multiply = (int)(cRect.Width * cRect.Height) / (this.totalSize * this.totalSize);
            }
            if (this.multiply == 0)
                this.multiply = 1;
            this.textBox1.Text = this.multiply.ToString();
            DrawComponentCircles();
            // Stored after drawing so the next paint can tell whether the window changed.
            prevScreenLocation = cRect;
        }

        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Click does not carry the button, so it is stored here for onClick.
            leftClicked = e.Button == System.Windows.Forms.MouseButtons.Left;
        }

        private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void buttonMultiply_Click(object sender, System.EventArgs e)
        {
            // Reads the scale typed into the text box; Convert.ToInt32 throws on text that is not
            // an integer. Values below 1 become 1.
            this.multiply = Convert.ToInt32(this.textBox1.Text);
            userChangedMultiply = true;
            // Set only for the duration of this redraw, to force new placement even though the
            // window size has not changed.
            this.buttonDrawClicked = true;
            if( multiply <= 0 )
                multiply = 1;
            DrawComponentCircles();
            this.buttonDrawClicked = false;
        }
        
        

        private void ShowCompDepCheckBoxChanged(object sender, System.EventArgs e)
        {
            // Checking the box draws lines on top of the current bitmap. Unchecking rebuilds the
            // bitmap without them.
            if (this.ShowCompDepCheckBox.Checked)
                drawCompDependencyLines();
            else
            {
                checkBoxChanged = true;
                DrawComponentCircles();
            }
        }

        #region FILE LEVEL
        private void upDateCoordinatesOfFiles(Component comp)
        {
            // GetCoordinates supplies one point per member. Points are assigned in the member
            // hashtable's enumeration order, and a member not in FilesHash still uses up its
            // point.
            Point[] points = new GetCoordinates().getPoints(comp.Coordinates, comp.Member.Count);
            int i = 0;
            foreach (DictionaryEntry de in comp.Member)
            {
                if (FilesHash.ContainsKey(de.Key))
                    ((File)FilesHash[de.Key]).Coordinates = new Rectangle(points[i].X, points[i].Y, 4, 4);
                i++;
            }
        }

        private void drawAFileCircle( File aFile )
        {
            Font drawFont = new Font("Arial", 7);
            
            Rectangle coordinate = aFile.Coordinates;
            
            Pen circlePen = new Pen(Color.DarkTurquoise);
            graphImg.DrawEllipse( circlePen, coordinate );
            Brush circleBrush = new LinearGradientBrush(
                coordinate,
                Color.Blue,
                Color.DarkRed,
                LinearGradientMode.Vertical);
            graphImg.FillEllipse( circleBrush, coordinate );
            // The name uses the file's gradient brush and sits 2 pixels to the right of the
            // circle. The menu toggle affects only circles drawn after it changes.
            if (ShowFileNames.Checked)
                graphImg.DrawString( aFile.Name, drawFont,
                    circleBrush,
                    coordinate.X + coordinate.Width + 2, coordinate.Y);
        }

        private void drawFilesOfComponent( Component comp )
        {
            try
            {
                foreach( DictionaryEntry de in comp.Member )
                {
                    // A member absent from FilesHash gives null here, and the exception that
                    // follows is reported in the message box below.
                    File aFile = (File)this.FilesHash[(string)de.Key];
                    drawAFileCircle( aFile );
                }
                g.DrawImage(compImage, g.VisibleClipBounds);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.ToString()+"\r\nFilesHash is missing a file ", "Missing Data");
            }
        }//end of drawFilesOfComponent()
        
        /// <summary>
        /// For each member file, fan-outs are drawn in red and fan-ins in black, from center to
        /// center. Unless Ext Dep is checked, only links to files of the same component are drawn.
        /// </summary>
        private void drawDependencyLinesAmongFilesOfComponent( Component comp )
        {
            try
            {
                Pen penDepLineToFile =
                    new Pen(Color.FromArgb(144, Color.Red), 1.45F);
                Pen penDepLineFromFile =
                    new Pen(Color.FromArgb(144, Color.Black), 1.45F);
                foreach (DictionaryEntry de in comp.Member)
                {
                    Rectangle fromRect = ((File)this.FilesHash[(string)de.Key]).Coordinates;
                    int X1 = fromRect.X + (fromRect.Width / 2);
                    int Y1 = fromRect.Y + (fromRect.Height / 2);
                    
                    if (ShowFanOutOfFileCheckBox.Checked)
                    {
                        foreach (DictionaryEntry de1 in ((File)this.FilesHash[(string)de.Key]).FanOuts)
                        {
                            string outFileName = (string)de1.Key;
                            if ( !ShowExtDepCheckBox.Checked && !comp.Member.ContainsKey(outFileName))
                                continue;
                            Rectangle toRect = ((File)this.FilesHash[outFileName]).Coordinates;
                            int X2 = toRect.X + (toRect.Width / 2);
                            int Y2 = toRect.Y + (toRect.Height / 2);
                            graphImg.DrawLine(penDepLineToFile, X1, Y1, X2, Y2);
                            // An outside file would otherwise have no circle on screen, so one is
                            // drawn at its stored position. The check is skipped when the name is
                            // also a component name.
                            if (!this.ComponentsHash.ContainsKey(outFileName))
                                drawAFileCircle((File)this.FilesHash[outFileName]);
                        }//End of going over all fan outs for a file
                    }

                   if( ShowFanInOfFileCheckBox.Checked )
                   {
                       foreach (DictionaryEntry de1 in ((File)this.FilesHash[(string)de.Key]).FanIns)
                       {                          
                           string inFileName = (string)de1.Key;
                           if ( !ShowExtDepCheckBox.Checked && !comp.Member.ContainsKey (inFileName) )
                               continue;
                           Rectangle toRect = ((File)this.FilesHash[inFileName]).Coordinates;
                           int X2 = toRect.X + (toRect.Width / 2);
                           int Y2 = toRect.Y + (toRect.Height / 2);
                           graphImg.DrawLine(penDepLineFromFile, X1, Y1, X2, Y2);
                           // Same as for fan-outs: the circle is drawn after the line so it
                           // appears on top.
                           if (!this.ComponentsHash.ContainsKey(inFileName))
                               drawAFileCircle((File)this.FilesHash[inFileName]);
                       }

                   }
                }
                g.DrawImage(compImage, g.VisibleClipBounds);
            }
            catch (Exception e)
            {
                MessageBox.Show("Missing file in FilesHash: \r\n"+e.ToString(), "drawDependencyLinesAmongFilesOfComponent");
            }
        }

        /// <summary>
        /// Draws the enabled fan-in and fan-out lines of every file in FilesHash, copying the
        /// bitmap to the screen once per file.
        /// </summary>
        private void drawDependencyAmongEntireFilesOfProject()
        {
            File file;
            foreach (DictionaryEntry f in FilesHash)
            {
                file = (File)f.Value;
                DrawFanOutsOrFansInOfaFile(file);
            }            
        }
        #endregion

        private Component getClickedComponent()
        {
            // A 1x1 square at the shifted mouse position is tested against each component's
            // bounding square, not its circle. The first match in topological order wins.
            Rectangle r = new Rectangle(mouseX, mouseY, 1, 1);
            foreach (Component comp in ComponentsAL)
                if (isFirstRectangleObscuringSecond(r, comp.Coordinates))
                    return comp;
            return null;
        }

        private void onDoubleClick(object sender, System.EventArgs e)
        {
            // With pop-ups allowed, an info window owned by this form is opened for the clicked
            // component. This does not stop the Files-mode drawing below.
            if (AllowPopUpCheckBox.Checked)
            {
                Component comp = getClickedComponent();
                if (comp == null)
                    return;
                InfoForm info = new InfoForm();
                this.AddOwnedForm(info);
                info.Owner = this;
                info.printCompInfo(comp);
                info.Show();
            }

            if (!this.Files.Checked)
                return;

            Font drawFont = new Font("Arial", 7);
            Component comp1 = getClickedComponent();
            if (comp1 == null)
                return;
            Rectangle rect1 = new Rectangle();
            rect1.X = comp1.Coordinates.X;
            rect1.Y = comp1.Coordinates.Y;
            rect1.Height = comp1.Coordinates.Height;
            // The label rectangle is widened by the margin so the name has room beyond the circle.
            rect1.Width = comp1.Coordinates.Width + m_margin;

            graphImg.DrawString(comp1.Name, drawFont,
                new SolidBrush(Color.Black), rect1);
            // Draws the component's files first, then, when either fan box is checked, their
            // dependency lines on top.
            drawFilesOfComponent(comp1);
            if( ShowFanOutOfFileCheckBox.Checked || ShowFanInOfFileCheckBox.Checked )
                drawDependencyLinesAmongFilesOfComponent( comp1 );
            g.DrawImage(compImage, g.VisibleClipBounds);                        
        }        

        /// <summary>
        /// Red lines from the component's center to each component it depends on.
        /// </summary>
        private void drawFanOuts(Component comp)
        {
            Rectangle fromRect = comp.Coordinates;
            int X1 = fromRect.X + (fromRect.Width / 2);
            int Y1 = fromRect.Y + (fromRect.Height / 2);
            Rectangle toRect;
            Pen penDepLine = new Pen(Color.FromArgb(144, Color.Red), 1.3F);
            foreach (DictionaryEntry de in comp.DependsOn)
            {
                toRect = ((Component)this.ComponentsHash[(string)de.Key]).Coordinates;
                Point closestPoint = getClosestPoint(fromRect, toRect);
                int X2 = closestPoint.X;
                int Y2 = closestPoint.Y;
                graphImg.DrawLine(penDepLine, X1, Y1, X2, Y2);
            }
            g.DrawImage(compImage, g.VisibleClipBounds);
        }
        /// <summary>
        /// Green lines into compIn from every component whose DependsOn names it, compared by
        /// reference through ComponentsHash.
        /// </summary>
        private void drawFanIns(Component compIn)
        {
            foreach (Component comp in ComponentsAL)
            {
                Rectangle fromRect = comp.Coordinates;
                int X1 = fromRect.X + (fromRect.Width / 2);
                int Y1 = fromRect.Y + (fromRect.Height / 2);
                Pen penDepLine = new Pen(Color.FromArgb(255, Color.Green), 1.4F);
                foreach (DictionaryEntry de in comp.DependsOn)
                {
                    if (compIn == (Component)this.ComponentsHash[(string)de.Key])
                    {
                        Rectangle toRect = compIn.Coordinates;
                        Point closestPoint = getClosestPoint(fromRect, toRect);
                        int X2 = closestPoint.X;
                        int Y2 = closestPoint.Y;
                        graphImg.DrawLine(penDepLine, X1, Y1, X2, Y2);
                    }
                }
            }//end of looping thru all components
            g.DrawImage(compImage, g.VisibleClipBounds);
        }

        /// <summary>
        /// Fan-ins are drawn in hot pink and fan-outs in green, from the file's center to each
        /// linked file's center. A linked file's circle is drawn unless its name is also a
        /// component name.
        /// </summary>
        private void DrawFanOutsOrFansInOfaFile(File selectedFile)
        {
            if (ShowFanInOfFileCheckBox.Checked)
            {
                Pen penFanIn = new Pen(Color.FromArgb(255, Color.HotPink), 1.3F);

                Rectangle fromRect = selectedFile.Coordinates;
                int X1 = fromRect.X + (fromRect.Width / 2);
                int Y1 = fromRect.Y + (fromRect.Height / 2);
                foreach (DictionaryEntry de in selectedFile.FanIns)
                {
                    File friend = (File)this.FilesHash[(string)de.Key];
                    Rectangle toRect = friend.Coordinates;
                    int X2 = toRect.X + (toRect.Width / 2);
                    int Y2 = toRect.Y + (toRect.Height / 2);
                    
                    if(!ComponentsHash.ContainsKey(friend.Name))
                       drawAFileCircle(friend);
                    graphImg.DrawLine(penFanIn, X1, Y1, X2, Y2);                    
                }
            }

            if (ShowFanOutOfFileCheckBox.Checked)
            {
                Pen penFanout = new Pen(Color.FromArgb(255, Color.Green), 1.3F);
                Rectangle fromRect = selectedFile.Coordinates;
                int X1 = fromRect.X + (fromRect.Width / 2);
                int Y1 = fromRect.Y + (fromRect.Height / 2);
                foreach (DictionaryEntry de in selectedFile.FanOuts)
                {                  
                    File friend = (File)this.FilesHash[(string)de.Key];
                    Rectangle toRect = friend.Coordinates;
                    int X2 = toRect.X + (toRect.Width / 2);
                    int Y2 = toRect.Y + (toRect.Height / 2);

                    if (!ComponentsHash.ContainsKey(friend.Name))
                        drawAFileCircle(friend); 
                    graphImg.DrawLine(penFanout, X1, Y1, X2, Y2);
                }
            }
            g.DrawImage(compImage, g.VisibleClipBounds);
        }

        private void onClick(object sender, System.EventArgs e)
        {
            Rectangle r = new Rectangle(mouseX, mouseY, 1, 1);
            // In Files mode every file whose square contains the click draws its lines, with no
            // early exit. In component mode only the first hit is used.
            if (Files.Checked)
            {
                File selectedFile = null;
                foreach (DictionaryEntry friend in FilesHash)
                {
                    selectedFile = (File)friend.Value;
                    System.Console.WriteLine("Selected File: " + selectedFile.Name);
                    if (isFirstRectangleObscuringSecond(r, selectedFile.Coordinates))
                        DrawFanOutsOrFansInOfaFile(selectedFile);
                }
            }
            else
            {
                foreach (Component comp in ComponentsAL)
                    if (isFirstRectangleObscuringSecond(r, comp.Coordinates))
                    {
                        if(leftClicked)
                            drawFanOuts( comp );
                        else
                            drawFanIns( comp );
                        break;
                    }
            }
        }

        private void onMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {            
            mouseX = e.X;
            mouseY = e.Y;
            // The drawing origin is translated by m_margin, so the stored position is shifted by
            // the same amount to compare directly with stored Coordinates.
            mouseX -= m_margin;
            mouseY -= m_margin;
        }
        
        /// <summary>
        /// Keeps Files and Strong Components mutually exclusive, and enables the file-level
        /// checkboxes only in Files mode.
        /// </summary>
        private void focusOnFilesOrComponents()
        {
            if (Files.Checked)
            {
                Files.Checked = false;
                StrongComponents.Checked = true;
            }
            else
            {
                Files.Checked = true;
                StrongComponents.Checked = false;
            }
            this.ShowFanInOfFileCheckBox.Enabled = this.ShowFanOutOfFileCheckBox.Enabled =
                this.ShowExtDepCheckBox.Enabled = Files.Checked;
        }
        
      
        private void Files_Click(object sender, System.EventArgs e)
        {
            // Clicking the item that is already checked does nothing; only a switch of mode
            // toggles.
            if (!Files.Checked)
                focusOnFilesOrComponents();            
        }

        private void StrongComponents_Click(object sender, System.EventArgs e)
        {
            if (Files.Checked)
                focusOnFilesOrComponents();
        }

        private void ShowFileNamesClicked(object sender, System.EventArgs e)
        {
            // Only flips the check mark; names change on the next file circles drawn.
            if (ShowFileNames.Checked)
                ShowFileNames.Checked = false;
            else
                ShowFileNames.Checked = true;
        }

        private void ClearDepLinesButton_Click(object sender, System.EventArgs e)
        {
            // Forces a full rebuild so all lines disappear. Unchecking the box may already trigger
            // a redraw through its handler. The flag is reset afterwards so no later draw sees it.
            buttonClearClicked = true;
            this.ShowCompDepCheckBox.Checked = false;
            DrawComponentCircles();
            buttonClearClicked = false;
        }
    }
}
