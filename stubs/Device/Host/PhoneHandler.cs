// Stand-in for the platform's handlers and native views: a handler that draws nothing, holds the
// IMauiContext, measures layouts through their cross-platform layout code, answers the
// Application's "Terminate" and a NavigationPage's "RequestNavigation", and the platform's dialogs.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;

namespace DeviceHost
{
    /// <summary>A handler with no native view.</summary>
    public sealed class PhoneHandler : IViewHandler
    {
        readonly Action _terminate;

        public PhoneHandler(IMauiContext context, Action terminate)
        {
            MauiContext = context;
            _terminate = terminate;
        }

        public IElement? VirtualView { get; private set; }
        IView? IViewHandler.VirtualView => VirtualView as IView;
        public IMauiContext? MauiContext { get; private set; }
        /// <summary>
        /// There is never a native view, whereas a MAUI handler normally creates and holds one.
        /// </summary>
        public object? PlatformView => null;
        public object? ContainerView => null;
        public bool HasContainer { get; set; }

        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        /// <summary>
        /// Property changes are dropped, whereas a MAUI handler maps each property onto its native
        /// view.
        /// </summary>
        public void UpdateValue(string property) { }
        public void DisconnectHandler() => VirtualView = null;

        public void Invoke(string command, object? args)
        {
            // Only these two commands are answered, whereas a MAUI handler's command mapper
            // handles more. RequestNavigation finishes at once with the requested stack and no
            // native transition.
            if (command == "Terminate")
                _terminate();
            else if (command == "RequestNavigation" && args is NavigationRequest request && VirtualView is IStackNavigation stack)
                stack.NavigationFinished(request.NavigationStack);
        }

        /// <summary>
        /// Views without cross-platform layout code get a made-up size, not one measured by a
        /// native control.
        /// </summary>
        public Size GetDesiredSize(double widthConstraint, double heightConstraint)
        {
            if (VirtualView is ICrossPlatformLayout layout)
                return layout.CrossPlatformMeasure(widthConstraint, heightConstraint);
            // A leaf view: one line of a phone's width.
            return new Size(double.IsFinite(widthConstraint) ? widthConstraint : 360, Math.Min(heightConstraint, 40));
        }

        public void PlatformArrange(Rect frame)
        {
            if (VirtualView is ICrossPlatformLayout layout)
                layout.CrossPlatformArrange(new Rect(Point.Zero, frame.Size));
        }
    }

    /// <summary>The app's services plus the keyed services through which MAUI shows dialogs.</summary>
    sealed class PhoneServices : IServiceProvider, IKeyedServiceProvider
    {
        readonly IServiceProvider _inner;
        readonly Dictionary<string, object> _keyed;

        public PhoneServices(IServiceProvider inner, Dictionary<string, object> keyed)
        {
            _inner = inner;
            _keyed = keyed;
        }

        public object? GetService(Type serviceType) =>
            serviceType == typeof(IServiceProvider) || serviceType == typeof(IKeyedServiceProvider) ? this : _inner.GetService(serviceType);

        public object? GetKeyedService(Type serviceType, object? serviceKey) =>
            serviceKey is string key && _keyed.TryGetValue(key, out var service) && serviceType.IsInstanceOfType(service)
                ? service
                : (_inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} for key {serviceKey}.");
    }

    /// <summary>A dialog on the screen, waiting for one of its buttons.</summary>
    public sealed class PhoneDialog
    {
        readonly Func<string, string?, bool> _answer;

        internal PhoneDialog(string kind, string? title, string? message, IReadOnlyList<string> buttons, Func<string, string?, bool> answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            _answer = answer;
        }

        public string Kind { get; }
        public string? Title { get; }
        public string? Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>Presses a button (a prompt also takes the typed text); false when there is no such button.</summary>
        internal bool Answer(string button, string? text) => _answer(button, text);

        public override string ToString() =>
            $"[{Kind}] {Title}: {Message}  " + string.Join(" ", Buttons.Select(b => $"[{b}]"));

        /// <summary>
        /// Alerts, action sheets and prompts become PhoneDialog objects handed to open instead of
        /// native dialogs. Their tasks complete only when Answer presses a matching button.
        /// </summary>
        internal static Dictionary<string, object> Services(Action<PhoneDialog> open, Action<PhoneDialog> close)
        {
            PhoneDialog Show(string kind, string? title, string? message, IEnumerable<string?> buttons, Func<string, string?, bool> answer)
            {
                PhoneDialog? dialog = null;
                dialog = new PhoneDialog(kind, title, message, buttons.OfType<string>().ToList(), (b, t) =>
                {
                    if (!answer(b, t))
                        return false;
                    close(dialog!);
                    return true;
                });
                open(dialog);
                return dialog;
            }

            static bool Is(string? a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

            return new()
            {
                ["Microsoft.Maui.Controls.DisplayAlert"] = new Func<Page, AlertArguments, Task<bool>>((page, a) =>
                {
                    var result = new TaskCompletionSource<bool>();
                    Show("alert", a.Title, a.Message, new[] { a.Accept, a.Cancel }, (b, _) =>
                        Is(a.Accept, b) ? result.TrySetResult(true) : Is(a.Cancel, b) && result.TrySetResult(false));
                    return result.Task;
                }),
                ["Microsoft.Maui.Controls.DisplayActionSheet"] = new Func<Page, ActionSheetArguments, Task<string>>((page, a) =>
                {
                    var result = new TaskCompletionSource<string>();
                    var buttons = a.Buttons.Prepend(a.Destruction).Append(a.Cancel).OfType<string>().ToList();
                    Show("action sheet", a.Title, null, buttons, (b, _) =>
                        buttons.FirstOrDefault(x => Is(x, b)) is string chosen && result.TrySetResult(chosen));
                    return result.Task;
                }),
                ["Microsoft.Maui.Controls.DisplayPrompt"] = new Func<Page, PromptArguments, Task<string>>((page, a) =>
                {
                    var result = new TaskCompletionSource<string>();
                    Show("prompt", a.Title, a.Message, new[] { a.Accept, a.Cancel }, (b, text) =>
                        Is(a.Accept, b) ? result.TrySetResult(text ?? a.InitialValue ?? "") : Is(a.Cancel, b) && result.TrySetResult(null!));
                    return result.Task;
                }),
            };
        }
    }
}

namespace DeviceHost
{
#pragma warning disable CS0612 // named font sizes are obsolete, and apps still use them
    /// <summary>The platform's sizes for named font sizes (FontSize="Small" and the like), in points.</summary>
    sealed class PhoneFontSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Medium => 16,
            NamedSize.Large => 20,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 18,
            _ => 14,
        };
    }
#pragma warning restore CS0612
}
