using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Creatives.Windows.Metrics;

namespace Creatives.Windows.Controls
{
    /// <summary>
    /// Carousel is an user control that shows a set of containers<View>, in a flow like
    /// a sequence of images in any movie player. The Active item is shown in big dimension,
    /// prev and next active views are shown sequentially. The active view can be clicked, dragged
    /// selected, and the image will replace the active position
    /// </summary>
    public class Carousel : Control
    {
        #region Protected Fields...        
        /// <summary>
        /// Counts running view animations, one per started animation, so IsAnimating stays true
        /// until every one of them has completed.
        /// </summary>
        private int animating = 0;
        /// <summary>
        /// Spacing between 2 views..
        /// </summary>
        private int viewOffset = 0;
        /// <summary>
        /// Number of items in a given view port
        /// </summary>
        private int viewPortItemsCount =0;
        /// <summary>
        /// A collection of views, maintained in the separate CircularQueue,this list is same as
        /// the controls collection..
        /// </summary>
        private ViewCollection views = null;
        private CircularList circularViews;
        /// <summary>
        /// Current active view..
        /// </summary>
        private View activeView;
        private Carousel.LayoutManager layoutManager = null;
        /// <summary>
        /// Defines the perimeter of the Control, with the parent control..
        /// </summary>
        private int viewMargin;
        #endregion

        #region Designer Generated Code..
        public Carousel()
        {
            Size = new System.Drawing.Size(200, 100);
            MinimumSize = new System.Drawing.Size(100, 100);
            BackColor = Color.BurlyWood; 
            ViewOffset = 20;
            ViewMargin = 20;
            //connect some optimizers so that we can reduce the flicker, while drawing the items..
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
        #endregion
        #region Public Properties...
        /// <summary>
        /// A flag to track if the underneath magic is happening..
        /// </summary>
        public bool IsAnimating
        {
            // OnLayout checks this flag and skips layout, so it does not overwrite the Left values
            // being animated.
            get { return !(animating == 0); }
        }
        /// <summary>
        /// The spacing between 2 views..
        /// </summary>
        public int ViewOffset
        {
            get { return viewOffset; }
            set { viewOffset = value; }
        }
        /// <summary>
        /// If greater than zero, the carousel will show only, specified number of views, and the rest
        /// will be hidden outside the client area of the carousel control..
        /// </summary>
        public int ViewPortItemsCount
        {
            get
            {
                // The getter caps the value at the number of views, so callers never see more than
                // exist.
                return viewPortItemsCount > Views.Count ? Views.Count : viewPortItemsCount;
            }
            set
            {
                // Zero or a negative value is stored as zero, which means every view is shown.
                if (value > 0) viewPortItemsCount = value;
                else
                    viewPortItemsCount = 0;
            }
        }
        /// <summary>
        /// A collection of views, which are laid out horizontally the activeview is made large,
        /// and the rest are scaled down to half of the active view..
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ViewCollection Views
        {
            get
            {
                // Created on first access so that the collection exists and CollectionChanged is
                // hooked before any view is added.
                if (views == null)
                {
                    views = new ViewCollection(this);
                    views.CollectionChanged += new EventHandler(OnViewCollectionChanged);
                }
                return views;
            }
            set
            {
                // The old collection is unhooked so its changes no longer rewire or relayout this
                // control.
                if (views != null)
                    views.CollectionChanged -= new EventHandler(OnViewCollectionChanged);
                views = value;
                if (views != null)
                    views.CollectionChanged += new EventHandler(OnViewCollectionChanged);
                PerformLayout();
            }
        }
        /// <summary>
        /// A circular collection of views, this is a list maintained by the carousel, we use
        /// the list and skip winform controls<views> collection, which can be tampered with
        /// by the end user..
        /// </summary>
        internal CircularList CircularViews
        {
            get { return circularViews; }
            set { circularViews = value; }
        }
        /// <summary>
        /// An active view in the carousel..
        /// </summary>
        public View ActiveView
        {
            get { return activeView; }
            set { activeView = value; }
        }
        /// <summary>
        /// The perimeter space around each view in the control..
        /// </summary>
        public int ViewMargin
        {
            get { return viewMargin; }
            set { viewMargin = value; }
        }
        #endregion

        #region Overrides..
        /// <summary>
        /// fires when the handle is created
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The layout manager exists only once the handle is created; until then OnLayout does
            // nothing.
            layoutManager = new Carousel.LayoutManager(this);
            int viewCount = ViewPortItemsCount == 0 ? Views.Count : ViewPortItemsCount;
            //make the view which is ceiling of the view count..
            if (viewCount > 0)
            {
                // Picks the middle view. For example, 5 views give Ceiling(2.5) = 3, which is
                // index 2; 4 views give 2, which is index 1.
                double centralIndex = Math.Ceiling(viewCount / 2d);
                ActiveView = Views[(int)centralIndex - 1];
                PerformLayout();
            }
        }
        /// <summary>
        /// fires when the handle is destroyed..
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            layoutManager.Dispose();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Lays out the views, unless an animation is running..
        /// </summary>
        /// <param name="levent"></param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Layout is skipped during an animation; Animation_Completed runs it once the counter
            // reaches zero.
            if (layoutManager != null && !IsAnimating)
                layoutManager.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Clear also removes the views from Controls and raises CollectionChanged, which
                // only unwires handlers because the control is disposing.
                foreach (View view in Views)
                    view.Dispose();
                Views.Clear();
            }
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Indicates that the Carousel is animating...
        /// </summary>
        private void BeginAnimation()
        {
            animating++;
        }
        /// <summary>
        /// Indicates that the animation has finished..
        /// </summary>
        private void EndAnimation()
        {
            // The guard keeps the counter from going negative, which would otherwise leave
            // IsAnimating true.
            if (animating > 0)
                animating--;
        }

