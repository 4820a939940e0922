/*
 * Square drawn in the player's colour at alpha 48, which GamePlayPhase treats as a charge pickup
 * rather than a fatal hit.
 */
namespace Avoid_Rush.Components
{
    class ChargeSquare : Square
    {
        public ChargeSquare(int size) : base(size, Program.PLAYER_COLOR, 48)
        {
            
        }
    }
}
