// The start: a short console program that does the runtime's part with the stand-in in stubs/.
// It opens the project's screens and the variable XVAR, creates ThisProject, starts it through
// IEntryPoint, activates the project, and then does what the user types, one command a line.
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using ProjectAddin;
    using Stubs;
    using zenOn;

    /// <summary>
    /// Each command line is split into words and dispatched to one case of the switch; every
    /// command but "quit" and unknown ones ends with a status line.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The "1|2" word of press is kept in heldButton and turned into the first- or
        /// second-button flag, so "press Home3_Ribbon 2 800" raises a pointer down at x 800 with
        /// only the second button set.
        /// </summary>
        private const string Help = "commands: open SCREEN | close SCREEN | press SCREEN 1|2 X [LoginButton|SettingsButton] | release SCREEN X | gesture begin|end X | macro Macro_SwipePos1..5 | deactivate | activate | quit";

        private static void Main()
        {
            // Defining a screen does not open it, so the ribbon and the dialogs stay out of
            // FrontToBack until an "open" command names them.
            Project project = new Project();
            DynPicture ribbon = project.Pictures.Define("Home3_Ribbon", 0, 0, 520, 300);
            DynPicture animation = project.Pictures.Define("BASAnimation", 0, 0, 60, 60);
            project.Pictures.Define("BASLogin", 300, 120, 400, 300);
            project.Pictures.Define("BASSettings", 300, 120, 400, 300);
            Variable xvar = project.Variables.Add("XVAR");
            // A fifth word of "press" picks one of these elements; any other name throws
            // KeyNotFoundException, which the catch below reports.
            Dictionary<string, Element> elements = new Dictionary<string, Element>
            {
                { "LoginButton", new Element(20, 320, 140, 360) },
                { "SettingsButton", new Element(160, 320, 280, 360) },
            };
            // Project has to be set before FinishInitialization, because ProjectEntryPoint's
            // Active and Inactive accessors forward to Project and would throw
            // NullReferenceException on a null one.
            ThisProject addIn = new ThisProject();
            addIn.Project = project;
            IEntryPoint entryPoint = addIn;
            entryPoint.FinishInitialization();
            // Activate raises the project's Active event, which the tests expect to attach the
            // add-in's six screen handlers.
            project.Activate();
            Console.WriteLine(Help);

            // An empty string means no button is held, so both button flags in release's update
            // event come out false.
            string heldButton = "";
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries keeps repeated spaces from producing empty words, and a blank
                // line is skipped before the switch.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                // Too few words give IndexOutOfRangeException and a bad number gives
                // FormatException; both end up in the catch, and the loop goes on.
                try
                {
                    switch (words[0])
                    {
                        case "open":
                            project.Pictures.OpenPicture(words[1]);
                            break;
                        case "close":
                            project.Pictures.ClosePicture(words[1]);
                            break;
                        case "press":
                            int x = int.Parse(words[3]);
                            heldButton = words[2];
                            // The cursor is moved before each pointer event, in the same order as
                            // the tests' Drag helper.
                            User32.SetCursorPos(x, 0);
                            project.Pictures.RaisePointerDown(words[1], words.Length > 4 ? elements[words[4]] : null, heldButton == "1", heldButton == "2", x, 0);
                            break;
                        case "release":
                            x = int.Parse(words[2]);
                            User32.SetCursorPos(x, 0);
                            // The update still carries the held button at the new x; heldButton is
                            // then cleared and the up event is raised with both flags false.
                            project.Pictures.RaisePointerUpdate(words[1], null, heldButton == "1", heldButton == "2", x, 0);
                            heldButton = "";
                            project.Pictures.RaisePointerUp(words[1], null, false, false, x, 0);
                            break;
                        case "gesture":
                            // Enum.Parse ignores case here, so "begin" matches BEGIN; the array
                            // puts the flags at index 1 and x at index 3, the layout the tests'
                            // Swipe uses, and the gesture always goes to Home3_Ribbon.
                            uint flags = (uint)(InteractionFlags)Enum.Parse(typeof(InteractionFlags), words[1], true);
                            project.Pictures.RaisePictureGesture("Home3_Ribbon", new object[] { 0, flags, 0, int.Parse(words[2]) });
                            break;
                        case "macro":
                            // With Type.EmptyTypes only a public parameterless method matches,
                            // such as Macro_SwipePos3.
                            MethodInfo macro = typeof(ThisProject).GetMethod(words[1], Type.EmptyTypes);
                            if (macro == null)
                                throw new ArgumentException("no macro named " + words[1]);
                            // Invoke wraps an exception thrown by the macro in a
                            // TargetInvocationException, which is why the catch prints the inner
                            // exception's message.
                            macro.Invoke(addIn, null);
                            // Waits until the animation stands still.
                            int last;
                            // ScrollX is read twice, 200 ms apart, until both reads agree; a macro
                            // that does not scroll leaves the loop after a single wait.
                            do
                            {
                                last = ribbon.ScrollX;
                                Thread.Sleep(200);
                            }
                            while (ribbon.ScrollX != last);
                            break;
                        case "deactivate":
                            project.Deactivate();
                            break;
                        case "activate":
                            project.Activate();
                            break;
                        case "quit":
                            // Only "quit" calls OnShutdown; when standard input ends, ReadLine
                            // returns null and the loop exits without it.
                            entryPoint.OnShutdown();
                            Console.WriteLine("add-in stopped");
                            return;
                        default:
                            Console.WriteLine("unknown command: " + words[0] + "; " + Help);
                            continue;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
                    continue;
                }
                // FrontToBack[0] is the screen most recently brought to the top, because
                // BringToTop inserts at index 0; an unset XVAR prints as "(not set)".
                Console.WriteLine("ribbon at {0}, XVAR = {1}; BASAnimation at {2},{3} size {4}x{5}{6}; in front: {7}",
                    ribbon.ScrollX, xvar.Value ?? "(not set)", animation.Left, animation.Top, animation.Width, animation.Height,
                    animation.Hide ? " hidden" : "", project.Pictures.FrontToBack.Count > 0 ? project.Pictures.FrontToBack[0].Name : "nothing");
            }
        }
    }
}
