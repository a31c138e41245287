// Stand-in for UniRx, which NuGet does not serve: the members the project calls, handed on to
// System.Reactive. EveryUpdate is ticked by the engine stand-in's Engine.Frame.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx {

    public static class Observable {
        internal static Subject<long> everyUpdate = new Subject<long>();

        public static IObservable<long> EveryUpdate() { return everyUpdate; }
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) {
            return System.Reactive.Linq.Observable.Where(source, predicate);
        }
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) {
            return System.Reactive.Linq.Observable.DistinctUntilChanged(source);
        }
    }

    public class CompositeDisposable : IDisposable {
        readonly List<IDisposable> items = new List<IDisposable>();

        public void Add(IDisposable item) { items.Add(item); }
        public void Clear() {
            var all = items.ToArray();
            items.Clear();
            foreach (var item in all) item.Dispose();
        }
        /// <summary>
        /// Unlike UniRx, Dispose here leaves the container usable: an item added afterwards is
        /// kept, not disposed at once.
        /// </summary>
        public void Dispose() { Clear(); }
    }

    public static class DisposableExtensions {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable {
            container.Add(disposable);
            return disposable;
        }
    }
}
