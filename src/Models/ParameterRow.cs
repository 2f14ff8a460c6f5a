/*
 * View-model row that holds the device's current value and the user's pending value side by side,
 * and notifies bindings of every derived property whenever either one changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MPS3Studio.Models;

public class ParameterRow : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    public int  Index     { get; init; }
    public int  BitOffset { get; init; }
    public int  BitLength { get; init; }
    public string Name { get; init; } = string.Empty;
    /// <summary>
    /// When no option matches, CurrentText and PendingText fall back to the plain number.
    /// </summary>
    public ObservableCollection<ParameterOption> Options { get; } = new();

    private int _currentValue;
    public int CurrentValue
    {
        get => _currentValue;
        // CurrentText and IsDirty are computed from this value and have no setters, so their
        // change events are raised here.
        set { _currentValue = value; OnChanged(); OnChanged(nameof(CurrentText)); OnChanged(nameof(IsDirty)); }
    }

    private int _pendingValue;
    public int PendingValue
    {
        get => _pendingValue;
        set { _pendingValue = value; OnChanged(); OnChanged(nameof(PendingText)); OnChanged(nameof(IsDirty)); }
    }

    /// <summary>
    /// With current 2 and pending 3 this is true; it becomes false again when either value is set
    /// to match the other.
    /// </summary>
    public bool IsDirty => PendingValue != CurrentValue;

    /// <summary>Текстовое представление текущего значения.</summary>
    public string CurrentText =>
        Options.FirstOrDefault(o => o.Value == CurrentValue)?.Name ?? CurrentValue.ToString();

    /// <summary>Текстовое представление выбранного значения.</summary>
    public string PendingText =>
        Options.FirstOrDefault(o => o.Value == PendingValue)?.Name ?? PendingValue.ToString();
}
