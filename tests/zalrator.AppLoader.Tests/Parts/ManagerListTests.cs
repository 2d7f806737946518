/*
 * Checks the manager's list collections: `FilteredObservableCollection` following its source and
 * its filter argument, `SortedObservableCollection` keeping order, and in-place sorts that only
 * move items. Application models are backed by real folders in a temp root, so the built filter
 * (`IsFolderNotEmpty`) sees real files. The filtered views come out ordered by name or by the
 * sorted source's comparer, whatever the source order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using zalrator.AppLoader.Models;
using zalrator.AppLoader.ViewModels.ObjectModel;
using zalrator.Revit.Mvvm;
using Xunit;

namespace zalrator.AppLoader.Tests.Parts
{
    /// <summary>
    /// The manager's application list: the filtered view, the sorted collection and the in-place sort.
    /// </summary>
    public class ManagerListTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "t12-list-" + Guid.NewGuid().ToString("N"));

        public ManagerListTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// An application whose folder holds a dll when <paramref name="built"/>, else nothing.
        /// </summary>
        private ApplicationModel Application(string name, bool built)
        {
            // The `.addin` file is never written, so the folder is empty unless `built` puts a dll
            // in it.
            var folder = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
            if (built)
                File.WriteAllText(Path.Combine(folder, name + ".dll"), "");
            return new ApplicationModel { Name = name, Path = Path.Combine(folder, name + ".addin") };
        }

        private static string[] Names(ObservableCollection<ApplicationModel> list) => list.Select(a => a.Name).ToArray();

        [Fact]
        public void FilteredViewFollowsArgumentAndSourceInOrder()
        {
            // The source is in no order, yet the view comes out sorted by name.
            var source = new ObservableCollection<ApplicationModel> { Application("Gamma", true), Application("Alpha", false), Application("Beta", true) };
            // The manager's filter: true shows all, false only applications with a built dll.
            var view = new FilteredObservableCollection<ApplicationModel, bool>(source, (a, all) => all || a.IsFolderNotEmpty, true);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Names(view));

            view.FilterArgument = false;
            Assert.Equal(new[] { "Beta", "Gamma" }, Names(view));

            // Items added to the source are filtered on arrival: `Aaa` has no dll, so it is left
            // out.
            source.Add(Application("Delta", true));
            source.Add(Application("Aaa", false));
            Assert.Equal(new[] { "Beta", "Delta", "Gamma" }, Names(view));

            source.Remove(source.First(a => a.Name == "Beta"));
            // After `Beta` is removed, `source[0]` is `Gamma`; replacing it drops `Gamma` from the
            // view and adds `Epsilon`.
            source[0] = Application("Epsilon", true);
            Assert.Equal(new[] { "Delta", "Epsilon" }, Names(view));

            view.FilterArgument = true;
            Assert.Equal(new[] { "Aaa", "Alpha", "Delta", "Epsilon" }, Names(view));

            // After `Dispose` the view no longer follows the source and is empty.
            view.Dispose();
            source.Add(Application("Zeta", true));
            Assert.Empty(view);
        }

        [Fact]
        public void SortedCollectionKeepsOrderAndLendsItsComparer()
        {
            var sorted = new SortedObservableCollection<string>(new[] { "b", "d", "a" });
            Assert.Equal(new[] { "a", "b", "d" }, sorted);
            sorted.Add("c");
            // Both `Add` and `Insert` at index 0 place the item by the comparer, not at the given
            // index.
            sorted.Insert(0, "e");
            Assert.Equal(new[] { "a", "b", "c", "d", "e" }, sorted);

            // A comparer with its arguments swapped sorts descending.
            var descending = new SortedObservableCollection<string>(new[] { "MyAddIn", "Other", "AddOn" }, System.Collections.Generic.Comparer<string>.Create((x, y) => string.CompareOrdinal(y, x)));
            Assert.Equal(new[] { "Other", "MyAddIn", "AddOn" }, descending);
            // The string view matches ignoring case and takes the sorted source's comparer.
            var view = new FilteredObservableCollection<string>(descending) { FilterArgument = "add" };
            Assert.Equal(new[] { "MyAddIn", "AddOn" }, view);
            // `ZAdd` sorts first under the descending comparer, so it enters the view in front.
            descending.Add("ZAdd");
            Assert.Equal(new[] { "ZAdd", "MyAddIn", "AddOn" }, view);
        }

        [Fact]
        public void InPlaceSortMovesItemsOfTheSameCollection()
        {
            var source = new ObservableCollection<ApplicationModel> { Application("Gamma", false), Application("Alpha", false), Application("Beta", false) };
            var actions = new System.Collections.Generic.List<NotifyCollectionChangedAction>();
            source.CollectionChanged += (s, e) => actions.Add(e.Action);

            // `OrderBy`, `OrderByDescending` and `Sort` reorder the same collection.
            MvvmExtension.OrderBy(source, a => a.Name);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Names(source));
            MvvmExtension.OrderByDescending(source, a => a.Name);
            Assert.Equal(new[] { "Gamma", "Beta", "Alpha" }, Names(source));
            source.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Names(source));
            // Every change they raised was a `Move`, never a reset or a remove and add.
            Assert.All(actions, a => Assert.Equal(NotifyCollectionChangedAction.Move, a));

            // Equal items: each is looked for past the sorted part, not at an earlier equal one.
            var letters = new ObservableCollection<string> { "b", "a", "b", "a" };
            // With duplicates such as `b, a, b, a`, taking the first equal item from the start
            // would pick one already placed; the expected `a, a, b, b` shows each item is found
            // past the sorted part.
            MvvmExtension.OrderBy(letters, s => s);
            Assert.Equal(new[] { "a", "a", "b", "b" }, letters);
        }
    }
}
