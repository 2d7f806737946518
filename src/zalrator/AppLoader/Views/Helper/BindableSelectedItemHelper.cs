/*
 * Makes a TreeView's selection bindable through an attached SelectedItem property, because the
 * TreeView's own SelectedItem is read-only. Setting Attach to true hooks SelectedItemChanged, so
 * each selection the user makes is copied into SelectedItem. Changing SelectedItem from a binding
 * selects the matching top-level item. The private IsUpdating flag marks writes that come from the
 * tree so they are not pushed back into it, and the tree handler is unhooked while a value is
 * applied so the item changes made there do not re-enter it.
 */
using System.Windows;
using System.Windows.Controls;

namespace zalrator.AppLoader.Views.Helper
{
    public static class BindableSelectedItemHelper
    {
        const string nameUpdating = "IsUpdating";
        const string nameSelectedItem = "SelectedItem";
        const string nameAttach = nameof(Attach);

        /// <summary>
        /// Defaults to null. SelectedItemChanged runs on every change, whether it comes from a
        /// binding or from the tree handler.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached(
                nameSelectedItem,
                typeof(object),
                typeof(BindableSelectedItemHelper),
                new FrameworkPropertyMetadata(null, SelectedItemChanged));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        /// <summary>
        /// Only TreeView targets react; on any other element the value is stored with no effect.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
          DependencyProperty.RegisterAttached(
              nameAttach,
              typeof(bool),
              typeof(BindableSelectedItemHelper),
              new PropertyMetadata(false, Attach));

        /// <summary>
        /// Private flag, true only while OnTreeViewSelectedItemChanged copies the tree's selection.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached(
                nameUpdating,
                typeof(bool),
                typeof(BindableSelectedItemHelper));

        public static object GetSelectedItem(DependencyObject dp)
        {
            return dp.GetValue(SelectedItemProperty);
        }

        public static void SetSelectedItem(DependencyObject dp, object value)
        {
            dp.SetValue(SelectedItemProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }
        private static void Attach(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var treeView = d as TreeView;

            if (treeView != null)
            {
                // Removing the handler before adding it means repeated true values never leave two
                // subscriptions.
                if ((bool)e.OldValue)
                {
                    treeView.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
                }

                if ((bool)e.NewValue)
                {
                    treeView.SelectedItemChanged += OnTreeViewSelectedItemChanged;
                }
            }
        }

        private static object Attach(DependencyObject d, object baseValue)
        {
            var treeView = d as TreeView;

            if (treeView != null)
            {
                SetAttach(treeView, true);
            }
            return baseValue;
        }

        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var treeView = d as TreeView;

            if (treeView != null)
            {
                // Unhooked for the duration, so setting IsSelected below does not fire the tree
                // handler and write back the value being applied.
                treeView.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
                // When the change came from the tree itself, the tree already shows it, so no item
                // is touched.
                if (!GetIsUpdating(treeView))
                {
                    // Only top-level items are visited, each through its TreeViewItem (the item
                    // itself, or the container generated for a data item); items without a
                    // container yet are skipped. The first match is selected and the loop stops
                    // before the items after it.
                    foreach (object child in treeView.Items)
                    {
                        var childItem = child as TreeViewItem ?? treeView.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                        if (childItem == null)
                        {
                            continue;
                        }
                        // The comparison is by reference on object, so an equal but distinct
                        // instance does not match.
                        if (child == e.NewValue)
                        {
                            childItem.IsSelected = true;
                            break;
                        }
                        else
                        {
                            childItem.IsSelected = false;
                        }
                    }
                }

                treeView.SelectedItemChanged += OnTreeViewSelectedItemChanged;
            }
        }

        private static void OnTreeViewSelectedItemChanged(object sender, RoutedEventArgs e)
        {
            var treeView = sender as TreeView;

            if (treeView != null)
            {
                // The flag brackets the write so SelectedItemChanged can tell the value came from
                // the tree.
                SetIsUpdating(treeView, true);
                SetSelectedItem(treeView, treeView.SelectedItem);
                SetIsUpdating(treeView, false);
            }
        }
    }
}
