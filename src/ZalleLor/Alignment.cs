/*
 * Horizontal text alignment, Left through Right, numbered zero to two.
 */
namespace ZalleLor
{
    public enum Alignment
    {
        Left = 0,
        Center,
        Right
    }
}
