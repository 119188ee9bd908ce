// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served here): only the members the Vellevex files call.
// Triggers and actions are Freezables, so that a Binding set on them in XAML finds the element's DataContext.

using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors;

/// <summary>Triggers of an element, set in code through GetTriggers or in XAML as Interaction.Triggers.</summary>
public static class Interaction
{
    // Not named "Triggers", so that XAML fills the collection that GetTriggers returns.
    private static readonly DependencyProperty TriggerListProperty = DependencyProperty.RegisterAttached(
        "TriggerList", typeof(TriggerCollection), typeof(Interaction));

    public static TriggerCollection GetTriggers(DependencyObject obj)
    {
        if (obj.GetValue(TriggerListProperty) is not TriggerCollection triggers)
        {
            triggers = new TriggerCollection(obj);
            obj.SetValue(TriggerListProperty, triggers);
        }
        return triggers;
    }
}

/// <summary>Triggers of one element: a trigger listens to its event from the moment it is added.</summary>
public class TriggerCollection : FreezableCollection<EventTrigger>
{
    private readonly DependencyObject? owner;

    internal TriggerCollection(DependencyObject? owner)
    {
        this.owner = owner;
        ((INotifyCollectionChanged)this).CollectionChanged += TriggerCollection_CollectionChanged;
    }

    protected override Freezable CreateInstanceCore() => new TriggerCollection(owner);

    private void TriggerCollection_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (var trigger in e.OldItems?.OfType<EventTrigger>() ?? [])
        {
            trigger.Detach();
        }
        foreach (var trigger in e.NewItems?.OfType<EventTrigger>() ?? [])
        {
            trigger.Attach(owner);
        }
    }
}

/// <summary>Invokes its actions when SourceObject (by default the element it belongs to) raises the event named EventName.</summary>
[ContentProperty(nameof(Actions))]
public class EventTrigger : Freezable
{
    private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(Actions), typeof(FreezableCollection<InvokeCommandAction>), typeof(EventTrigger), new PropertyMetadata(null));

    private static readonly MethodInfo OnEventMethod = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)!;

    private object? source;
    private EventInfo? eventInfo;
    private Delegate? handler;

    public EventTrigger()
    {
        SetValue(ActionsPropertyKey, new FreezableCollection<InvokeCommandAction>());
    }

    public EventTrigger(string eventName) : this()
    {
        EventName = eventName;
    }

    public string? EventName { get; set; }

    public object? SourceObject { get; set; }

    public FreezableCollection<InvokeCommandAction> Actions => (FreezableCollection<InvokeCommandAction>)GetValue(ActionsPropertyKey.DependencyProperty);

    internal void Attach(DependencyObject? owner)
    {
        source = SourceObject ?? owner;
        eventInfo = source?.GetType().GetEvent(EventName ?? string.Empty)
            ?? throw new InvalidOperationException($"{source?.GetType().Name} has no event named {EventName}.");
        handler = Delegate.CreateDelegate(eventInfo.EventHandlerType!, this, OnEventMethod);
        eventInfo.AddEventHandler(source, handler);
    }

    internal void Detach()
    {
        eventInfo?.RemoveEventHandler(source, handler);
        eventInfo = null;
    }

    protected override Freezable CreateInstanceCore() => new EventTrigger();

    private void OnEvent(object sender, EventArgs e)
    {
        foreach (var action in Actions)
        {
            action.Invoke(e);
        }
    }
}

/// <summary>Executes Command, passing it the event's arguments when PassEventArgsToCommand is set, else CommandParameter.</summary>
public class InvokeCommandAction : Freezable
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
        nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public bool PassEventArgsToCommand { get; set; }

    internal void Invoke(EventArgs e)
    {
        var parameter = PassEventArgsToCommand ? e : CommandParameter;
        if (Command?.CanExecute(parameter) == true)
        {
            Command.Execute(parameter);
        }
    }

    protected override Freezable CreateInstanceCore() => new InvokeCommandAction();
}
