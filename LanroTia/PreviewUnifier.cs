/*
 * Combines several IPreviewable sources into one IPreviewable and tracks which of them is current.
 * Each added item's PreviewRequested and DetachedFromPreview events are routed to private
 * handlers, which update currentItem and re-raise the event with the unifier as sender. A request
 * detaches the previously current item before the sender takes its place. Remove and Clear detach
 * the current item before unsubscribing, so the handlers can still see its detach.
 */
using System;
using System.Collections.Generic;

namespace LanroTia
{
    public class PreviewUnifier : IPreviewable
    {
        private List<IPreviewable> unificationList = new List<IPreviewable>();
        private IPreviewable currentItem;

        public IPreviewable CurrentItem
        {
            get { return currentItem; }
        }

        public bool IsActiveInPreview
        {
            get
            {
                return !(currentItem == null);
            }
        }

        public int ItemsCount
        {
            get
            {
                return unificationList.Count;
            }
        }

        public IPreviewable[] UnificationList
        {
            // ToArray builds a new array on every call, so callers cannot change the internal list
            // through it.
            get { return unificationList.ToArray(); }
        }

        public void Add(IPreviewable item)
        {
            item.PreviewRequested += PreviewRequestedHandler;
            item.DetachedFromPreview += DetachedFromPreviewHandler;
            unificationList.Add(item);
        }

        public void Clear()
        {
            DetachFromPreview();
            foreach (IPreviewable item in unificationList)
            {
                item.PreviewRequested -= PreviewRequestedHandler;
                item.DetachedFromPreview -= DetachedFromPreviewHandler;
            }
            unificationList.Clear();
        }

        public void DetachFromPreview()
        {
            if (currentItem != null)
                currentItem.DetachFromPreview();
        }

        public string GetMediaURI()
        {
            if (currentItem == null)
                return null;
            return currentItem.GetMediaURI();
        }

        public void Remove(IPreviewable item)
        {
            // Detaching while the handlers are still attached lets any DetachedFromPreview the
            // item raises reach DetachedFromPreviewHandler and clear currentItem.
            if (item.Equals(currentItem))
                DetachFromPreview();
            unificationList.Remove(item);

            item.PreviewRequested -= PreviewRequestedHandler;
            item.DetachedFromPreview -= DetachedFromPreviewHandler;
        }

        public void RemoveAt(int index)
        {
            // An index outside the list throws from the list indexer before anything is detached.
            Remove(unificationList[index]);
        }

        private void DetachedFromPreviewHandler(object sender, EventArgs e)
        {
            // A detach from an item other than the current one leaves currentItem unchanged but is
            // still re-raised.
            if (sender.Equals(currentItem))
                currentItem = null;
            if (DetachedFromPreview != null)
                DetachedFromPreview(this, e);
        }

        private void PreviewRequestedHandler(object sender, PreviewRequestedEventArgs e)
        {
            if (currentItem != null)
                currentItem.DetachFromPreview();
            // The sender becomes current only while PreviewRequested has a subscriber; with none,
            // the old item is still detached but currentItem is not updated here.
            if (PreviewRequested != null)
            {
                currentItem = (IPreviewable)sender;
                PreviewRequested(this, e);
            }
        }

        #region IPreviewable Members

        public event EventHandler DetachedFromPreview;

        public event EventHandler<PreviewRequestedEventArgs> PreviewRequested;

        #endregion
    }
}
