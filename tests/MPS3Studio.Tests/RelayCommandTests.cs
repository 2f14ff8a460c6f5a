/*
 * Tests of RelayCommand in both forms: the call is passed on, CanExecute follows the predicate
 * and is true without one, and RaiseCanExecuteChanged raises the event.
 */
using MPS3Studio.Helpers;
using Xunit;

namespace MPS3Studio.Tests;

public sealed class RelayCommandTests
{
    [Fact]
    public void RelayCommand_PassesOnAndFollowsThePredicate()
    {
        int calls = 0;
        bool enabled = false;
        var command = new RelayCommand(() => calls++, () => enabled);
        int raised = 0;
        command.CanExecuteChanged += (_, _) => raised++;

        // The parameterless form ignores the argument and just calls the action.
        command.Execute("ignored");
        Assert.Equal(1, calls);
        Assert.False(command.CanExecute(null));
        enabled = true;
        Assert.True(command.CanExecute(null));
        command.RaiseCanExecuteChanged();
        // Each call to RaiseCanExecuteChanged fires the event once.
        Assert.Equal(1, raised);
        // Without a predicate, CanExecute is always true.
        Assert.True(new RelayCommand(_ => { }).CanExecute(null));
    }

    [Fact]
    public void GenericRelayCommand_PassesTheParameterOrItsDefault()
    {
        var received = new List<int>();
        var command = new RelayCommand<int>(received.Add, value => value > 2);
        int raised = 0;
        command.CanExecuteChanged += (_, _) => raised++;

        command.Execute(5);
        // A parameter that is not an int reaches the action as default(int), which is 0, hence [5,
        // 0].
        command.Execute("text");
        Assert.Equal([5, 0], received);
        Assert.True(command.CanExecute(3));
        // null also becomes 0, and 0 > 2 is false.
        Assert.False(command.CanExecute(null));
        command.RaiseCanExecuteChanged();
        Assert.Equal(1, raised);
        Assert.True(new RelayCommand<string>(_ => { }).CanExecute(null));
    }
}
