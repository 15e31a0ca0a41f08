/*
 * Blocks pointer input for the whole canvas through one CanvasGroup on its root object. Create
 * must run before Block or Unblock, because until then instance is null. Each owner is kept until
 * it unblocks, and the canvas takes the pointer again only when the list is empty.
 */
using System.Collections.Generic;
using ClientFramework.App;
using UnityEngine;

namespace ClientFramework.UI
{
    /// <summary>
    /// Keeps the pointer away from the whole UI while any owner blocks it; every Block needs its
    /// Unblock with the same owner.
    /// </summary>
    public class UIBlocker
    {
        public static UIBlocker instance { get; private set; }

        /// <summary>
        /// This is a list, not a set, so an owner that blocks twice stays counted until it unblocks
        /// twice; Remove takes out only one entry.
        /// </summary>
        private readonly List<object> _owners = new List<object>();
        private CanvasGroup _canvasGroup;

        public static void Create()
        {
            instance = new UIBlocker();
            var canvas = ClientApplication.instance.canvasController.gameObject;
            // The canvas's CanvasGroup is reused if it has one, and its blocksRaycasts setting
            // covers every child of the canvas.
            instance._canvasGroup = canvas.GetComponent<CanvasGroup>() ?? canvas.AddComponent<CanvasGroup>();
        }

        public static void Destroy()
        {
            if (instance == null) return;
            // Clearing the owners before Refresh turns the pointer back on, so no block outlives
            // the blocker.
            instance._owners.Clear();
            instance.Refresh();
            instance = null;
        }

        public bool isBlocked
        {
            get { return _owners.Count > 0; }
        }

        public void Block(object owner = null)
        {
            // A null owner is recorded as the blocker itself, so a plain Block() pairs with a
            // plain Unblock().
            _owners.Add(owner ?? this);
            Refresh();
        }

        public void Unblock(object owner = null)
        {
            _owners.Remove(owner ?? this);
            Refresh();
        }

        private void Refresh()
        {
            if (_canvasGroup != null) _canvasGroup.blocksRaycasts = !isBlocked;
        }
    }
}
