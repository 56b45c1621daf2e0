// Stand-in for the game's state manager.
public enum GameState { MenuState, BattleState }

public class GameStateManager : UnityEngine.MonoBehaviour
{
    public GameState GameState;
}
