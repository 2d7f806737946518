/*
 * TreeView subclass that mirrors its read-only SelectedItem into SelectedItemEx, a property that
 * binds two-way by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace zalrator.AppLoader.Views.Helper
{
    public class TreeViewEx : TreeView
    {
        public static readonly DependencyProperty SelectedItemExProperty =
            DependencyProperty.Register("SelectedItemEx", typeof(object), typeof(TreeViewEx), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        public object SelectedItemEx
        {
            get { return GetValue(SelectedItemExProperty); }
            set { SetValue(SelectedItemExProperty, value); }
        }
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            // Copied after base handling on every selection change; setting SelectedItemEx from a
            // binding does not select an item in the tree.
            SelectedItemEx = e.NewValue;
        }
    }
}
