// Stand-in for the phone itself: it does the platform's part for a MAUI app (UI thread and
// dispatcher, Essentials, handlers, window, lifecycle, Shell pages, layout passes, dialogs) and
// lets a person use the app with typed commands instead of a touch screen.
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace DeviceHost
{
    /// <summary>A headless phone running one MAUI app. Use it from one thread: that thread is the
    /// app's UI thread while <see cref="Start"/> and <see cref="Execute"/> run.</summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// A fixed 400 by 800 screen: every layout pass measures and arranges the current page at
        /// this size, whereas a device supplies its own display size.
        /// </summary>
        public const double ScreenWidth = 400, ScreenHeight = 800;

        readonly Func<MauiApp> _createApp;
        readonly Assembly _appAssembly;
        readonly PhoneLoop _loop;
        readonly PhoneDispatcher _dispatcher;
        readonly HttpWatch _http = new();
        readonly PhoneConnectivity _connectivity = new();
        readonly List<PhoneDialog> _dialogs = new();
        MauiApp? _mauiApp;
        IMauiContext? _context;
        Page? _shownPage;

        /// <param name="createApp">The app's CreateMauiApp.</param>
        /// <param name="output">Where the screen, dialogs and errors are written.</param>
        /// <param name="appAssembly">The app's assembly (AppInfo's version); by default the one that declares <paramref name="createApp"/>.</param>
        public Phone(Func<MauiApp> createApp, TextWriter output, Assembly? appAssembly = null)
        {
            _createApp = createApp;
            _appAssembly = appAssembly ?? createApp.Method.DeclaringType?.Assembly ?? Assembly.GetCallingAssembly();
            Output = output;
            _loop = new PhoneLoop(Thread.CurrentThread);
            _loop.Error += Report;
            _dispatcher = new PhoneDispatcher(_loop);
        }

        public TextWriter Output { get; }

        /// <summary>Exceptions the app let escape (async void handlers, dispatched work, layout).</summary>
        public List<Exception> Errors { get; } = new();

        public IReadOnlyList<PhoneDialog> Dialogs => _dialogs;

        public Application? App { get; private set; }

        public Window? Window { get; private set; }

        /// <summary>True once the app has quit (Application.Quit) or the person closed it.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>How long one action may keep the app busy.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        public bool Online
        {
            get => _connectivity.NetworkAccess == NetworkAccess.Internet;
            // On a device, network access comes from the device itself; here this setter lets the
            // host switch it between Internet and None.
            set => Ui(() => _connectivity.NetworkAccess = value ? NetworkAccess.Internet : NetworkAccess.None);
        }

        /// <summary>The page on top: the Shell's current page, a pushed or modal page.</summary>
        public Page? CurrentPage
        {
            get
            {
                Page? page = Window?.Page;
                while (page != null)
                {
                    if (page.Navigation.ModalStack.LastOrDefault() is Page modal && modal != page)
                        page = modal;
                    else if (page is Shell shell)
                        return shell.CurrentPage;
                    else if (page is NavigationPage navigation && navigation.CurrentPage != page)
                        page = navigation.CurrentPage;
                    else if (page is FlyoutPage flyout)
                        page = flyout.Detail;
                    else if (page is TabbedPage tabbed && tabbed.CurrentPage != null)
                        page = tabbed.CurrentPage;
                    else
                        return page;
                }
                return null;
            }
        }

        /// <summary>Sets up the platform, builds the app, opens its window and runs OnStart.</summary>
        public void Start()
        {
            var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            Directory.CreateDirectory(Path.Combine(home, "Documents"));

            DispatcherProvider.SetCurrent(_dispatcher);
            typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
                .Invoke(null, new object[] { new Func<bool>(() => Thread.CurrentThread == _loop.Thread), new Action<Action>(a => _loop.Post(_ => a(), null)) });
            var appInfo = new PhoneAppInfo(_appAssembly);
            Essentials.Set(typeof(AppInfo), "SetCurrent", appInfo);
            Essentials.Set(typeof(FileSystem), "SetCurrent", new PhoneFileSystem(home, appInfo.PackageName));
            Essentials.Set(typeof(Connectivity), "SetCurrent", _connectivity);
            var launcher = new PhoneLauncher(Output.WriteLine);
            Essentials.Set(typeof(Launcher), "SetDefault", launcher);
            Essentials.Set(typeof(Browser), "SetDefault", launcher);
#pragma warning disable CS0612, CS0618 // named font sizes are obsolete, and apps still use them
            DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new PhoneFontSizes());
#pragma warning restore CS0612, CS0618

            Ui(() =>
            {
                _mauiApp = _createApp();
                var services = new PhoneServices(_mauiApp.Services, PhoneDialog.Services(OpenDialog, d => _dialogs.Remove(d)));
                _context = new MauiContext(services);
                var app = (Application)_mauiApp.Services.GetRequiredService<IApplication>();
                App = app;
                app.Handler = NewHandler();
                app.DescendantAdded += (_, e) => Attach(e.Element);
                Window = (Window)((IApplication)app).CreateWindow(new ActivationState(_context));
                AttachAll(Window);
                ((IWindow)Window).Created();
                ((IWindow)Window).Activated();
            });
            Settle();
            ShowPageChange();
        }

        PhoneHandler NewHandler() => new(_context!, () =>
        {
            HasQuit = true;
            Output.WriteLine("(the app has quit)");
        });

        void Attach(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (visual.Handler == null)
                    visual.Handler = NewHandler();
            }
            else if (element is Window window && window.Handler == null)
                window.Handler = NewHandler();
        }

        void AttachAll(Element element)
        {
            Attach(element);
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                AttachAll(child);
        }

        void OpenDialog(PhoneDialog dialog)
        {
            _dialogs.Add(dialog);
            Output.WriteLine(dialog.ToString());
        }

        void Report(Exception ex)
        {
            while (ex is TargetInvocationException { InnerException: { } inner })
                ex = inner;
            Errors.Add(ex);
            Output.WriteLine($"! {ex.GetType().Name}: {ex.Message}");
            if (Environment.GetEnvironmentVariable("DEVICE_TRACE") == "1")
                Output.WriteLine(ex.StackTrace);
        }

        /// <summary>Runs <paramref name="action"/> on the UI thread now, reporting what it throws.</summary>
        void Ui(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_loop);
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Report(ex);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Reports a failed task the app would otherwise lose.</summary>
        void Observe(Task task) =>
            task.ContinueWith(t => Report(t.Exception!.GetBaseException()), CancellationToken.None,
                TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);

        /// <summary>Runs the UI thread until the app is idle: no queued work, no async void handler
        /// still running (unless it waits for a dialog), no HTTP request in flight. Meanwhile it builds
        /// the Shell's current page and measures and arranges the current page, as a platform does.</summary>
        public void Settle()
        {
            var deadline = DateTime.UtcNow + Timeout;
            int quiet = 0;
            while (DateTime.UtcNow < deadline)
            {
                if (_loop.RunOne(TimeSpan.FromMilliseconds(quiet == 0 ? 1 : 10)))
                {
                    quiet = 0;
                    continue;
                }
                if (quiet == 0)
                {
                    Ui(Layout);
                    quiet = 1;
                    continue;
                }
                bool idle = _http.InFlight == 0 && _loop.PendingDelays == 0 && (_loop.Operations == 0 || _dialogs.Count > 0);
                quiet = idle ? quiet + 1 : 1;
                if (quiet > 4 || HasQuit)
                    return;
            }
            Output.WriteLine($"(the app is still busy after {Timeout.TotalSeconds:0} s)");
        }

        /// <summary>
        /// Only the page on top is measured and arranged, once each time the loop falls quiet; a
        /// platform lays out whenever a view asks for it.
        /// </summary>
        void Layout()
        {
            // Shell content is created here on demand, because no platform Shell renderer is
            // present to create it when the item is shown.
            if (Window?.Page is Shell shell && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content && content.Page == null)
                content.GetOrCreateContent();
            if (CurrentPage is Page page)
            {
                page.Measure(ScreenWidth, ScreenHeight);
                page.Arrange(new Rect(0, 0, ScreenWidth, ScreenHeight));
            }
        }

        void ShowPageChange()
        {
            var page = CurrentPage;
            if (page != null && page != _shownPage)
                Output.WriteLine($"-- page: {PhoneScreen.Title(page)}");
            _shownPage = page;
        }

        /// <summary>Reads commands until the input ends or the app quits.</summary>
        public void Run(TextReader input, bool echo = false)
        {
            while (!HasQuit && input.ReadLine() is string line)
            {
                if (echo && line.Trim().Length > 0)
                    Output.WriteLine("> " + line);
                if (!Execute(line))
                    break;
            }
        }

        /// <summary>Carries out one typed command and waits until the app is idle again; false once the app has quit.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith('#'))
                return !HasQuit;
            var space = line.IndexOf(' ');
            var command = (space < 0 ? line : line[..space]).ToLowerInvariant();
            var rest = space < 0 ? "" : line[(space + 1)..].Trim();
            if (HasQuit)
            {
                Output.WriteLine("(the app has quit)");
                return false;
            }
            // As with a modal dialog on a device, an open dialog blocks other input; only these
            // commands still go through.
            if (_dialogs.Count > 0 && command is not ("answer" or "show" or "quit" or "offline" or "online" or "theme" or "help"))
            {
                Output.WriteLine($"a dialog is open, answer it first: {_dialogs[^1]}");
                return true;
            }
            Ui(() => Do(command, rest));
            Settle();
            ShowPageChange();
            return !HasQuit;
        }

        void Do(string command, string rest)
        {
            var page = CurrentPage;
            switch (command)
            {
                case "show":
                    if (page != null)
                        PhoneScreen.Print(page, Output);
                    foreach (var dialog in _dialogs)
                        Output.WriteLine(dialog.ToString());
                    break;
                case "tap":
                    Tap(page, rest);
                    break;
                case "type":
                    TypeInto(page, rest);
                    break;
                case "pick":
                    Pick(page, rest);
                    break;
                case "select":
                    WithList(page, rest, (list, item) =>
                    {
                        if (list is SelectableItemsView selectable)
                            selectable.SelectedItem = item;
                    });
                    break;
                case "swipe":
                    var parts = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    WithList(page, parts.FirstOrDefault() ?? "", (list, item) => Swipe(list, item, parts.ElementAtOrDefault(1) ?? ""));
                    break;
                case "refresh":
                    if (page == null || PhoneScreen.Visible(page).OfType<RefreshView>().FirstOrDefault() is not RefreshView refresh)
                        Output.WriteLine("nothing to refresh here");
                    else
                        refresh.IsRefreshing = true;
                    break;
                case "back":
                    // On a device, a back press with nothing to pop leaves the app; here it is
                    // only reported and the app keeps running.
                    if (Window?.Page is Page root && !root.SendBackButtonPressed())
                        Output.WriteLine("(nothing to go back to: the phone leaves the app)");
                    break;
                case "go":
                    Go(page, rest);
                    break;
                case "logout":
                case "exit":
                    Footer(page, command);
                    break;
                case "draw":
                    Draw(page);
                    break;
                case "offline":
                case "online":
                    _connectivity.NetworkAccess = command == "online" ? NetworkAccess.Internet : NetworkAccess.None;
                    Output.WriteLine($"network: {command}");
                    break;
                case "theme":
                    Theme(rest);
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "quit":
                    if (Window != null)
                    {
                        ((IWindow)Window).Stopped();
                        ((IWindow)Window).Destroying();
                    }
                    HasQuit = true;
                    Output.WriteLine("(closed)");
                    break;
                case "help":
                    Output.WriteLine("show | tap <button|name|label> | type <field> <text> | pick <picker> <item|number> | select <row> | swipe <row> <item> | refresh | back | go <route> | logout | exit | draw | offline | online | theme dark|light | answer <button> [text] | quit");
                    break;
                default:
                    Output.WriteLine($"unknown command '{command}' (help lists them)");
                    break;
            }
        }

        [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "SendTapped")]
        static extern void SendTapped(TapGestureRecognizer recognizer, View sender, Func<IElement?, Point?>? getPosition);

        static void Tapped(View view)
        {
            foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                SendTapped(recognizer, view, null);
        }

        void Tap(Page? page, string name)
        {
            if (page == null)
                return;
            if (PhoneScreen.FindButton(page, name) is Button button)
            {
                if (button.IsEnabled)
                    button.SendClicked();
                else
                    Output.WriteLine($"button [{button.Text}] is disabled");
            }
            else if (PhoneScreen.FindTappable(page, name) is View view)
                Tapped(view);
            else if (page.ToolbarItems.FirstOrDefault(t => string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase)) is ToolbarItem item)
                ((IMenuItemController)item).Activate();
            else if (PhoneScreen.FindField<View>(page, name) is View control and (CheckBox or Switch or RadioButton))
            {
                // The control's state is flipped directly instead of through a touch: a radio
                // button can only be turned on, never off.
                if (control is CheckBox check) check.IsChecked = !check.IsChecked;
                else if (control is Switch toggle) toggle.IsToggled = !toggle.IsToggled;
                else if (control is RadioButton radio) radio.IsChecked = true;
            }
            else if (PhoneScreen.FindButton(page, name, visibleOnly: false) is Button hidden)
                Output.WriteLine($"button [{hidden.Text}] is hidden");
            else
                Output.WriteLine($"nothing to tap called '{name}'");
        }

        void TypeInto(Page? page, string rest)
        {
            if (page == null)
                return;
            // The field name may have spaces (a placeholder): take the longest leading words that name a field.
            var words = rest.Split(' ');
            for (int n = words.Length; n >= 1; n--)
            {
                if (PhoneScreen.FindField<InputView>(page, string.Join(' ', words[..n])) is InputView input)
                {
                    if (!input.IsEnabled || input.IsReadOnly)
                    {
                        Output.WriteLine($"{input.StyleId ?? input.Placeholder} is read-only");
                        return;
                    }
                    ((IView)input).IsFocused = true;
                    input.Text = string.Join(' ', words[n..]);
                    ((IView)input).IsFocused = false;
                    return;
                }
                var text = string.Join(' ', words[n..]);
                if (PhoneScreen.FindField<DatePicker>(page, string.Join(' ', words[..n])) is DatePicker date && DateTime.TryParse(text, out var day))
                {
                    date.Date = day;
                    return;
                }
                if (PhoneScreen.FindField<TimePicker>(page, string.Join(' ', words[..n])) is TimePicker time && TimeSpan.TryParse(text, out var clock))
                {
                    time.Time = clock;
                    return;
                }
            }
            Output.WriteLine($"no field to type into in '{rest}'");
        }

        void Pick(Page? page, string rest)
        {
            if (page == null)
                return;
            var words = rest.Split(' ');
            for (int n = words.Length - 1; n >= 1; n--)
            {
                if (PhoneScreen.FindPicker(page, string.Join(' ', words[..n])) is not Picker picker)
                    continue;
                if (!picker.IsEnabled)
                {
                    Output.WriteLine($"picker {picker.StyleId ?? picker.Title} is disabled");
                    return;
                }
                var choice = string.Join(' ', words[n..]);
                var index = picker.Items.ToList().FindIndex(i => string.Equals(i?.Trim(), choice, StringComparison.OrdinalIgnoreCase));
                if (index < 0 && int.TryParse(choice, out var number) && number >= 1 && number <= picker.Items.Count)
                    index = number - 1;
                if (index < 0)
                    Output.WriteLine($"picker {picker.StyleId ?? picker.Title} has no item '{choice}'");
                else
                    picker.SelectedIndex = index;
                return;
            }
            Output.WriteLine($"no picker in '{rest}'");
        }

        void WithList(Page? page, string row, Action<ItemsView, object> use)
        {
            if (page == null || PhoneScreen.FindList(page) is not ItemsView list)
            {
                Output.WriteLine("no list on this page");
                return;
            }
            var items = PhoneScreen.Items(list);
            if (!int.TryParse(row, out var number) || number < 1 || number > items.Count)
                Output.WriteLine($"no row '{row}' (the list has {items.Count})");
            else
                use(list, items[number - 1]);
        }

        void Swipe(ItemsView list, object item, string name) =>
            PhoneScreen.WithRow(list, item, row =>
            {
                var swipe = PhoneScreen.Visible(row).OfType<SwipeView>().SelectMany(s => s.LeftItems.Concat(s.RightItems))
                    .OfType<SwipeItem>().FirstOrDefault(s => string.Equals(s.Text, name, StringComparison.OrdinalIgnoreCase));
                if (swipe == null)
                    Output.WriteLine($"the row has no swipe item '{name}'");
                else
                    ((Microsoft.Maui.ISwipeItem)swipe).OnInvoked();
                return 0;
            });

        Shell? FlyoutShell(Page? page)
        {
            if (Window?.Page is not Shell shell)
                Output.WriteLine("this app has no flyout");
            else if (shell.FlyoutBehavior == FlyoutBehavior.Disabled || (page != null && Shell.GetFlyoutBehavior(page) == FlyoutBehavior.Disabled))
                Output.WriteLine("the flyout is not available on this page");
            else
                return shell;
            return null;
        }

        void Go(Page? page, string route)
        {
            if (FlyoutShell(page) is not Shell shell)
                return;
            var name = route.TrimStart('/');
            var item = shell.Items.FirstOrDefault(i => i.FlyoutItemIsVisible && i.IsVisible &&
                (string.Equals(i.Route, name, StringComparison.OrdinalIgnoreCase) || string.Equals(i.Title, name, StringComparison.OrdinalIgnoreCase)));
            if (item == null)
                Output.WriteLine($"the flyout has no '{route}' ({string.Join(", ", shell.Items.Where(i => i.FlyoutItemIsVisible).Select(i => "//" + i.Route))})");
            else
            {
                Observe(shell.GoToAsync("//" + item.Route));
                shell.FlyoutIsPresented = false;
            }
        }

        void Footer(Page? page, string name)
        {
            if (FlyoutShell(page) is not Shell shell)
                return;
            if (shell.FlyoutFooter is View footer && PhoneScreen.FindTappable(footer, name) is View view)
                Tapped(view);
            else if (shell.FlyoutFooter is View buttons && PhoneScreen.FindButton(buttons, name) is Button button)
                button.SendClicked();
            else
                Output.WriteLine($"the flyout footer has no '{name}'");
        }

        /// <summary>A finger stroke across the first drawing surface (GraphicsView) on the page.</summary>
        void Draw(Page? page)
        {
            if (page == null || PhoneScreen.Visible(page).OfType<IGraphicsView>().FirstOrDefault() is not IGraphicsView board)
            {
                Output.WriteLine("nothing to draw on here");
                return;
            }
            // Always the same stroke, with four fixed points from 20,40 to 140,30, not a path
            // traced by a real finger.
            board.StartInteraction(new[] { new PointF(20, 40) });
            board.DragInteraction(new[] { new PointF(60, 20) });
            board.DragInteraction(new[] { new PointF(100, 50) });
            board.EndInteraction(new[] { new PointF(140, 30) }, true);
        }

        void Theme(string name)
        {
            if (App == null)
                return;
            App.UserAppTheme = name.ToLowerInvariant() switch
            {
                "dark" => AppTheme.Dark,
                "light" => AppTheme.Light,
                _ => AppTheme.Unspecified,
            };
            Ui(() => { while (_loop.RunOne(TimeSpan.Zero)) { } });
            var dictionaries = App.Resources.MergedDictionaries
                .Select(d => (d.GetType().Name, Value: d.GetType().GetProperty("VisualTheme")?.GetValue(d)))
                .Where(d => d.Value != null).Select(d => $", {d.Name} {d.Value}");
            Output.WriteLine($"theme: {App.RequestedTheme}{string.Concat(dictionaries)}");
        }

        void Answer(string rest)
        {
            if (_dialogs.Count == 0)
            {
                Output.WriteLine("no dialog is open");
                return;
            }
            var dialog = _dialogs[^1];
            // The button's text may have spaces; a prompt's typed text follows it.
            var button = dialog.Buttons.OrderByDescending(b => b.Length)
                .FirstOrDefault(b => rest.Equals(b, StringComparison.OrdinalIgnoreCase) || rest.StartsWith(b + " ", StringComparison.OrdinalIgnoreCase));
            if (button == null || !dialog.Answer(button, rest.Length > button.Length ? rest[(button.Length + 1)..] : null))
                Output.WriteLine($"the dialog has no button '{rest}': {dialog}");
        }

        /// <summary>Undoes the process-wide state, so that another phone can start in this process.</summary>
        public void Dispose()
        {
            Ui(() =>
            {
                if (Window != null && !HasQuit)
                    ((IWindow)Window).Destroying();
            });
            _http.Dispose();
            (_mauiApp as IDisposable)?.Dispose();
            typeof(Routing).GetMethod("Clear", BindingFlags.Static | BindingFlags.NonPublic)?.Invoke(null, null);
            typeof(Application).GetMethod("ClearCurrent", BindingFlags.Static | BindingFlags.NonPublic)?.Invoke(null, null);
            typeof(MainThread).GetMethod("ClearCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(null, null);
            DispatcherProvider.SetCurrent(null);
        }
    }
}
