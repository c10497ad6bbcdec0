// Stand-in for the SCADA runtime's object model as the add-in uses it: the project, its screens
// (DynPictures), their elements and the process variables. Written from the add-in's callers;
// the members beyond theirs are the host's side, with which the example and the tests play the
// runtime: define and open screens, raise pointer and gesture events, activate the project.
namespace zenOn
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;

    public delegate void ActiveEventHandler();

    public delegate void InactiveEventHandler();

    public delegate void PointerDownEventHandler(IDynPicture obDynPicture, IElement obElement, object vPointerId, bool bNew, bool bInRange, bool bInContact, bool bPrimary, bool bFirstButton, bool bSecondButton, bool bThirdButton, bool bFourthButton, bool bFifthButton, int lX, int lY);

    public delegate void PointerUpdateEventHandler(IDynPicture obDynPicture, IElement obElement, object vPointerId, bool bNew, bool bInRange, bool bInContact, bool bPrimary, bool bFirstButton, bool bSecondButton, bool bThirdButton, bool bFourthButton, bool bFifthButton, int lX, int lY);

    public delegate void PointerUpEventHandler(IDynPicture obDynPicture, IElement obElement, object vPointerId, bool bIsCanceled, bool bInRange, bool bInContact, bool bPrimary, bool bFirstButton, bool bSecondButton, bool bThirdButton, bool bFourthButton, bool bFifthButton, int lX, int lY);

    public delegate void DDynPicturesEvents_OpenEventHandler(IDynPicture obDynPicture);

    public delegate void DDynPicturesEvents_CloseEventHandler(IDynPicture obDynPicture);

    public delegate void PictureGestureEventHandler(IDynPicture obDynPicture, object interactionContextOutput);

    public interface IElement
    {
        int Left { get; }
        int Top { get; }
        int Right { get; }
        int Bottom { get; }
    }

    public interface IDynPicture
    {
        string Name { get; }
        int Left { get; }
        int Top { get; }
        bool Hide { get; set; }

        void BringToTop();

        void Move(int left, int top, int width, int height);

        void SetZoomAndPos(int arg1, int arg2, int arg3, int arg4, int arg5, int scrollX, int arg7, int arg8);
    }

    public interface IDynPictures
    {
        event PointerDownEventHandler PointerDown;
        event PointerUpdateEventHandler PointerUpdate;
        event PointerUpEventHandler PointerUp;
        event DDynPicturesEvents_OpenEventHandler Open;
        event DDynPicturesEvents_CloseEventHandler Close;
        event PictureGestureEventHandler PictureGesture;

        IDynPicture Item(string name);
    }

    public interface IVariable
    {
        void set_Value(object index, object value);
    }

    public interface IVariables
    {
        IVariable Item(string name);
    }

    public class Element : IElement
    {
        public Element(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
    }

    /// <summary>
    /// A screen with its position, size, hidden state and horizontal scroll position, with every
    /// position it was scrolled to.
    /// </summary>
    public class DynPicture : IDynPicture
    {
        private readonly DynPictures pictures;

        public readonly List<int> ScrollHistory = new List<int>();

        internal DynPicture(DynPictures pictures, string name, int left, int top, int width, int height)
        {
            this.pictures = pictures;
            Name = name;
            Move(left, top, width, height);
        }

        public string Name { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int ScrollX { get; private set; }
        public bool Hide { get; set; }

        public void BringToTop()
        {
            pictures.BringToTop(this);
        }

        public void Move(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public void SetZoomAndPos(int arg1, int arg2, int arg3, int arg4, int arg5, int scrollX, int arg7, int arg8)
        {
            lock (ScrollHistory)
            {
                ScrollHistory.Add(scrollX);
                ScrollX = scrollX;
            }
        }
    }

    /// <summary>
    /// The project's screens by name, and the open ones in front-to-back order.
    /// </summary>
    public class DynPictures : IDynPictures
    {
        private readonly Dictionary<string, DynPicture> defined = new Dictionary<string, DynPicture>();
        private readonly List<DynPicture> open = new List<DynPicture>();

        public event PointerDownEventHandler PointerDown;
        public event PointerUpdateEventHandler PointerUpdate;
        public event PointerUpEventHandler PointerUp;
        public event DDynPicturesEvents_OpenEventHandler Open;
        public event DDynPicturesEvents_CloseEventHandler Close;
        public event PictureGestureEventHandler PictureGesture;

        public IReadOnlyList<DynPicture> FrontToBack
        {
            get { return open; }
        }

        /// <summary>
        /// How many handlers are attached to the six screen events together.
        /// </summary>
        public int HandlerCount
        {
            get
            {
                Delegate[] events = { PointerDown, PointerUpdate, PointerUp, Open, Close, PictureGesture };
                int count = 0;
                foreach (Delegate handlers in events)
                    count += handlers == null ? 0 : handlers.GetInvocationList().Length;
                return count;
            }
        }

        public DynPicture Define(string name, int left, int top, int width, int height)
        {
            return defined[name] = new DynPicture(this, name, left, top, width, height);
        }

        public IDynPicture Item(string name)
        {
            DynPicture picture = open.Find(p => p.Name == name);
            if (picture == null)
                throw new ArgumentException("screen " + name + " is not open");
            return picture;
        }

        public void OpenPicture(string name)
        {
            DynPicture picture;
            if (!defined.TryGetValue(name, out picture))
                throw new ArgumentException("no screen named " + name);
            BringToTop(picture);
            if (Open != null)
                Open(picture);
        }

        public void ClosePicture(string name)
        {
            IDynPicture picture = Item(name);
            open.Remove((DynPicture)picture);
            if (Close != null)
                Close(picture);
        }

        public void RaisePointerDown(string name, IElement element, bool firstButton, bool secondButton, int x, int y)
        {
            if (PointerDown != null)
                PointerDown(Item(name), element, 1, true, true, true, true, firstButton, secondButton, false, false, false, x, y);
        }

        public void RaisePointerUpdate(string name, IElement element, bool firstButton, bool secondButton, int x, int y)
        {
            if (PointerUpdate != null)
                PointerUpdate(Item(name), element, 1, false, true, true, true, firstButton, secondButton, false, false, false, x, y);
        }

        public void RaisePointerUp(string name, IElement element, bool firstButton, bool secondButton, int x, int y)
        {
            if (PointerUp != null)
                PointerUp(Item(name), element, 1, false, true, false, true, firstButton, secondButton, false, false, false, x, y);
        }

        public void RaisePictureGesture(string name, object[] interactionContextOutput)
        {
            if (PictureGesture != null)
                PictureGesture(Item(name), interactionContextOutput);
        }

        internal void BringToTop(DynPicture picture)
        {
            open.Remove(picture);
            open.Insert(0, picture);
        }
    }

    public class Variable : IVariable
    {
        public object Value { get; private set; }

        public void set_Value(object index, object value)
        {
            Value = value;
        }
    }

    public class Variables : IVariables
    {
        private readonly Dictionary<string, Variable> variables = new Dictionary<string, Variable>();

        public Variable Add(string name)
        {
            return variables[name] = new Variable();
        }

        public IVariable Item(string name)
        {
            Variable variable;
            if (!variables.TryGetValue(name, out variable))
                throw new ArgumentException("no variable named " + name);
            return variable;
        }
    }

    /// <summary>
    /// The runtime's project: its screens and variables. The host activates and deactivates it.
    /// </summary>
    public class Project
    {
        public Project()
        {
            Pictures = new DynPictures();
            Variables = new Variables();
        }

        public event ActiveEventHandler Active;
        public event InactiveEventHandler Inactive;

        public DynPictures Pictures { get; private set; }
        public Variables Variables { get; private set; }

        public void Activate()
        {
            if (Active != null)
                Active();
        }

        public void Deactivate()
        {
            if (Inactive != null)
                Inactive();
        }
    }

    /// <summary>
    /// Base of the add-in's project class. The host sets Project, then starts and stops the add-in
    /// through IEntryPoint.
    /// </summary>
    public abstract class ProjectEntryPoint : IEntryPoint
    {
        public Project Project { get; set; }

        public event ActiveEventHandler Active
        {
            add { Project.Active += value; }
            remove { Project.Active -= value; }
        }

        public event InactiveEventHandler Inactive
        {
            add { Project.Inactive += value; }
            remove { Project.Inactive -= value; }
        }

        protected virtual string PrimaryCookie
        {
            get { return null; }
        }

        public IDynPictures DynPictures()
        {
            return Project.Pictures;
        }

        public IVariables Variables()
        {
            return Project.Variables;
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        void IEntryPoint.FinishInitialization()
        {
            FinishInitialization();
        }

        void IEntryPoint.OnShutdown()
        {
            OnShutdown();
        }
    }
}
