// The phone stand-in: a UI thread with a SynchronizationContext, the launcher activity and the
// app's lifecycle, the screen printed as text and a person's touches taken as calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class Phone
    {
        static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        static Thread _uiThread;
        static int _pending;
        static DateTime _lastWork = DateTime.Now;

        readonly Dictionary<Element, IVisualElementRenderer> _renderers = new Dictionary<Element, IVisualElementRenderer>();
        readonly Dictionary<ListView, int> _firstVisibleRows = new Dictionary<ListView, int>();
        Application _app;
        Size _screen = new Size(360, 560);

        public static bool IsUiThread => Thread.CurrentThread == _uiThread;

        public static void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add(action);
        }

        public static void Quit() => _queue.CompleteAdding();

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Phone.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        }

        static void RunUiThread()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // The loop goes on after an exception, whereas on a real phone an unhandled
                    // exception on the UI thread ends the app.
                    Console.WriteLine($"[crash] {e}");
                }
                _lastWork = DateTime.Now;
                Interlocked.Decrement(ref _pending);
            }
        }

        static T Invoke<T>(Func<T> func)
        {
            if (IsUiThread) { return func(); }
            var done = new ManualResetEventSlim();
            var result = default(T);
            Post(() =>
            {
                try { result = func(); }
                finally { done.Set(); }
            });
            done.Wait();
            return result;
        }

        static void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>
        /// Waits, as a person does, until the UI thread has had nothing to do for a while and no
        /// spinner shows, so that loads have landed.
        /// </summary>
        public void Settle()
        {
            var until = DateTime.Now.AddSeconds(15);
            while (DateTime.Now < until)
            {
                Thread.Sleep(20);
                if (_pending > 0 || (DateTime.Now - _lastWork).TotalMilliseconds < 700) { continue; }
                if (!Invoke(() => VisibleNow().OfType<ActivityIndicator>().Any(a => a.IsRunning))) { return; }
            }
        }

        /// <summary>
        /// Starts the activity marked MainLauncher, as the phone does when its icon is touched.
        /// </summary>
        public static Phone Launch()
        {
            // The app's own folder, which a phone makes when the app is installed.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            _uiThread = new Thread(RunUiThread) { IsBackground = true, Name = "main" };
            _uiThread.Start();
            var phone = new Phone();
            Invoke(phone.Start);
            phone.Settle();
            return phone;
        }

        void Start()
        {
            var launcher = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttribute<global::Android.App.ActivityAttribute>()?.MainLauncher == true);
            var activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
            activity.Create(null);
            _app = activity.Application;

            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} ({alert.Cancel})");
                // Every alert is printed and answered at once with false, as if cancelled. A real
                // phone shows a dialog and waits for the user.
                alert.SetResult(false);
            });
            if (_app.MainPage is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) => { navigation.Peek(1)?.SendDisappearing(); Show(e.Page); };
                navigation.Popped += (s, e) => { e.Page.SendDisappearing(); Show(navigation.CurrentPage); };
            }
            _app.SendStart();
            Show(_app.MainPage);
        }

        void Show(Page page)
        {
            _app.MainPage.IsPlatformEnabled = true;
            page.SendAppearing();
            Describe();
            CurrentPage.Layout(new Rectangle(Point.Zero, _screen));
        }

        Page CurrentPage => _app.MainPage is NavigationPage navigation ? navigation.CurrentPage : _app.MainPage;

        // The screen

        public string Screen() => Invoke(Describe);

        string Describe()
        {
            var page = CurrentPage;
            var lines = new List<string> { $"== {page.Title} ==" };
            var toolbar = string.Join(" | ", page.ToolbarItems.Select(ToolbarText));
            if (toolbar.Length > 0) { lines.Add($"toolbar: {toolbar}"); }
            foreach (var element in Visible(page))
            {
                var line = Line(element);
                if (line != null) { lines.Add(line); }
            }
            return string.Join(Environment.NewLine, lines);
        }

        static string ToolbarText(ToolbarItem item) => string.IsNullOrEmpty(item.Text) ? (item.IconImageSource as FileImageSource)?.File : item.Text;

        string Line(Element element)
        {
            switch (element)
            {
                case Label label: return $"label [{label.FontSize}]: {LabelText(label)}";
                case Button button: return $"button: [{button.Text}]";
                case Slider slider: return $"slider: {slider.Value} ({slider.Minimum} to {slider.Maximum})";
                case Image image: return "image: " + ImageText(image);
                case ActivityIndicator indicator: return indicator.IsRunning ? "(loading)" : null;
                case ListView list:
                    var rows = Rows(list).Select((row, i) => $"row {i + 1}: " + string.Join(" || ", ((Layout<View>)row.View).Children.Select(CellText)));
                    return "list:" + string.Concat(rows.Select(r => Environment.NewLine + "  " + r));
                default: return null;
            }
        }

        string CellText(View cell) => string.Join(" | ", Visible(cell).Select(e => e is Label l ? LabelText(l) : e is Image i ? "image: " + ImageText(i) : null).Where(t => !string.IsNullOrEmpty(t)));

        string LabelText(Label label) => _renderers.TryGetValue(label, out var renderer) && renderer != null ? renderer.Text : label.Text ?? label.FormattedText?.ToString();

        static string ImageText(Image image) => image.Source is UriImageSource uri ? uri.Uri?.ToString() : (image.Source as FileImageSource)?.File;

        /// <summary>
        /// The visible elements in the order they are drawn, with a renderer made for each element
        /// that has one.
        /// </summary>
        IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) { yield break; }
            if (element is VisualElement renderable && !_renderers.ContainsKey(element))
            {
                renderable.IsPlatformEnabled = true;
                var rendererType = Registrar.Registered.GetHandlerType(element.GetType());
                var renderer = rendererType == null ? null : (IVisualElementRenderer)Activator.CreateInstance(rendererType, global::Android.App.Application.Context);
                // Elements without a renderer are kept too, so each is set up once.
                _renderers[element] = renderer;
                renderer?.SetElement(renderable);
            }
            yield return element;
            IEnumerable<Element> children;
            switch (element)
            {
                case ContentPage page: children = new[] { page.Content }; break;
                case ContentView view: children = new[] { view.Content }; break;
                case ScrollView scroll: children = new[] { scroll.Content }; break;
                case Layout<View> layout: children = layout.Children; break;
                default: children = Enumerable.Empty<Element>(); break;
            }
            foreach (var child in children.Where(c => c != null).ToList())
            {
                foreach (var descendant in Visible(child)) { yield return descendant; }
            }
        }

        IEnumerable<ViewCell> Rows(ListView list)
        {
            if (!_firstVisibleRows.ContainsKey(list))
            {
                _firstVisibleRows[list] = 0;
                list.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == ListView.ItemsSourceProperty.PropertyName) { Post(() => ShowRows(list)); }
                };
                Post(() => ShowRows(list));
            }
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            return Enumerable.Range(0, items.Count).Select(i => (ViewCell)items[i]);
        }

        /// <summary>
        /// Rows are taken as RowHeight tall, or 40 when it is unset. On a 560-high screen with the
        /// default, 14 rows count as visible.
        /// </summary>
        int VisibleRowCount(ListView list) => Math.Max(1, (int)(_screen.Height / (list.RowHeight > 0 ? list.RowHeight : 40)));

        /// <summary>
        /// The rows on screen appear, as a list does when it is drawn or scrolled.
        /// </summary>
        void ShowRows(ListView list)
        {
            var rows = Rows(list).ToList();
            foreach (var row in rows.Skip(_firstVisibleRows[list]).Take(VisibleRowCount(list)))
            {
                list.SendCellAppearing(row);
            }
        }

        // Touches

        List<Element> VisibleNow() => Visible(CurrentPage).ToList();

        public bool Tap(string text) => Invoke(() =>
        {
            var page = CurrentPage;
            var item = page.ToolbarItems.FirstOrDefault(t => ToolbarText(t) == text);
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
                return true;
            }
            foreach (var element in VisibleNow())
            {
                if (element is Button button && button.Text?.Contains(text) == true)
                {
                    ((IButtonController)button).SendClicked();
                    return true;
                }
                if (element is ListView list)
                {
                    var cell = Rows(list).SelectMany(r => ((Layout<View>)r.View).Children).FirstOrDefault(c => CellText(c).Contains(text));
                    if (cell == null) { continue; }
                    var tap = cell.GestureRecognizers.OfType<TapGestureRecognizer>().First();
                    tap.Command?.Execute(tap.CommandParameter);
                    return true;
                }
            }
            return false;
        });

        public bool ScrollToEnd() => Invoke(() =>
        {
            var list = VisibleNow().OfType<ListView>().FirstOrDefault();
            if (list == null) { return false; }
            var rows = Rows(list).ToList();
            // Every row from the first visible one to the end appears at once. A real list only
            // brings up cells as they scroll into view.
            foreach (var row in rows.Skip(_firstVisibleRows[list])) { list.SendCellAppearing(row); }
            // With 30 rows and 14 visible, the first visible row becomes 16.
            _firstVisibleRows[list] = Math.Max(0, rows.Count - VisibleRowCount(list));
            return true;
        });

        public bool PullToRefresh() => Invoke(() =>
        {
            var list = VisibleNow().OfType<ListView>().FirstOrDefault(l => l.IsPullToRefreshEnabled);
            if (list == null) { return false; }
            _firstVisibleRows[list] = 0;
            ((IListViewController)list).SendRefreshing();
            return true;
        });

        public bool Swipe(int step) => Invoke(() =>
        {
            var carousel = VisibleNow().OfType<CarouselViewControl>().FirstOrDefault();
            var count = carousel?.ItemsSource?.Cast<object>().Count() ?? 0;
            var position = (carousel?.Position ?? 0) + step;
            if (position < 0 || position >= count) { return false; }
            carousel.Position = position;
            return true;
        });

        public bool Slide(double value) => Invoke(() =>
        {
            var slider = VisibleNow().OfType<Slider>().FirstOrDefault();
            if (slider == null) { return false; }
            slider.Value = value;
            return true;
        });

        public bool Rotate() => Invoke(() =>
        {
            // Swaps width and height and lays out only the current page again. Nothing else learns
            // of the turn the way a real rotation would announce it.
            _screen = new Size(_screen.Height, _screen.Width);
            CurrentPage.Layout(new Rectangle(Point.Zero, _screen));
            return true;
        });

        public bool Back() => Invoke(() =>
        {
            if (!(_app.MainPage is NavigationPage navigation) || navigation.StackDepth < 2) { return false; }
            // Not awaited: the pop finishes later on the UI thread, and Settle waits for it.
            navigation.PopAsync();
            return true;
        });
    }
}
