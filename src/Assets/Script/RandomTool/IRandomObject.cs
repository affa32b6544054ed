/*
 * Requires implementers to expose one read-write integer Weight.
 */
namespace Assets.Script.RandomTool
{
    public interface IRandomObject
    {
        int Weight { get; set; }
    }
}
