/*
 * Describes where a parameter's bits sit in the data and which named values it can take;
 * ParameterOption displays as its Name.
 */
namespace MPS3Studio.Models;

public class ParameterDefinition
{
    public int Index { get; set; }
    public string Name { get; set; } = string.Empty;
    public int BitOffset { get; set; }
    public int BitLength { get; set; }
    public List<ParameterOption> Options { get; set; } = new();
}

public class ParameterOption
{
    public int Value { get; set; }
    public string Name { get; set; } = string.Empty;
    public override string ToString() => Name;
}
