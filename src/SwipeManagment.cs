/*
 * Turns second-button drags and touch swipes on one named picture into horizontal scrolling that
 * snaps to multiples of a page width. A pointer-down saves the picture X, and PointerUp or a
 * gesture's end measures how far the input moved. The calculate methods then round toward a page
 * boundary and scroll there. Every computed position goes through GlobalPos, whose setter also
 * writes a page number into a project variable; AnimateSwipe reaches a given position in ten timer
 * ticks instead.
 */
using System;
using System.Runtime.InteropServices;


namespace ProjectAddin
{
    //Interaction Config Parameters
    [Flags]
    enum InteractionFlags : uint
    {
        NONE = 0x00000000,
        BEGIN = 0x00000001,
        END = 0x0000000a,
        CANCEL =  0x00000004,
        INERTIA =  0x00000008,
        MAX = 0xffffffff,
    }


    class SwipeManagment
    {
        public struct POINT
        {
            public int X;
            public int Y;
        }
        /// <summary>
        /// Looks the picture up by name on each access and returns null whenever that lookup
        /// throws.
        /// </summary>
        private zenOn.IDynPicture currentPic
        {

            get
            {
                try
                {
                    return project.DynPictures().Item(pictureName);
                }

                catch
                {
                    return null;
                }
                
            }
        }
        private string pictureName = "";
        private System.Timers.Timer t = new System.Timers.Timer();
        /// <summary>
        /// Picture X from the last pointer-down; the touch path rounds from it.
        /// </summary>
        private int SaveLx;
        /// <summary>
        /// Page width; the constructor replaces this default with pScreenSize.
        /// </summary>
        int ModVal = 520;
        int TouchStart;
        int InterValTime = 10;
        int end;
        /// <summary>
        /// Screen cursor X when a second-button drag began; PointerUp subtracts it from the X at
        /// release.
        /// </summary>
        int start;
        bool secondButtonDrag;
        int lifeTime;
        int stepSize;
  
        ThisProject project;
        zenOn.IVariable XVar;

        int globalPos;
        private int GlobalPos
        {
            get
            {
                return globalPos;

            }
            set
            {
                globalPos = value;
                try
                {
                    // Integer division, so with ModVal 520 a position of 780 writes 2 and 1040
                    // writes 3. If the constructor's lookup failed, XVar is null and the throw is
                    // only printed.
                    XVar.set_Value(0, 1 + Math.Ceiling((double)(globalPos / ModVal)));

                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.Print(e.Message);
                }
            }
        }
        /// <summary>
        /// A missing variable is only printed: scrolling still works, but no page number gets
        /// written.
        /// </summary>
        public SwipeManagment(ThisProject pProject,string pPictureName,string pXVariable,int pScreenSize)
        {
            pictureName = pPictureName;
            project = pProject;
            ModVal = pScreenSize;

            try
            {
                XVar = project.Variables().Item(pXVariable);

            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.Print(e.Message);
            }
        }

        /// <summary>
        /// Ignores other pictures. lX is saved on every press, even without the second button, so a
        /// later touch swipe rounds from it.
        /// </summary>
        public void PointerDown(zenOn.IDynPicture obDynPicture, zenOn.IElement obElement,  bool bFirstButton, bool bSecondButton, int lX)
        {
            if (obDynPicture.Name == pictureName)
            {
                
                if (bSecondButton == true)
                {
                    
                    start = GetCursorPosition().X;
                 
                   
                    secondButtonDrag = true;
                }
                SaveLx = lX;
            }

        }

        public void PointerUp(zenOn.IDynPicture obDynPicture, zenOn.IElement obElement, bool bFirstButton, bool bSecondButton, int lX)
        {
            if (obDynPicture.Name == pictureName)
            {
                end = GetCursorPosition().X;
                // Scrolls only for a drag begun with the second button that is now released; the
                // state resets below on each pointer-up of this picture.
                if (bSecondButton == false && secondButtonDrag)
                {
                    int EndPos = calculateEndPosition(end - start, lX);
                    
                    obDynPicture.SetZoomAndPos(0, 0, 0, 0, 0, EndPos, 0, 2);
                   
                    
                }

                secondButtonDrag = false;
                start = 0;
                end = 0;
            }
        }


