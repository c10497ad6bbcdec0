/*
 * Checks ThisProject against the stub runtime by playing the host: each test gets a fresh project
 * with the ribbon, the animation screen, two dialogs and one variable, sets the add-in's Project,
 * starts it through IEntryPoint and activates the project, so the add-in's handlers are attached
 * before any event is raised. Drag and Swipe raise pointer or gesture pairs on a named screen.
 * AssertPage checks the ribbon's scroll position and XVAR together, and AwaitPage polls before
 * asserting, because a macro's animation goes on after the call returns. Page N sits at (N - 1) *
 * 520, the ribbon's width, with XVAR holding N as a double.
 */
namespace ProjectAddin.Tests
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Stubs;
    using Xunit;
    using zenOn;

    /// <summary>
    /// Drives ThisProject as the runtime does: created, started through IEntryPoint, project
    /// activated, screens opened, pointer and gesture events raised, macros run by name.
    /// </summary>
    public class ThisProjectTests
    {
        private const string Ribbon = "Home3_Ribbon";
        /// <summary>
        /// The dialog test expects the animation to take this element's size after it is pressed:
        /// 120 = 220 - 100 wide and 40 = 80 - 40 high.
        /// </summary>
        private readonly Element button = new Element(100, 40, 220, 80);
        private Project project;
        private ThisProject addIn;
        private DynPicture ribbon;
        private DynPicture animation;
        private Variable xvar;

        public ThisProjectTests()
        {
            Start("XVAR");
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so the constructor's Start runs once
        /// per test; a test may call Start again to rebuild everything with another variable name.
        /// </summary>
        private void Start(string variable)
        {
            project = new Project();
            ribbon = project.Pictures.Define(Ribbon, 0, 0, 520, 300);
            animation = project.Pictures.Define("BASAnimation", 0, 0, 50, 50);
            project.Pictures.Define("BASLogin", 300, 100, 400, 300);
            project.Pictures.Define("BASSettings", 300, 100, 400, 300);
            xvar = project.Variables.Add(variable);
            addIn = new ThisProject();
            addIn.Project = project;
            ((IEntryPoint)addIn).FinishInitialization();
            project.Activate();
        }

        /// <summary>
        /// The pointer goes down with exactly one of the first and second buttons and comes up with
        /// none; no update event comes between, and the cursor is moved to each x before its event.
        /// </summary>
        private void Drag(string screen, bool secondButton, int fromX, int toX)
        {
            User32.SetCursorPos(fromX, 0);
            project.Pictures.RaisePointerDown(screen, null, !secondButton, secondButton, fromX, 0);
            User32.SetCursorPos(toX, 0);
            project.Pictures.RaisePointerUp(screen, null, false, false, toX, 0);
        }

        /// <summary>
        /// Gesture data mirrors the runtime's layout as the add-in reads it: the interaction flags
        /// at index 1 and x at index 3.
        /// </summary>
        private void Swipe(string screen, int beginX, int endX)
        {
            project.Pictures.RaisePictureGesture(screen, new object[] { 0, (uint)InteractionFlags.BEGIN, 0, beginX });
            project.Pictures.RaisePictureGesture(screen, new object[] { 0, (uint)InteractionFlags.END, 0, endX });
        }

        private void AssertPage(int position)
        {
            Assert.Equal(position, ribbon.ScrollX);
            // position / 520 is integer division, so 1560 gives 3 and the expected XVAR is 4.0.
            Assert.Equal(1.0 + position / 520, xvar.Value);
        }

        private void AwaitPage(int page)
        {
            // Page 3 gives 1040; the loop waits up to ten seconds for both values to match, and
            // AssertPage then fails with the actual values if they never did.
            int position = (page - 1) * 520;
            Stopwatch waited = Stopwatch.StartNew();
            while (!(ribbon.ScrollX == position && Equals(xvar.Value, (double)page)) && waited.Elapsed.TotalSeconds < 10)
                Thread.Sleep(10);
            AssertPage(position);
        }

        [Fact]
        public void HostStartsAndStopsTheAddIn()
        {
            // Six handlers means one on each screen event; once OnShutdown has run, activating the
            // project again must attach none.
            Assert.Equal(6, project.Pictures.HandlerCount);
            project.Deactivate();
            ((IEntryPoint)addIn).OnShutdown();
            project.Activate();
            Assert.Equal(0, project.Pictures.HandlerCount);
        }

        [Fact]
        public void InactiveUnhooksAllScreenEvents()
        {
            project.Deactivate();
            Assert.Equal(0, project.Pictures.HandlerCount);
            project.Activate();
            Assert.Equal(6, project.Pictures.HandlerCount);
        }

        [Fact]
        public void DialogPlacesAnimationBesideLastPressedElement()
        {
            project.Pictures.OpenPicture("BASAnimation");
            // Before any element was pressed, the dialog still comes in front of the hidden,
            // unmoved animation screen.
            project.Pictures.OpenPicture("BASLogin");
            Assert.Equal(new[] { "BASLogin", "BASAnimation" }, project.Pictures.FrontToBack.Select(p => p.Name));
            Assert.Equal(new[] { 0, 0, 50, 50 }, new[] { animation.Left, animation.Top, animation.Width, animation.Height });
            Assert.True(animation.Hide);
            project.Pictures.ClosePicture("BASLogin");
            project.Pictures.OpenPicture(Ribbon);
            project.Pictures.RaisePointerDown(Ribbon, button, true, false, 150, 60);
            // A press on the background keeps the element pressed before.
            project.Pictures.RaisePointerDown(Ribbon, null, true, false, 400, 60);
            foreach (string dialog in new[] { "BASLogin", "BASSettings" })
            {
                animation.Move(0, 0, 50, 50);
                animation.Hide = false;
                project.Pictures.OpenPicture(dialog);
                Assert.Equal(new[] { dialog, "BASAnimation", Ribbon }, project.Pictures.FrontToBack.Select(p => p.Name));
                // 240,66 and 120x40 are the placement expected from the element pressed at 150,60;
                // the background press at 400,60 must not change it.
                Assert.Equal(new[] { 240, 66, 120, 40 }, new[] { animation.Left, animation.Top, animation.Width, animation.Height });
                Assert.True(animation.Hide);
                project.Pictures.ClosePicture(dialog);
            }
        }

        [Theory]
        [InlineData(800, 1100, 520)]
        [InlineData(1400, 1100, 1560)]
        [InlineData(1000, 1100, 1040)]
        public void SecondButtonDragSnapsRibbonToPage(int fromX, int toX, int position)
        {
            project.Pictures.OpenPicture(Ribbon);
            Drag(Ribbon, true, fromX, toX);
            AssertPage(position);
        }

        [Theory]
        [InlineData(300, 600, 520)]
        [InlineData(300, 400, 1040)]
        [InlineData(600, 100, 1560)]
        [InlineData(400, 300, 1040)]
        public void TouchSwipeSnapsRibbonToPage(int beginX, int endX, int position)
        {
            project.Pictures.OpenPicture(Ribbon);
            // A first-button press at 1040 comes before each swipe, as a touch would.
            project.Pictures.RaisePointerDown(Ribbon, null, true, false, 1040, 0);
            Swipe(Ribbon, beginX, endX);
            AssertPage(position);
        }

        [Fact]
        public void PageMacrosAnimateRibbonToEachPage()
        {
            project.Pictures.OpenPicture(Ribbon);
            // Pages are visited 5 down to 1, and each is awaited before the next macro runs.
            for (int page = 5; page >= 1; page--)
            {
                typeof(ThisProject).GetMethod("Macro_SwipePos" + page).Invoke(addIn, null);
                AwaitPage(page);
            }
            // The first macro went from 0 to 2080 in ten steps.
            Assert.Equal(Enumerable.Range(1, 10).Select(step => step * 208), ribbon.ScrollHistory.Take(10));
            // A macro run during another's animation replaces it, and a later drag stays.
            addIn.Macro_SwipePos5();
            addIn.Macro_SwipePos2();
            AwaitPage(2);
            // Both sleeps give a still-running animation time to overwrite the position, so 1560
            // shows the drag from 1400 to 1100 was kept.
            Thread.Sleep(100);
            Drag(Ribbon, true, 1400, 1100);
            Thread.Sleep(100);
            AssertPage(1560);
        }

        [Fact]
        public void PagingIgnoresOtherScreensFirstButtonAndUnopenedRibbon()
        {
            project.Pictures.OpenPicture("BASAnimation");
            Drag("BASAnimation", true, 800, 1100);
            Swipe("BASAnimation", 300, 600);
            project.Pictures.OpenPicture(Ribbon);
            // The ribbon is now open, but events on another screen and a first-button drag on the
            // ribbon must all leave both scroll positions at 0 and XVAR unset.
            Drag("BASAnimation", true, 800, 1100);
            Swipe("BASAnimation", 300, 600);
            Drag(Ribbon, false, 800, 1100);
            Assert.Equal(0, animation.ScrollX);
            Assert.Equal(0, ribbon.ScrollX);
            Assert.Null(xvar.Value);
        }

        [Fact]
        public void MacroDoesNothingWhileRibbonIsClosed()
        {
            addIn.Macro_SwipePos3();
            project.Pictures.OpenPicture(Ribbon);
            project.Pictures.ClosePicture(Ribbon);
            addIn.Macro_SwipePos3();
            // The wait leaves any animation started by either macro time to write XVAR.
            Thread.Sleep(300);
            Assert.Null(xvar.Value);
        }

        [Fact]
        public void PagingMovesRibbonWhenXvarIsMissing()
        {
            // Rebuilding with a variable named OTHER means no XVAR exists, yet the drag must still
            // scroll; the new variable stays unset.
            Start("OTHER");
            project.Pictures.OpenPicture(Ribbon);
            Drag(Ribbon, true, 800, 1100);
            Assert.Equal(520, ribbon.ScrollX);
            Assert.Null(xvar.Value);
        }
    }
}
