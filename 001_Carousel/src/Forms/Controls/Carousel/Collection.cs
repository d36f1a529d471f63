using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using Creatives.Windows.Metrics;

namespace Creatives.Windows.Controls
{
    /// <summary>
    /// This class represent the collection of views in the carousel. The View class extends from Control
    /// </summary>
    public class ViewCollection : CollectionBase
    {
        #region Fields..
        /// <summary>
        /// Notify the owner of the collection for any changes in it's contents..
        /// </summary>
        public event EventHandler CollectionChanged;
        private Carousel _owner = null;
        #endregion

        #region Constructors...
        public ViewCollection(Carousel owner)
        {
            _owner = owner;
        }
 
        #endregion

        #region Indexers...
        /// <summary>
        /// The indexer property..
        /// </summary>
        public View this[int Index]
        {
            get
            {
                return (View)List[Index];
            }
        }
        #endregion

        #region Methods...
        /// <summary>
        /// Adding to the collection..
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public int Add(View view)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            // The view is parented to the owner first, so it is a child control before the list
            // and its listeners see it.
            _owner.Controls.Add(view);

            int index = List.Add(view);
            // The event is raised only after the list holds the view, so handlers that rebuild the
            // circular order include it.
            RaiseCollectionChanged();
            return index;
        }
         /// <summary>
        /// Contains..
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public bool Contains(View view)
        {
            return List.Contains(view);
        }
        /// <summary>
        /// Removing from the collection
        /// </summary>
        /// <param name="view"></param>
        public void Remove(View view)
        {
            _owner.Controls.Remove(view);
            // CollectionChanged fires after both the Controls removal and the list removal.
            List.Remove(view);
            RaiseCollectionChanged();
        }
        /// <summary>
        /// Clearing the collection..
        /// </summary>
        protected override void OnClear()
        {
            // OnClear runs before the items are removed, so the views can still be enumerated here
            // and detached from the owner's Controls.
            foreach(View view in this)
            {
                _owner.Controls.Remove(view);
            }
            base.OnClear();
        } 
        /// <summary>
        /// On collection is cleared..
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // The event is raised only after clearing completes, so handlers see an empty
            // collection.
            RaiseCollectionChanged();
        }
        /// <summary>
        /// Fires the CollectionChanged event..
        /// </summary>
        private void RaiseCollectionChanged()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, EventArgs.Empty);
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Converts the contents of the collection to a typed enumerable..
        /// </summary>
        /// <returns></returns>
        public IEnumerable<View> AsEnumerable()
        {
            // OfType skips any entry that is not a View.
            return this.List.OfType<View>().AsEnumerable();
        }
        #endregion
    }
}
