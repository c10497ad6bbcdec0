/*
 * Ties the add-in's lifecycle to the picture events that drive swiping. FinishInitialization runs
 * InternalStartup, which subscribes the Startup and Shutdown handlers, and then raises Startup;
 * that handler hooks Active and Inactive. Activation subscribes to the picture collection's
 * pointer, open, close and gesture events, and opening the swipe picture creates the
 * SwipeManagment that those events are forwarded to. The macro methods animate that picture to
 * fixed page positions.
 */
namespace ProjectAddin
{
    using System;
    using zenOn;
    using System.AddIn;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Applications.ProgrammingModel.dll", "9.0.0.0")]
    [AddIn("ThisProject", Version="1.0", Publisher="", Description="")]
    public sealed class ThisProject : ProjectEntryPoint, Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint
    {
        
        public int gridElementSize = 100;
        
        /// <summary>
        /// Opening a picture with this name creates a new SwipeManagment.
        /// </summary>
        private string SwipePicture = "Home3_Ribbon";
        
        /// <summary>
        /// Page width given to SwipeManagment and multiplied by the macros.
        /// </summary>
        private int swipeWidth = 520;
        
        /// <summary>
        /// Name of the project variable that receives the page number.
        /// </summary>
        private string SwipeXVAR = "XVAR";
        
        /// <summary>
        /// Backing delegates; the Synchronized accessors below add and remove under a lock on this
        /// instance.
        /// </summary>
        private System.EventHandler _Startup;
        
        private System.EventHandler _Shutdown;
        
        public event System.EventHandler Startup {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this._Startup += value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this._Startup -= value;
            }
        }
        