        private void OnViewCollectionChanged(object sender, EventArgs e)
        {
            // Every view is unwired before rewiring, so views that were already wired do not get a
            // second handler.
            UnWireViews();
            if (!Disposing && !IsDisposed)
            {
                WireViews();
                // The circular order is rebuilt from Views, so any earlier rotation is discarded
                // on every change.
                UpdateQueue();
                PerformLayout();
            }
        }
        private void UpdateQueue()
        {
            CircularViews = new CircularList(Views);
        }

        /// <summary>
        /// Wire the view events, just once..
        /// </summary>
        private void WireViews()
        {
            //wire the activated event of the view..
            foreach (View view in Views)
            {
                view.Activated += new EventHandler(OnViewActivated);
            }
        }

        private void OnViewActivated(object sender, EventArgs e)
        {
            View view = (View)sender;
            // Clicking the view that is already active does nothing.
            if (ActiveView == view) return;
            //lets get the index of current view ad the new...
            View[] views = CircularViews.ToArray();
            // The indices come from the circular order, which is the current display order, not
            // from Views.
            int indexActive =  Array.IndexOf(views, ActiveView);
            int indexNew = Array.IndexOf(views, view);
            ActiveView = view;

            ShiftViews(indexActive, indexNew);
        }
        /// <summary>
        /// Animates the views..
        /// </summary>
        /// <param name="indexActive"></param>
        /// <param name="indexNew"></param>
        private void ShiftViews(int indexActive, int indexNew)
        {
            // For example, active index 2 and new index 4 shift 2 positions to the left, which
            // brings the new view into the active slot.
            layoutManager.ShiftViews(Math.Abs(indexNew - indexActive), indexNew > indexActive);
        }

        void UnWireViews()
        {
            foreach (View view in Views)
            {
                view.Activated -= OnViewActivated;
            }
        }
        #endregion
        /// <summary>
        /// Represents the layout manager, which does all the logic behind laying out the views..
        /// </summary>
        private class LayoutManager
        {
            private Carousel _carousel;
            public LayoutManager(Carousel carousel)
            {
                _carousel = carousel;
            }
            public void Dispose()
            {
                _carousel = null;
            }
            /// <summary>
            /// The actual layout code.. watch out this is the core part of the component
            /// </summary>
            public void PerformLayout()
            {
                // For example, a 200x100 control with margin 20 leaves a 160x60 area.
                int height = _carousel.Height - (2 * _carousel.ViewMargin);
                int width = _carousel.Width - (2 * _carousel.ViewMargin);
                int viewCount = _carousel.viewPortItemsCount == 0 ? _carousel.Views.Count : _carousel.viewPortItemsCount;
                //Points to layout, initialize the location..
                int currentX = _carousel.ViewMargin;
                int currentY = _carousel.ViewMargin;
                //Calculate width..
                if (viewCount <= 0) return; // no display required on the control..
                int heightDifference = 20;
                // The gaps between views are taken off first. With width 160, 3 views and offset
                // 20, 160 - 40 = 120, so each view is 40 wide.
                width = width - (viewCount - 1) * _carousel.ViewOffset;
                int actualWidth = width / viewCount;
                int currentHeight = height;       
                //Iterate over the activeview to identify all views which are to be shown in the client rect..
                foreach (View view in _carousel.CircularViews)
                {
                    // The active view gets the full height and the others are 20 shorter. The next
                    // line centres each view vertically by half the difference, which is 10.
                    currentHeight = view == _carousel.ActiveView ? height : height - heightDifference;
                    view.Size = new Size(actualWidth, currentHeight);
                    view.Location = new Point(currentX, currentY + ((height - currentHeight) / 2));
                    currentX += view.Width + _carousel.ViewOffset;
                }

            }

