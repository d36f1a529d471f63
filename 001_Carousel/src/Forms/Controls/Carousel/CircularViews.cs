using System.Collections.Generic;
using System.Linq;

namespace Creatives.Windows.Controls
{
    /// <summary>
    /// CircularList is a list to hold references to all views
    /// </summary>
    public class CircularList : List<View>
    {
        #region Constructors..
        /// <summary>
        /// The current order of the collection is copied; later changes appear only when the list
        /// is rebuilt.
        /// </summary>
        public CircularList(ViewCollection views)
            :
            base(views.AsEnumerable())
        {
        }
        #endregion
        #region Methods...
        /// <summary>
        /// Shifts all the views to the left by one position and bring the first view to last..
        /// </summary>
        public void ShiftLeft()
        {
            // An empty list is left unchanged. For example, [A, B, C] becomes [B, C, A].
            View view = this.FirstOrDefault();
            if (view == null) return;
            Remove(view);
            Add(view);
        }
        /// <summary>
        /// Shifts all the views to the right by one position and bring the last view to first..
        /// </summary>
        public void ShiftRight()
        {
            // An empty list is left unchanged. For example, [A, B, C] becomes [C, A, B].
            View view = this.LastOrDefault();
            if (view == null) return;
            Remove(view);
            Insert(0, view);
        }
        #endregion
    }
}
