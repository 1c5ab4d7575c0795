/*
 * Exercises the MakeChart form end to end. Each test loads the form from the sample component,
 * dependency, order, fan-in and fan-out files, then drives it through its controls, menu items and
 * synthetic mouse events. Results are read from the form's private fields through reflection and
 * from pixels of its off-screen bitmap, which are tested against colour predicates. A line is
 * recognised only by the colour at its midpoint and a circle by the colour inside it. xUnit builds
 * a new instance for each test, so every test starts from a freshly loaded, shown form, which
 * Dispose then disposes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ComponentCharter.Tests {
    public class MakeChartTests : IDisposable {
        /// <summary>
        /// Subclass that exposes the form's protected mouse and click handlers so tests can raise
        /// them without a real pointer.
        /// </summary>
        class Chart : MakeChart {
            public void Mouse( Rectangle at, MouseButtons button ) {
                // Targets the rectangle's centre shifted by 25 in each direction. For example, a
                // rectangle at (100,100) of size 40×40 is hit at (145,145).
                int x = at.X + at.Width / 2 + 25, y = at.Y + at.Height / 2 + 25;
                // The move comes before the down event, as it would with a real pointer. The down
                // event carries a click count of one.
                OnMouseMove( new MouseEventArgs( MouseButtons.None, 0, x, y, 0 ) );
                OnMouseDown( new MouseEventArgs( button, 1, x, y, 0 ) );
            }

            public void ClickOn( Rectangle at, MouseButtons button ) {
                Mouse( at, button );
                OnClick( EventArgs.Empty );
            }

            /// <summary>
            /// A double click is always made with the left button.
            /// </summary>
            public void DoubleClickOn( Rectangle at ) {
                Mouse( at, MouseButtons.Left );
                OnDoubleClick( EventArgs.Empty );
            }
        }

        /// <summary>
        /// Loose colour tests tolerate anti-aliased pixels. Red needs R above 200 with G and B
        /// below 150, and Blue needs B to exceed both R and G by more than 25.
        /// </summary>
        static readonly Func<Color, bool> Red = c => c.R > 200 && c.G < 150 && c.B < 150;
        static readonly Func<Color, bool> Blue = c => c.B > c.R + 25 && c.B > c.G + 25;
        static readonly Func<Color, bool> Dark = c => c.R < 140 && c.G < 140 && c.B < 140;
        /// <summary>
        /// Green and Pink must match the named colours exactly, ignoring no channel.
        /// </summary>
        static readonly Func<Color, bool> Green = c => c.ToArgb() == Color.Green.ToArgb();
        static readonly Func<Color, bool> Pink = c => c.ToArgb() == Color.HotPink.ToArgb();
        /// <summary>
        /// Red and green must both exceed 245 and blue must stay below 245. So (250,250,200)
        /// passes, but pure white (255,255,255) fails.
        /// </summary>
        static readonly Func<Color, bool> Filled = c => c.R > 245 && c.G > 245 && c.B < 245;

        readonly Chart chart = new Chart();

        /// <summary>
        /// The sample folder is expected beside the test binaries. The two readers run before Show,
        /// and DoEvents lets the form handle its pending messages before any test samples pixels.
        /// </summary>
        public MakeChartTests() {
            string sample = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "sample" );
            chart.readFromFileAndFillComponents( Path.Combine( sample, "components.txt" ),
                Path.Combine( sample, "dependencies.txt" ), Path.Combine( sample, "toposort.txt" ) );
            chart.ReadFanInAndFanOutFiles( Path.Combine( sample, "fanin.txt" ), Path.Combine( sample, "fanout.txt" ) );
            chart.Show();
            Application.DoEvents();
        }

        public void Dispose() {
            chart.Dispose();
        }

        /// <summary>
        /// Reads a private instance field of MakeChart by name. A misspelt name makes GetField
        /// return null, which fails with a NullReferenceException.
        /// </summary>
        T Field<T>( string name ) {
            return (T)typeof( MakeChart ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( chart );
        }

        /// <summary>
        /// A name missing from the hashtable yields null rather than an exception.
        /// </summary>
        MakeChart.Component Comp( string name ) {
            return (MakeChart.Component)Field<Hashtable>( "ComponentsHash" )[name];
        }

        MakeChart.File FileNamed( string name ) {
            return (MakeChart.File)Field<Hashtable>( "FilesHash" )[name];
        }

        Control Named( string name ) {
            return chart.Controls[name];
        }

        /// <summary>
        /// The first top-level menu. Its first sub-menu holds the files and components focus items,
        /// and its second item toggles file names.
        /// </summary>
        MenuItem View {
            get { return chart.Menu.MenuItems[0]; }
        }

        static Point Centre( Rectangle r ) {
            return new Point( r.X + r.Width / 2, r.Y + r.Height / 2 );
        }

        /// <summary>
        /// For a circle inscribed in r, this point lies at about 0.35 of the width from the centre,
        /// inside the radius of 0.5. It is therefore inside the fill but away from the centred
        /// label.
        /// </summary>
        static Point Quarter( Rectangle r ) {
            return new Point( r.X + r.Width / 4, r.Y + r.Height / 4 );
        }

        // Whether a pixel of that colour is at p (chart coordinates) or next to it in the form's bitmap.
        bool DrawnAt( Point p, Func<Color, bool> colour ) {
            Bitmap image = Field<Bitmap>( "compImage" );
            System.Drawing.Drawing2D.Matrix shift = Field<Graphics>( "graphImg" ).Transform;
            // Translates p by the transform's offsets, truncated to int. GetPixel throws if the
            // shifted point falls outside the bitmap.
            for ( int dx = -1; dx <= 1; dx++ )
                for ( int dy = -1; dy <= 1; dy++ )
                    if ( colour( image.GetPixel( p.X + dx + (int)shift.OffsetX, p.Y + dy + (int)shift.OffsetY ) ) )
                        return true;
            return false;
        }

        bool LineDrawn( Point from, Point to, Func<Color, bool> colour ) {
            // Only the midpoint is tested, with integer halves. For example, (10,10) to (31,20)
            // checks (20,15), so the direction of the line does not matter.
            return DrawnAt( new Point( ( from.X + to.X ) / 2, ( from.Y + to.Y ) / 2 ), colour );
        }

        bool FileLineDrawn( string from, string to, Func<Color, bool> colour ) {
            return LineDrawn( Centre( FileNamed( from ).Coordinates ), Centre( FileNamed( to ).Coordinates ), colour );
        }

        void FocusOnFiles( bool fanIn, bool fanOut ) {
            // Picks the files focus item before setting the checkboxes. The checkboxes are
            // disabled in component focus.
            View.MenuItems[0].MenuItems[0].PerformClick();
            ( (CheckBox)Named( "ShowFanInOfFileCheckBox" ) ).Checked = fanIn;
            ( (CheckBox)Named( "ShowFanOutOfFileCheckBox" ) ).Checked = fanOut;
        }

        bool SizedBy( MakeChart.Component comp, int multiply ) {
            // Expected width is 30·√(Size/10)·multiply, truncated. A component of Size 40 at
            // multiplier 5 gives 30·2·5 = 300.
            return comp.Coordinates.Width == (int)( 30 * Math.Sqrt( comp.Size / 10.0 ) * multiply );
        }

        [Fact]
        public void StartDrawsEveryComponentAsACircleWithTheMultiplierInItsBox() {
            // The multiplier the form shows at start-up, parsed from its box.
            int multiply = int.Parse( Named( "textBox1" ).Text );
            foreach ( MakeChart.Component comp in Field<ArrayList>( "ComponentsAL" ) ) {
                Assert.True( SizedBy( comp, multiply ), comp.Name );
                Assert.True( DrawnAt( Quarter( comp.Coordinates ), Filled ), comp.Name );
            }
        }

        [Fact]
        public void DrawRedrawsTheCirclesAtTheTypedMultiplierAndNoLessThanOne() {
            Named( "textBox1" ).Text = "5";
            ( (Button)Named( "buttonMultiply" ) ).PerformClick();
            Rectangle main = Comp( "Main.cs" ).Coordinates;
            Assert.True( SizedBy( Comp( "Main.cs" ), 5 ) && SizedBy( Comp( "Component1" ), 5 ) );
            Assert.True( DrawnAt( Quarter( main ), Filled ) );
            // A point 5 pixels below the bottom edge must not be filled, so the enlarged circle
            // stays inside its rectangle.
            Assert.False( DrawnAt( new Point( main.X + main.Width / 2, main.Y + main.Height + 5 ), Filled ) );

            Named( "textBox1" ).Text = "0";
            ( (Button)Named( "buttonMultiply" ) ).PerformClick();
            // Typing 0 must still give circles sized as if the multiplier were 1.
            Assert.True( SizedBy( Comp( "Main.cs" ), 1 ) && SizedBy( Comp( "Component1" ), 1 ) );
        }

        /// <summary>
        /// Each dependency must have a blue line from the dependent's centre to the target's
        /// quarter point. This returns false at the first missing line and true when no component
        /// has dependencies.
        /// </summary>
        bool DependencyLinesDrawn() {
            foreach ( MakeChart.Component comp in Field<ArrayList>( "ComponentsAL" ) )
                foreach ( DictionaryEntry de in comp.DependsOn )
                    if ( !LineDrawn( Centre( comp.Coordinates ), Quarter( Comp( (string)de.Key ).Coordinates ), Blue ) )
                        return false;
            return true;
        }

        [Fact]
        public void ShowDependencyDrawsComponentDependencyLinesUntilUncheckedOrCleared() {
            ( (Button)Named( "buttonMultiply" ) ).PerformClick();
            chart.Refresh();
            CheckBox showDependency = (CheckBox)Named( "ShowCompDepCheckBox" );
            showDependency.Checked = true;
            Assert.True( DependencyLinesDrawn() );
            showDependency.Checked = false;
            Assert.False( LineDrawn( Centre( Comp( "Main.cs" ).Coordinates ), Quarter( Comp( "Util.cs" ).Coordinates ), Blue ) );

            showDependency.Checked = true;
            ( (Button)Named( "ClearDepLinesButton" ) ).PerformClick();
            // The clear button also unchecks the dependency box, besides erasing the lines.
            Assert.False( showDependency.Checked );
            Assert.False( LineDrawn( Centre( Comp( "Main.cs" ).Coordinates ), Quarter( Comp( "Util.cs" ).Coordinates ), Blue ) );
        }

        [Fact]
        public void ShowDependencyFocusedOnFilesDrawsTheLinesOfEveryFile() {
            FocusOnFiles( true, true );
            ( (CheckBox)Named( "ShowCompDepCheckBox" ) ).Checked = true;
            // With both file checkboxes on, fan-in lines come out pink and fan-out lines green.
            Assert.True( FileLineDrawn( "Util.cs", "Main.cs", Pink ) && FileLineDrawn( "Chart.cs", "Main.cs", Pink ) );
            Assert.True( FileLineDrawn( "Util.cs", "Log.cs", Green ) );
        }

        [Fact]
        public void LeftClickDrawsFanOutsAndRightClickFanIns() {
            Rectangle util = Comp( "Util.cs" ).Coordinates;
            // Captured before any click, so both assertions use the same start point.
            Point fromMain = Centre( Comp( "Main.cs" ).Coordinates );
            chart.ClickOn( util, MouseButtons.Left );
            Assert.True( LineDrawn( Centre( util ), Quarter( Comp( "Log.cs" ).Coordinates ), Red ) );
            // A left click alone must not draw fan-in lines.
            Assert.False( LineDrawn( fromMain, Quarter( util ), Green ) );

            chart.ClickOn( util, MouseButtons.Right );
            Assert.True( LineDrawn( fromMain, Quarter( util ), Green ) );
        }

        [Fact]
        public void DoubleClickWithAllowPopUpListsTheComponent() {
            ( (CheckBox)Named( "AllowPopUpCheckBox" ) ).Checked = true;
            chart.DoubleClickOn( Comp( "Main.cs" ).Coordinates );
            // The pop-up is the first form owned by the chart. Its text must list the component,
            // its member count and each dependency.
            string text = chart.OwnedForms[0].Controls["richTextBox1"].Text;
            foreach ( string part in new[] { "Main.cs", "Members: 1", "Depends On: 2", "Component1", "Util.cs" } )
                Assert.Contains( part, text );
        }

        [Fact]
        public void FocusOnSwapsChecksAndEnablesFileOptionsOnlyForFiles() {
            MenuItem files = View.MenuItems[0].MenuItems[0], components = View.MenuItems[0].MenuItems[1];
            foreach ( bool onFiles in new[] { true, false } ) {
                // Clicking the chosen item twice must leave it checked, so a repeated click does
                // not toggle it off.
                for ( int click = 0; click < 2; click++ )
                    ( onFiles ? files : components ).PerformClick();
                Assert.Equal( onFiles, files.Checked );
                Assert.Equal( !onFiles, components.Checked );
                // All three file-only checkboxes follow the focus: enabled for files and disabled
                // for components.
                foreach ( string name in new[] { "ShowFanInOfFileCheckBox", "ShowFanOutOfFileCheckBox", "ShowExtDepCheckBox" } )
                    Assert.Equal( onFiles, Named( name ).Enabled );
            }
        }

        [Fact]
        public void DoubleClickFocusedOnFilesDrawsMemberFilesOnARingAndTheirLines() {
            FocusOnFiles( false, false );
            MakeChart.Component comp = Comp( "Component1" );
            chart.DoubleClickOn( comp.Coordinates );
            Point centre = Centre( comp.Coordinates );
            foreach ( DictionaryEntry de in comp.Member ) {
                Rectangle file = FileNamed( (string)de.Key ).Coordinates;
                // Each member file's centre must hold a pixel low in red and very low in green.
                Assert.True( DrawnAt( Centre( file ), c => c.R < 200 && c.G < 50 ), (string)de.Key );
                double distance = Math.Sqrt( Math.Pow( Centre( file ).X - centre.X, 2 ) + Math.Pow( Centre( file ).Y - centre.Y, 2 ) );
                // File centres must sit within 3 pixels of a radius of 3/8 of the component's
                // height. A height of 160 accepts distances 57 to 63.
                Assert.InRange( distance, comp.Coordinates.Height * 3 / 8 - 3, comp.Coordinates.Height * 3 / 8 + 3 );
            }
            // With fan-out off, no red line joins member files.
            Assert.False( FileLineDrawn( "Chart.cs", "Layout.cs", Red ) );
            // Creates the ring helper through its non-public constructor and asks for 2 points in
            // a 200×100 box. The first point is expected at (135,48): right of the centre (100,50)
            // by 37, about 3/8 of the height, with 2 taken from each coordinate.
            object ring = Activator.CreateInstance( typeof( MakeChart ).Assembly.GetType( "GetCoordinatesNS.GetCoordinates" ), true );
            Point[] points = (Point[])ring.GetType().GetMethod( "getPoints" ).Invoke( ring, new object[] { new Rectangle( 0, 0, 200, 100 ), 2 } );
            Assert.Equal( new Point( 98 + 37, 48 ), points[0] );
            ( (CheckBox)Named( "ShowFanOutOfFileCheckBox" ) ).Checked = true;
            // After fan-out is enabled, a second double click must now draw the red line.
            chart.DoubleClickOn( comp.Coordinates );
            Assert.True( FileLineDrawn( "Chart.cs", "Layout.cs", Red ) );
        }

        [Fact]
        public void ExtDepAddsFanInLinesFromFilesOfOtherComponents() {
            FocusOnFiles( true, false );
            Rectangle comp = Comp( "Component1" ).Coordinates;
            chart.DoubleClickOn( comp );
            Assert.True( FileLineDrawn( "Chart.cs", "Reader.cs", Dark ) );
            // Without the external option, no line is drawn to a file in another component.
            Assert.False( FileLineDrawn( "Chart.cs", "Main.cs", Dark ) );

            ( (Button)Named( "ClearDepLinesButton" ) ).PerformClick();
            ( (CheckBox)Named( "ShowExtDepCheckBox" ) ).Checked = true;
            // Lines are cleared first. Then, with external dependencies enabled, the same double
            // click must add the line to Main.cs.
            chart.DoubleClickOn( comp );
            Assert.True( FileLineDrawn( "Chart.cs", "Main.cs", Dark ) );
        }

        [Fact]
        public void ClickOnAFileDrawsItsFanInsAndFanOuts() {
            FocusOnFiles( true, true );
            chart.ClickOn( FileNamed( "Util.cs" ).Coordinates, MouseButtons.Left );
            Assert.True( FileLineDrawn( "Util.cs", "Main.cs", Pink ) );
            Assert.True( FileLineDrawn( "Util.cs", "Log.cs", Green ) && FileLineDrawn( "Util.cs", "Reader.cs", Green ) );
            // Only the clicked file's lines are drawn, so the line from another file to Main.cs
            // must be absent.
            Assert.False( FileLineDrawn( "Chart.cs", "Main.cs", Pink ) );
        }

        bool NameDrawnBeside( string file ) {
            Rectangle r = FileNamed( file ).Coordinates;
            // Steps of 3 combined with DrawnAt's ±1 window cover every column from Right+1 to
            // Right+30 without gaps, along a row 4 pixels below the file's top.
            for ( int x = r.Right + 2; x < r.Right + 30; x += 3 )
                if ( DrawnAt( new Point( x, r.Y + 4 ), c => c.R < 200 ) )
                    return true;
            return false;
        }

        [Fact]
        public void ShowFileNamesDrawsNamesOnlyWhileChecked() {
            FocusOnFiles( false, false );
            Rectangle comp = Comp( "Component1" ).Coordinates;
            chart.DoubleClickOn( comp );
            Assert.True( NameDrawnBeside( "Layout.cs" ) );

            MenuItem showFileNames = View.MenuItems[1];
            showFileNames.PerformClick();
            // A single click unchecks the item, so file names start enabled.
            Assert.False( showFileNames.Checked );
            ( (Button)Named( "ClearDepLinesButton" ) ).PerformClick();
            chart.DoubleClickOn( comp );
            // Clearing and double-clicking again redraws the files without their names.
            Assert.False( NameDrawnBeside( "Layout.cs" ) );
        }

        [Fact]
        public void ReadersDropTheLastFieldSkipTwoHeaderLinesAndReadTheOrderFromTheRight() {
            ArrayList names = new ArrayList();
            foreach ( MakeChart.Component comp in Field<ArrayList>( "ComponentsAL" ) )
                names.Add( comp.Name );
            Assert.Equal( new[] { "Component1", "Log.cs", "Util.cs", "Main.cs" }, names.ToArray() );
            Assert.Equal( 3, Comp( "Component1" ).Member.Count );
            // Hashtable key order is unspecified, so keys are compared after sorting.
            Assert.Equal( new[] { "Component1", "Util.cs" }, Sorted( Comp( "Main.cs" ).DependsOn ) );
            Assert.Equal( 6, Field<Hashtable>( "FilesHash" ).Count );
            Assert.Equal( new[] { "Chart.cs", "Util.cs" }, Sorted( FileNamed( "Reader.cs" ).FanIns ) );
            Assert.Equal( new[] { "Log.cs", "Reader.cs" }, Sorted( FileNamed( "Util.cs" ).FanOuts ) );
        }

        static string[] Sorted( Hashtable keys ) {
            string[] sorted = new string[keys.Count];
            // Sorting uses the default string comparer, giving a stable order for comparing
            // against the expected arrays.
            keys.Keys.CopyTo( sorted, 0 );
            Array.Sort( sorted );
            return sorted;
        }

        bool DarkBeside( MakeChart.Component comp ) {
            Rectangle r = comp.Coordinates;
            // Scans the left band of the circle, from 1/6 to 1/3 of its width and 3/10 to 7/10 of
            // its height, in steps of 3. A width and height of 120 scan x +20…+39 and y +36…+83,
            // where only a long enough label reaches.
            for ( int x = r.X + r.Width / 6; x < r.X + r.Width / 3; x += 3 )
                for ( int y = r.Y + r.Height * 3 / 10; y < r.Y + r.Height * 7 / 10; y += 3 )
                    if ( DrawnAt( new Point( x, y ), Dark ) )
                        return true;
            return false;
        }

        [Fact]
        public void LabelDropsTheWordComponent() {
            // Component1's label leaves this band free of dark pixels, while Main.cs's label
            // reaches into it.
            Assert.False( DarkBeside( Comp( "Component1" ) ) );
            Assert.True( DarkBeside( Comp( "Main.cs" ) ) );
        }

        [Fact]
        public void MultiplierShrinksWhenTheCirclesDoNotFit() {
            Named( "textBox1" ).Text = "100";
            ( (Button)Named( "buttonMultiply" ) ).PerformClick();
            // The button writes the multiplier it actually used back into the box. It must be
            // shrunk from 100 to between 2 and 99, and the circles must match it.
            int multiply = int.Parse( Named( "textBox1" ).Text );
            Assert.InRange( multiply, 2, 99 );
            Assert.True( SizedBy( Comp( "Component1" ), multiply ) );
        }
    }
}
