/*
 * Wraps delegates as WPF commands. CanExecuteChanged fires only when RaiseCanExecuteChanged is
 * called, so the owner must call it whenever the condition changes.
 */
using System;

namespace MPS3Studio.Helpers;

public class RelayCommand : System.Windows.Input.ICommand
{
    private readonly Action<object?> _execute;
    private readonly Predicate<object?>? _canExecute;

    /// <summary>
    /// Adapts parameterless delegates to the object form and ignores the command parameter.
    /// </summary>
    public RelayCommand(Action execute, Func<bool>? canExecute = null)
        : this(_ => (execute ?? throw new ArgumentNullException(nameof(execute)))(), canExecute == null ? null : (_ => canExecute()))
    {
    }

    public RelayCommand(Action<object?> execute, Predicate<object?>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// With no predicate the command is always enabled.
    /// </summary>
    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;

    public void Execute(object? parameter) => _execute(parameter);

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}

public sealed class RelayCommand<T> : System.Windows.Input.ICommand
{
    private readonly Action<T> _execute;
    private readonly Predicate<T>? _canExecute;

    public RelayCommand(Action<T> execute, Predicate<T>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }
    public event EventHandler? CanExecuteChanged;
    /// <summary>
    /// A parameter that is not a T, including null, is passed as default(T); for
    /// RelayCommand&lt;int&gt;, a string parameter arrives as 0.
    /// </summary>
    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter is T t ? t : default!) ?? true;
    public void Execute(object? parameter) => _execute(parameter is T t ? t : default!);
    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