            public void ShiftViews(int positions, bool moveLeft)
            {
                // One position step is the active view's width plus the offset plus both margins.
                // The total is multiplied by the number of positions.
                int distance = positions * (_carousel.ActiveView.Width + _carousel.ViewOffset + (2 * _carousel.ViewMargin));
              
                foreach (View view in _carousel.Views)
                {
                    // The duration grows with the distance (distance * 10), so longer shifts take
                    // longer.
                    IntAnimation animation = new IntAnimation
                    {
                        By = 1,
                        Interval = 1,
                        Duration = distance * 10,
                        From = view.Left,
                        To = moveLeft? view.Left - distance : view.Left + distance
                    };
                    //lets add a completed event handler..
                    animation.Completed += Animation_Completed;
                    // This runs once per view. Each Completed event decrements the counter once,
                    // and the final layout waits for all of them.
                    _carousel.BeginAnimation();
                    Animator.Animate(view, "Left" , animation);
                }
                // The circular order rotates at once, before the animations finish, so the layout
                // run after completion places the views in the new order.
                while (positions > 0)
                {
                    if (moveLeft)
                        _carousel.CircularViews.ShiftLeft();
                    else
                        _carousel.CircularViews.ShiftRight();
                    positions--;
                }
            }

            void ShiftLeft()
            {
            }

            void Animation_Completed(object sender, AnimationEventArgs<int> e)
            {
                // The handler is removed so that this animation instance no longer calls back into
                // the layout manager.
                e.Animation.Completed -= Animation_Completed;
                _carousel.EndAnimation();
                if (!_carousel.IsAnimating)
                {
                    // Invoke runs the final layout on the control's thread, whichever thread
                    // raised Completed.
                    _carousel.Invoke(new InvokeDelegate(PerformLayout));
                }
            }

            void ShiftRight()
            {
                //Find the distance to shift all the carousel items..
                int distance = _carousel.ActiveView.Width + _carousel.ViewOffset + (2 * _carousel.ViewMargin);
                //Shift View To Right..
                foreach (View view in _carousel.Views)
                {
                    IntAnimation animation = new IntAnimation
                    {
                        By = 1,
                        Interval = 1,
                        Duration = distance * 10,
                        From = view.Left,
                        To = view.Left + distance
                    };
                    //lets add a completed event handler..
                    animation.Completed += Animation_Completed;
                    _carousel.BeginAnimation();
                    Animator.Animate(view, "Left", animation);
                }
                //shift queue to right without animation, assuming our animation will take care of displaying the active view as selected in the
                //infomation center..
                _carousel.CircularViews.ShiftRight();



            }

            public delegate void InvokeDelegate();
        }
        #region Public Methods...
       public void Activate(View view)
        {
            OnViewActivated(view, EventArgs.Empty);
        }

        public void ActivateNext()
        {
            int index = CircularViews.IndexOf(ActiveView);
            // Wraps from the last view back to the first.
            Activate(CircularViews[(index + 1) % CircularViews.Count]);
        }

        public void ActivatePrevious()
        {
            int index = CircularViews.IndexOf(ActiveView);
            // Adding Count before subtracting keeps the value non-negative. For example, index 0
            // of 5 gives (0 + 4) % 5 = 4.
            Activate(CircularViews[(index + CircularViews.Count - 1) % CircularViews.Count]);
        }
        #endregion
    }
}
