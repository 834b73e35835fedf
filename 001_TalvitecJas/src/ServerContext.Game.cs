public sealed partial class ServerContext {
    /// <summary>
    /// Singleton lookup: null when no entity has Game, and GetSingleEntity throws if several do.
    /// </summary>
    public ServerEntity gameEntity { get { return GetGroup(ServerMatcher.Game).GetSingleEntity(); } }
    /// <summary>
    /// Requires hasGame; reads the component off gameEntity without a null check.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent game { get { return gameEntity.game; } }
    public bool hasGame { get { return gameEntity != null; } }

    /// <summary>
    /// Throws if a Game entity already exists; otherwise creates one and adds the component with
    /// id, mode, map and the two received flags.
    /// </summary>
    public ServerEntity SetGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        if (hasGame) {
            throw new Entitas.EntitasException("Could not set Game!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent!",
                "You should check if the context already has a gameEntity before setting it or use context.ReplaceGame().");
        }
        var entity = CreateEntity();
        entity.AddGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        return entity;
    }

    /// <summary>
    /// Creates the singleton on first call and replaces the component afterwards, so it works
    /// whether or not SetGame ran.
    /// </summary>
    public void ReplaceGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var entity = gameEntity;
        if (entity == null) {
            entity = SetGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        } else {
            entity.ReplaceGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        }
    }

    /// <summary>
    /// Destroys the entity itself; requires hasGame.
    /// </summary>
    public void RemoveGame() {
        gameEntity.Destroy();
    }
}