        /// <summary>
        /// Kept so Inactive removes handlers from the same collection object Active subscribed to.
        /// </summary>
        private IDynPictures zDynPictures;        
        // <summary>
        // A callback method used by the ThisProject class to raise the Startup event at the correct time.
        // </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void OnStartup() {
        }
        
        public event System.EventHandler Shutdown {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this._Shutdown += value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this._Shutdown -= value;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FinishInitialization() {
            base.FinishInitialization();
            this.OnStartup();
            // Must run before _Startup is raised, or ThisProject_Startup would not be subscribed
            // and Active and Inactive would never be hooked.
            this.InternalStartup();
            if ((this._Startup != null)) {
                this._Startup(this, System.EventArgs.Empty);
            }
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void OnShutdown() {
            // Shutdown handlers run before the base shutdown.
            if ((this._Shutdown != null)) {
                this._Shutdown(this, System.EventArgs.Empty);
            }
            base.OnShutdown();
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override string PrimaryCookie {
            get {
                return "18630eea-375b-46ad-b9b2-f351beb954a2";
            }
        }
        
        /// <summary>
        /// Only lifecycle hooks here; picture events are subscribed once the project becomes
        /// active.
        /// </summary>
        private void ThisProject_Startup(System.Object sender, System.EventArgs e)
        {
            Active += new ActiveEventHandler(ThisProject_Active);
            Inactive += new InactiveEventHandler(ThisProject_Inactive);
        }
        
        private void ThisProject_Shutdown(System.Object sender, System.EventArgs e)
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // handler added at startup.
            Active -= new ActiveEventHandler(ThisProject_Active);
            Inactive -= new InactiveEventHandler(ThisProject_Inactive);
        }
        private void FreeObjects()
        {
            System.GC.Collect();
            // The second collection reclaims objects whose finalizers ran during this wait.
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }
        
        private void ThisProject_Active()
        {
            zDynPictures = this.DynPictures();
            zDynPictures.PointerDown += new PointerDownEventHandler(zDynPictures_PointerDown);
            zDynPictures.PointerUpdate += new PointerUpdateEventHandler(zDynPictures_PointerUpdate);
            zDynPictures.PointerUp += new PointerUpEventHandler(zDynPictures_PointerUp);
            zDynPictures.Open += new DDynPicturesEvents_OpenEventHandler(zDynPictures_Open);
            zDynPictures.Close += new DDynPicturesEvents_CloseEventHandler(zDynPictures_Close);
            zDynPictures.PictureGesture += new PictureGestureEventHandler(zDynPictures_PictureGesture);
        }

        /// <summary>
        /// Last non-null element under a pointer-down on any picture, used to place the animation
        /// picture.
        /// </summary>
        private IElement lastElement;
        private void zDynPictures_Open(IDynPicture obDynPicture)
        {
            // For these two pictures the animation picture is raised, moved beside the last
            // pressed element and hidden, then the opened picture is raised above it.
            if (obDynPicture.Name.Equals( "BASLogin") ||
                obDynPicture.Name.Equals("BASSettings"))
            {
                this.DynPictures().Item("BASAnimation").BringToTop();
                // The offsets of 140 and 26 shift the animation screen away from the element's
                // left and top edges. Width and height are copied from the element. Before any
                // element was pressed, the animation screen stays where it is.
                if (lastElement != null)
                    this.DynPictures().Item("BASAnimation").Move(lastElement.Left + 140, lastElement.Top +26, lastElement.Right - lastElement.Left, lastElement.Bottom - lastElement.Top);
                System.Diagnostics.Debug.Print(obDynPicture.Left + " " + obDynPicture.Top );
                this.DynPictures().Item("BASAnimation").Hide = true;
                obDynPicture.BringToTop();
            }
            if (obDynPicture.Name == (SwipePicture))
            {
                // Each opening replaces the previous instance, resetting its position and drag
                // state; Close does nothing, so the instance remains after the picture closes.
                swipeManagment = new SwipeManagment(this, SwipePicture,SwipeXVAR,swipeWidth);
            }
        }
        private void zDynPictures_Close(IDynPicture obDynPicture)
        {
        }
        private SwipeManagment swipeManagment;
        private void zDynPictures_PictureGesture(IDynPicture obDynPicture, object interactionContextOutput)
        {
            // Events from every picture are forwarded; SwipeManagment ignores those whose name
            // differs from its own picture.
            if (swipeManagment != null)
            {
                swipeManagment.PictureGesture(obDynPicture,interactionContextOutput);
            }
        }
        private void zDynPictures_PointerUp(IDynPicture obDynPicture, IElement obElement, object vPointerId, bool bIsCanceled, bool bInRange, bool bInContact, bool bPrimary, bool bFirstButton, bool bSecondButton, bool bThirdButton, bool bFourthButton, bool bFifthButton, int lX, int lY)
        {
            if (swipeManagment != null) { 
                swipeManagment.PointerUp(obDynPicture ,obElement ,bFirstButton ,bSecondButton ,lX );
            }
        }

        
        private void zDynPictures_PointerUpdate(IDynPicture obDynPicture, IElement obElement, object vPointerId, bool bNew, bool bInRange, bool bInContact, bool bPrimary, bool bFirstButton, bool bSecondButton, bool bThirdButton, bool bFourthButton, bool bFifthButton, int lX, int lY)
        {

            
        }

        
        private void zDynPictures_PointerDown(IDynPicture obDynPicture, IElement obElement, object vPointerId, bool bNew, bool bInRange, bool bInContact, bool bPrimary, bool bFirstButton, bool bSecondButton, bool bThirdButton, bool bFourthButton, bool bFifthButton, int lX, int lY)
        {

            // A press outside any element keeps the previously remembered element.
            if (obElement != null)
                lastElement = obElement;

            if (swipeManagment != null)
            {
              
                swipeManagment.PointerDown(obDynPicture,obElement,bFirstButton,bSecondButton ,lX );
            }
        }

        private void ThisProject_Inactive()
        {
            zDynPictures.PointerDown -= new PointerDownEventHandler(zDynPictures_PointerDown);
            zDynPictures.PointerUpdate -= new PointerUpdateEventHandler(zDynPictures_PointerUpdate);
            zDynPictures.PointerUp -= new PointerUpEventHandler(zDynPictures_PointerUp);
            zDynPictures.Open -= new DDynPicturesEvents_OpenEventHandler(zDynPictures_Open);
            zDynPictures.Close -= new DDynPicturesEvents_CloseEventHandler(zDynPictures_Close);
            zDynPictures.PictureGesture -= new PictureGestureEventHandler(zDynPictures_PictureGesture);
            zDynPictures = null;
            // Runs after every handler is removed and the collection reference is dropped, so the
            // released objects can be collected.
            FreeObjects();
           
        }

        /// <summary>
        /// PosN targets (N-1) times swipeWidth; with 520, Pos3 animates to 1040 and the page
        /// variable ends at 1 + 1040/520 = 3. Before the swipe picture has been opened, these do
        /// nothing.
        /// </summary>
        public void Macro_SwipePos1()
        {
            if (swipeManagment != null)
                swipeManagment.AnimateSwipe(0);
        }

        public void Macro_SwipePos2()
        {
            if (swipeManagment != null)
                swipeManagment.AnimateSwipe(swipeWidth);
        }

        public void Macro_SwipePos3()
        {
            if (swipeManagment != null)
                swipeManagment.AnimateSwipe(2 * swipeWidth);
        }

        public void Macro_SwipePos4()
        {
            if (swipeManagment != null)
                swipeManagment.AnimateSwipe(3 * swipeWidth);
        }

        public void Macro_SwipePos5()
        {
            if (swipeManagment != null)
                swipeManagment.AnimateSwipe(4 * swipeWidth);
        }

        /// <summary>
        /// Called by FinishInitialization before Startup is raised.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisProject_Startup);
            this.Shutdown += new System.EventHandler(ThisProject_Shutdown);
        }
    }
}
