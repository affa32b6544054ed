/*
 * Hooks for the game's load, load-finished, start and game-over events.
 */
namespace GameLogic
{
    public interface IGameBehaviour
    {
        void NotifyLoadGame();
        void NotifyLoadGameEnd();
        void NotifyGameStart();
        void NotifyGameOver();
    }
}
