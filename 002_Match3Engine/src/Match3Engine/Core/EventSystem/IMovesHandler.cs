/*
 * Event handler for starting moves, move changes as previous and new values, and move purchases.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IMovesHandler : IEventHandler
    {
        void StartLevel(int startMoves);

        void MovesChanged(int prevScores, int newScores);

        void BuyMovesDeal(int price, int count, int product_action_Id);
    }
}