        public void PictureGesture(zenOn.IDynPicture obDynPicture, object interactionContext)
        {
            if (obDynPicture.Name == pictureName)
            {

                // Index 1 is compared with the flags and index 3 gives the value whose
                // begin-to-end difference is the offset; a short array or bad entry is caught and
                // printed.
                object[] context = (object[])interactionContext;
                try
                {
                    if (Convert.ToUInt32(context[1]) == Convert.ToUInt32(InteractionFlags.BEGIN ))
                    {
                        TouchStart = Convert.ToInt32(context[3]);
                    }
                    if (Convert.ToUInt32(context[1]) == Convert.ToUInt32(InteractionFlags.END))
                    {
                        int EndPos = calculateTouchEndPosition(Convert.ToInt32(context[3]) - TouchStart, SaveLx);

                        obDynPicture.SetZoomAndPos(0, 0, 0, 0, 0, EndPos, 0, 2);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.Print(ex.Message);
                }
            }
        }

        /// <summary>
        /// A drag beyond half a page moves to the neighbouring page; a shorter one floors. With
        /// ModVal 520 and lX 700: offset 300 gives 180, ceiling 520, minus 520 is 0; offset -300
        /// gives 1040; offset 100 gives 520.
        /// </summary>
        private int calculateEndPosition(int offset, int lX)
        {
           
      
            int pos = 0;
            if (Math.Abs( offset) > ModVal / 2)
            {
                if (offset > 0)
                    lX = lX - ModVal;
         
                pos = ModVal * (int)Math.Ceiling((double)lX / ModVal);
                if (offset > 0)
                    pos = pos - ModVal;
       
               

            }
            else
            {
               
                
                pos = ModVal * (int)Math.Floor((double)lX / ModVal);

            }
          
            GlobalPos = pos;
            return pos;

        }

        /// <summary>
        /// Rounds from lX minus the offset, using only the remainder past whole pages. With ModVal
        /// 520 and lX 1040: offset 300 gives 740, remainder 300 &gt; 260, floor 520; offset 100
        /// gives 940, ceiling 1040.
        /// </summary>
        private int calculateTouchEndPosition(int offset, int lX)
        {


            int newPos = lX - offset;
            int rest = Math.Abs(offset% ModVal);
            int pos = 0;
            if (rest > ModVal / 2)
            {
                if (offset > 0)
                {
                    pos = ModVal * (int)Math.Floor((double)newPos / ModVal);
                }
                else
                {
                    pos = ModVal * (int)Math.Ceiling((double)newPos / ModVal);
                }



            }
            else
            {
                if (offset > 0)
                {
                    pos = ModVal * (int)Math.Ceiling((double)newPos / ModVal);
                }
                else
                {
                    pos = ModVal * (int)Math.Floor((double)newPos / ModVal);
                }


            }
            GlobalPos = pos;
            return pos;

        }
        public static POINT GetCursorPosition()
        {
            POINT lpPoint;
            GetCursorPos(out lpPoint);
            return lpPoint;
        }


        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT lpPoint);


        /// <summary>
        /// The step truncates, so 0 to 1005 steps by 100 and the last tick lands on SwipeEnd.
        /// </summary>
        public void AnimateSwipe(int pPosition)
        {
            if (currentPic != null )
            {
                // A macro during a running animation replaces it, so the old timer is stopped.
                t.Dispose();
                t = new System.Timers.Timer();
                t.Interval = InterValTime;
                t.Elapsed += t_Elapsed;
                 lifeTime = 10;
              
                stepSize = (pPosition - GlobalPos) / 10;
                SwipeEnd = pPosition;
                t.Start();
            }
        }

        int SwipeEnd;
        /// <summary>
        /// On the tenth tick GlobalPos snaps to SwipeEnd before the timer is disposed, so the
        /// trailing call repeats the target and the page variable matches it.
        /// </summary>
        void t_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lifeTime--;

            GlobalPos = GlobalPos + stepSize;
            System.Diagnostics.Debug.Print(stepSize.ToString ());
            if (lifeTime <= 0)
            {


                if (currentPic != null )
                    currentPic.SetZoomAndPos(0, 0, 0, 0, 0, SwipeEnd, 0, 2);
                System.Diagnostics.Debug.Print(GlobalPos.ToString());
                System.Diagnostics.Debug.Print(SwipeEnd.ToString());
               GlobalPos = SwipeEnd ;

                t.Dispose();
            }
            if (currentPic != null )
                currentPic.SetZoomAndPos(0, 0, 0, 0, 0, GlobalPos, 0, 2);
        }
    }
}
