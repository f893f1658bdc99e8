// Stand-in for AndroidX.AppCompat.View.ActionMode, Android.Views.IMenu and IMenuItem, AppCompatActivity's
// support action mode, and the part of Xamarin.Forms.Platform.Android's list adapter that a long press on a
// row runs: a cell with ContextActions starts an action mode on the activity Forms runs in, with those
// actions as its items. HeadlessTouch is the user's finger on the rows and the action bar.
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.AppCompat.View;
using Xamarin.Forms;

namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void Clear();
        int Size();
        IMenuItem GetItem(int index);
    }
}

namespace AndroidX.AppCompat.View
{
    /// <summary>The action bar's contextual mode: a menu of items until Finish.</summary>
    public abstract class ActionMode : Java.Lang.Object
    {
        public abstract IMenu Menu { get; }
        public abstract void Finish();
        public abstract void Invalidate();

        public interface ICallback
        {
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            void OnDestroyActionMode(ActionMode mode);
        }
    }

    internal sealed class HeadlessActionMode : ActionMode
    {
        private readonly App.AppCompatActivity activity;
        private readonly ICallback callback;
        private readonly HeadlessMenu menu = new HeadlessMenu();
        private bool finished;

        public HeadlessActionMode(App.AppCompatActivity activity, ICallback callback) { this.activity = activity; this.callback = callback; }

        public override IMenu Menu => menu;

        /// <summary>Ends the mode once: the callback, then the activity, hear it.</summary>
        public override void Finish()
        {
            if (finished) return;
            finished = true;
            callback.OnDestroyActionMode(this);
            activity.FinishedSupportActionMode(this);
        }

        public override void Invalidate() => callback.OnPrepareActionMode(this, menu);

        /// <summary>The user clicks an item in the action bar.</summary>
        internal void Click(IMenuItem item)
        {
            if (!finished) callback.OnActionItemClicked(this, item);
        }

        private sealed class HeadlessMenu : IMenu
        {
            private readonly List<IMenuItem> items = new List<IMenuItem>();
            public IMenuItem Add(int groupId, int itemId, int order, string title)
            {
                var item = new Item { ItemId = itemId };
                items.Add(item);
                return item;
            }
            public void Clear() => items.Clear();
            public int Size() => items.Count;
            public IMenuItem GetItem(int index) => items[index];

            private sealed class Item : IMenuItem { public int ItemId { get; set; } }
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity
    {
        private ActionMode supportActionMode;

        /// <summary>Starts an action mode (finishing one that is open): the callback fills its menu, then the activity hears it start.</summary>
        public ActionMode StartSupportActionMode(ActionMode.ICallback callback)
        {
            supportActionMode?.Finish();
            var mode = new HeadlessActionMode(this, callback);
            if (!callback.OnCreateActionMode(mode, mode.Menu)) return null;
            supportActionMode = mode;
            OnSupportActionModeStarted(mode);
            return mode;
        }

        public virtual void OnSupportActionModeStarted(ActionMode mode) { }
        public virtual void OnSupportActionModeFinished(ActionMode mode) { }

        internal void FinishedSupportActionMode(ActionMode mode)
        {
            if (supportActionMode == mode) supportActionMode = null;
            OnSupportActionModeFinished(mode);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The user's finger where the list adapter hears it (call on the main thread). A long press on a row's cell
    /// with ContextActions starts the support action mode on the activity Forms runs in, with those actions as
    /// items (while one is open, it moves to the pressed row; a row without actions closes it). A click on an item
    /// makes its action act, then the mode finishes.
    /// </summary>
    public static class HeadlessTouch
    {
        private static readonly ContextActionsCallback adapter = new ContextActionsCallback();

        /// <summary>The action mode open now, or null.</summary>
        public static ActionMode ActionMode => adapter.Mode;

        /// <summary>True when the press opened or moved the action mode.</summary>
        public static bool LongPress(Cell cell) => adapter.LongPress(cell);

        /// <summary>Clicks the open action mode's item at the index (the row's ContextActions index).</summary>
        public static void ClickItem(int index)
        {
            var mode = (HeadlessActionMode)(adapter.Mode ?? throw new InvalidOperationException("No action mode is open."));
            mode.Click(mode.Menu.GetItem(index));
        }

        private sealed class ContextActionsCallback : ActionMode.ICallback
        {
            private Cell cell;
            internal ActionMode Mode { get; private set; }

            internal bool LongPress(Cell pressed)
            {
                if (Mode != null && !pressed.HasContextActions) Mode.Finish();
                if (!pressed.HasContextActions) return false;
                cell = pressed;
                if (Mode != null) Mode.Invalidate();
                else ((AndroidX.AppCompat.App.AppCompatActivity)Forms.Context).StartSupportActionMode(this);
                return true;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                Mode = mode;
                return OnPrepareActionMode(mode, menu);
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                menu.Clear();
                for (int i = 0; i < cell.ContextActions.Count; i++)
                    menu.Add(0, i, 0, cell.ContextActions[i].Text);
                return true;
            }

            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                ((IMenuItemController)cell.ContextActions[item.ItemId]).Activate();
                mode.Finish();
                return true;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
                Mode = null;
                cell = null;
            }
        }
    }
}
