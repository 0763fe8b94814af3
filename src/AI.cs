/*
 * An AI player adds no members beyond those Player provides.
 */
namespace ElementalGame
{
    public class AI : Player
    {
        public AI()
        {
        }
    }
}
