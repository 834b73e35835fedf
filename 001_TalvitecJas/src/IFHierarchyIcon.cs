/// <summary>
/// Requires implementers to expose one read-only string, EditorIconPath.
/// </summary>
public interface IFHierarchyIcon
{
    string EditorIconPath { get; }
}
